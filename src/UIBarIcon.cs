using UnityEngine;
using UnityEngine.UI;

// Icon which used in a status bar
[RequireComponent(typeof(Image))]
public class UIBarIcon : MonoBehaviour {
	// Sprite image
	public Sprite barFillIcon;
	public Sprite barEmptyIcon;
	public Sprite barDisabledIcon;
	
	// Disabled state flag
	private bool _Disabled; 
	/// <summary>
	/// Setting Disabled re-picks the sprite right away.
	/// </summary>
	public bool Disabled {
		get {
			return _Disabled;
		}	
		set {
			_Disabled = value;
			OnStateChanged();
		}
	}
	
	// Filled state flag
	private bool _Filled;
	/// <summary>
	/// Setting Filled re-picks the sprite right away.
	/// </summary>
	public bool Filled {
		get {
			return _Filled;
		}	
		set {
			_Filled = value;
			OnStateChanged();
		}
	}
	
	// Size of the icon
	public Vector2 iconSize = new Vector2(10.0f, 10.0f);
	
		
	private Image imageComponent;
	
	
	// Horizontal location of the icon
	public float xLocation {
		set {
			Vector3 localPos = Vector3.zero;
			// Update the horizontal location
			localPos.x = value;
			// Y is reset to 0 each time x is set.
			imageComponent.rectTransform.anchoredPosition = localPos;
		}
	}
		
	
	
	/// <summary>
	/// Awake runs during Instantiate, so imageComponent exists before UIBar calls SetupIcon and
	/// xLocation.
	/// </summary>
	protected void Awake() {
		imageComponent = GetComponent<Image>();
		
		// Set the size of the icon
		imageComponent.rectTransform.sizeDelta = iconSize;
		
		// Default state
		_Disabled = false;
		// Set through the property so the empty sprite is applied at once, while _Disabled is set
		// directly.
		Filled = false;
	}
	
	// Setup icon
	public void SetupIcon(GameObject parent) {
		// SetParent keeps the world transform by default, which can change the local scale, so the
		// scale is reset to one.
		this.imageComponent.rectTransform.SetParent(parent.transform);
		this.imageComponent.rectTransform.localScale = Vector3.one;
	}
	
	/// <summary>
	/// Empty takes precedence: a disabled icon that is not filled still shows barEmptyIcon.
	/// </summary>
	private void OnStateChanged () {
		if (!_Filled) {
			imageComponent.sprite = barEmptyIcon;
		}
		else if (_Disabled) {
			imageComponent.sprite = barDisabledIcon;
		}
		else {
			imageComponent.sprite = barFillIcon;
		}
	}
	
}
