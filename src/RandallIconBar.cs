/*
 * Shows progress as a row of icons, sections plus two of them, each switched between a filled and
 * a disabled sprite. When the GameObject is named MentalBar, it also shows or hides all of its
 * children to follow the player's hasMentalPunch flag. Start launches a coroutine that waits for
 * the object tagged RandallCC and caches its controller. Update does nothing until then and
 * restarts that search whenever the controller is gone.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class RandallIconBar : RandallBaseBar
{
	[Header("IconBar DATA")]
	public Sprite iconImage;
	public Sprite iconImageDisabled;
	public Vector2 iconSize = new Vector2(20, 20);
	public float startingIconDistance = 10;
	public float endingIconDistance = 10;

	public float yPosition;

	private float iconDelta;
	private List<Image> _iconList;

	public List<Image> IconList
	{
		get { return _iconList; }
		set { _iconList = value; }
	}	


	// All internal data
	private float lastProgress = -1;
	private int lastSections = -1;

	#region MonoBehaviour

	private bool isMentalbar = false;
	void Start ()
	{
		// The mental-bar behaviour is chosen once, by exact GameObject name.
		if (name.Equals("MentalBar"))
			isMentalbar = true;
		_randallObjectActive = false;
		StartCoroutine("initRandallObject");
		
	}
	
	private bool mentalBarOn = false;
	
	private List<GameObject> mentalBarObjects;

	private randallCharacterController _thePlayerController;

	private bool _randallObjectActive =  false;

	private int transformChildren = 0;
	
	void Update ()
	{
		
		if(!_randallObjectActive)
			return;
		
		// A destroyed controller compares equal to null here, so the bar goes back to searching
		// for a new player object.
		if (_thePlayerController == null)
		{
			_randallObjectActive = false;
			StartCoroutine("initRandallObject");
			return;
		}
		
		if (isMentalbar)
		{
			// Children are cached on first use. When there are none yet, the later branch retries
			// each frame until some appear.
			if (mentalBarObjects == null)
			{
				mentalBarObjects = new List<GameObject>();
				transformChildren = this.transform.childCount;
				for (int c=0; c<transformChildren; c++)
				{
					mentalBarObjects.Add(this.transform.GetChild(c).gameObject);
				}
				if (_thePlayerController.hasMentalPunch)
				{
					mentalBarOn = true;
					for(int i = 0; i < mentalBarObjects.Count; i++)
					{
						mentalBarObjects[i].SetActive(true);
					}
				}
				else
				{
					mentalBarOn = false;
					for(int i = 0; i < mentalBarObjects.Count; i++)
					{
						mentalBarObjects[i].SetActive(false);
					}
				}
			}
			else
			{
				if (mentalBarObjects.Count == 0)
				{
					transformChildren = this.transform.childCount;
					for (int c=0; c<transformChildren; c++)
					{
						mentalBarObjects.Add(this.transform.GetChild(c).gameObject);
					}
					if (mentalBarObjects.Count > 0)
					{
						if (_thePlayerController.hasMentalPunch)
						{
							mentalBarOn = true;
							for(int i = 0; i < mentalBarObjects.Count; i++)
							{
								mentalBarObjects[i].SetActive(true);
							}
						}
						else
						{
							mentalBarOn = false;
							for(int i = 0; i < mentalBarObjects.Count; i++)
							{
								mentalBarObjects[i].SetActive(false);
							}
						}
					}
					else
					{
						return;
					}
					
				}
				// After caching, children are only toggled when hasMentalPunch differs from
				// mentalBarOn.
				if (_thePlayerController.hasMentalPunch && !mentalBarOn)
				{
					mentalBarOn = true;
					for(int i = 0; i < mentalBarObjects.Count; i++)
					{
						mentalBarObjects[i].SetActive(true);
					}
				}
				else
				{
					if (!_thePlayerController.hasMentalPunch && mentalBarOn)
					{
						mentalBarOn = false;
						for(int i = 0; i < mentalBarObjects.Count; i++)
						{
							mentalBarObjects[i].SetActive(false);
						}
					}
					
				}
			}
		}
		
	}
	
	IEnumerator initRandallObject()
	{
		while (!_randallObjectActive)
		{
			if(GameObject.FindGameObjectWithTag("RandallCC") != null)
			{
				GameObject thePlayerCC = GameObject.FindGameObjectWithTag ("RandallCC");
				_thePlayerController = thePlayerCC.GetComponent<randallCharacterController> ();
				_randallObjectActive = true;
			}
			// Polls once per physics step until the tagged object is found.
			yield return new WaitForFixedUpdate();
		}
	}
	
	#endregion
	

	#region Public Methods and Properties
	public override void RefreshBar(float progress, int sections)
	{
		// if bar sections need to be updated
		if (sections != lastSections)
		{
			ClearBar();
			CreateBar(sections);
			// Icons are rebuilt as sections plus two, and lastProgress -1 forces the next check to
			// recolour them.
			CreateIconBar(sections + 2);
			lastProgress = -1; // force update
		}

		if (FloatsNotEquals(progress,lastProgress))
		{
			UpdateIconBar(progress);
		}

		// save as last
		lastProgress = progress;
		lastSections = sections;
	}
	#endregion

	#region Private Methods

	/// <summary>
	/// Is used to create the icons
	/// </summary>
	/// <param name="iconCount">Icon count.</param>
	void CreateIconBar(int iconCount)
	{
		// iconDelta is each icon's share of the progress range, used as the step threshold in
		// UpdateIconBar.
		iconDelta = 1.0f / iconCount;
		_iconList = new List<Image>();

		Image cell;
		float position;

		// Icons are spaced evenly from startingIconDistance. With BarWidth 100, both distances 10
		// and 4 icons, spacing is 20 and the icon centres sit at 10, 30, 50 and 70.
		float cellDistance = (BarWidth - startingIconDistance - endingIconDistance) / iconCount;

		// Create every cell
		position = startingIconDistance;
		RectTransform rt = GetComponent<RectTransform>();
		for (int i = 0; i < iconCount; i++)
		{
			cell = CreateIcon(rt, "icon_" + i, position);
			_iconList.Add(cell);
			position += cellDistance;
		}
	}

	void UpdateIconBar(float progress)
	{
		Image icon;

		// Values at or beyond either end light or clear every icon without the threshold loop.
		if (progress >= 1.0f)
		{
			for (int i = 0; i < _iconList.Count; i++)
			{
				icon = _iconList[i];
				icon.sprite = iconImage;
			}
		}
		else
		{
			if (progress <= 0)
			{
				for (int i = 0; i < _iconList.Count; i++)
				{
					icon = _iconList[i];
					icon.sprite = iconImageDisabled;
				}
			}
			else
			{
				float pivot = 0;
				// Do logic
				for (int i = 0; i < _iconList.Count; i++)
				{
					// Icon i is lit when i times iconDelta is below progress, so a partly reached
					// icon counts as lit. Example: 4 icons and progress 0.6 give thresholds 0,
					// 0.25, 0.5 and 0.75, lighting the first three.
					icon = _iconList[i];
					// Is full
					if (pivot < progress)
					{
						pivot += iconDelta;
						icon.sprite = iconImage;
					}
					else
					{
						pivot += iconDelta;
						icon.sprite = iconImageDisabled;
					}
				} // for
			} // else
		} // else
	}

	private Image CreateIcon(RectTransform parent, string name, float position)
	{
		// Create GO
		GameObject go = new GameObject("BarSection");
		go.name = name;
		RectTransform goRT = go.AddComponent<RectTransform>();
		goRT.parent = parent;

		// Set parent alignment and size
		goRT.anchorMin = new Vector2(0, 0.5f);
		goRT.anchorMax = new Vector2(0, 0.5f);
		goRT.pivot = new Vector2(0.5f, 0.5f);
		goRT.localPosition = Vector3.zero;
		goRT.localScale = Vector3.one;

		// Force to create a canvas
		CanvasRenderer cr = go.AddComponent<CanvasRenderer>();

		// Add part image
		Image img = go.AddComponent<Image>();
		img.sprite = iconImage;
		goRT.anchoredPosition = new Vector2(position, yPosition);
		goRT.sizeDelta = iconSize;

		// Set position and scale
		return img;
	}
	#endregion
}
