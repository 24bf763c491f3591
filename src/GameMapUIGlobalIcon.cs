/*
 * Selectable world-map entry for one level and map. It shows as locked or unlocked by swapping its
 * image material, taken from the owning GameMapUIGlobal, and exposes where the magnifier should
 * sit.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
public class GameMapUIGlobalIcon : UIItem {

	public int levelId;
	public int mapId;
	public GameObject selectedObject;
	public RectTransform magnifierTransform;
	public string mapName;

	private bool isUnlocked;
	private Image iconImage;
	private RectTransform myTransform;

	public GameMapUIGlobal GlobalMap {
		get;
		set;
	}

	public bool IsUnlocked{ get{ return isUnlocked; } }

	public Vector2 MagnifierLocation{
		get{
			// Prefers the dedicated magnifier anchor, then the icon's own anchored position, then
			// zero.
			if(magnifierTransform != null)
			{
				return magnifierTransform.anchoredPosition;
			}else if(myTransform != null)
			{
				return myTransform.anchoredPosition;
			}

			return Vector2.zero;
		}
	}

	protected override void Awake()
	{
		base.Awake();
		myTransform = GetComponent<RectTransform>();
	}

	public void Unlock(bool unlocked)
	{
		if(iconImage == null)
		{
			iconImage = GetComponent<Image>();
		}

		if(iconImage != null)
		{
			if(unlocked)
			{
				// GlobalMap must be set before Unlock runs, since both materials come from it.
				iconImage.material = GlobalMap.unlockedMaterial;
			}
			else
			{
				iconImage.material = GlobalMap.lockedMaterial;
			}
		}

		isUnlocked = unlocked;
	}
	
	protected override void OnSelectedChange()
	{
		if(selectedObject)
		{
			selectedObject.SetActive(Selected);
		}
	}
}
