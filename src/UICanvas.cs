using UnityEngine;

// Manages a single UI screen
public class UICanvas : UIInputHandler {
	// If this is the first screen when the frame is created
	public bool useAsFirstCanvas = false;
	
	// Whether to hide the canvas which using this frame after showing this screen
	public bool hidePreviousCanvas = true;

	/// <summary>
	/// Only reflects calls to ShowCanvas and HideCanvas, not active-state changes made elsewhere.
	/// </summary>
	protected bool _IsShowingCanvas = false;
	// Flag to know if the canvas is showing
	public bool IsShowingCanvas {
		get {
			return _IsShowingCanvas;
		}
	}
	
	// Related frame which owns the current canvas
	public UIFrame Frame {get; set;}
	
	// Uinty's original canvas holder
	protected Canvas uiCanvas;
	
	
	/// <summary>
	/// UIFrame.Start calls this before the first HideCanvas. A missing Canvas component is only
	/// logged.
	/// </summary>
	public virtual void InitializeCanvas () {
		
		uiCanvas = GetComponent<Canvas>();
		
		if (uiCanvas == null) {
			
			Debug.LogError("Cannot find Canvas component!");
			
		}
	}
	
	
	/// Methods ==========
	
	protected virtual void Update() {
		
	}
	
	public virtual void ShowCanvas () {
		GameObjectUtils.SafeSetActive(gameObject, true);
		
		_IsShowingCanvas = true;
	}
	
	public virtual void HideCanvas () {
		GameObjectUtils.SafeSetActive(gameObject, false);
		
		_IsShowingCanvas = false;
	}
	
	/// <summary>
	/// Does nothing by default. Subclasses override it to react to UIButton clicks, with ButtonId
	/// telling buttons apart.
	/// </summary>
	public virtual void OnButtonPressed (UIButton button, int buttonId) {
		
	}
}
