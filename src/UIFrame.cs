using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// Owns child screens as a stack and forwards every input to the top screen only.
/// </summary>
public class UIFrame : UIInputHandler {

	// All screens which are in the frame
	protected List<UICanvas> canvasList;

	// Stack of screens
	protected Stack<UICanvas> canvasStack;
	
	// Reference to current showing screen
	protected UICanvas currentCanvas;
	
	/// <summary>
	/// Stays false until Start has set up the screens.
	/// </summary>
	protected bool _CanHandleInputs = false;
	public bool CanHandleInputs {
		get {
			return _CanHandleInputs;
		}
	}

	protected virtual void Awake() {
		canvasList = new List<UICanvas>();
		canvasStack = new Stack<UICanvas>();
		
		// The frame registers only if UIFrameManager's Awake has already run. Otherwise there is
		// just a warning.
		if (UIFrameManager.Instance != null) {
			// Register itself to the frame manager for further using
			UIFrameManager.Instance.RegisterFrame(this);
		}
		else {
			Debug.LogWarning("Cannot find UIFrameManager instance.");
		}
		
		// Reset the position
		this.transform.position = Vector3.zero;
	}
	
	protected virtual void OnDestroy() {	
		if (UIFrameManager.Instance != null) {
			UIFrameManager.Instance.UnregisterFrame(this);
		}
		else {
			Debug.LogWarning("Cannot find UIFrameManager instance.");
		}
	}
	
	// Use this for initialization
	protected virtual void Start () {
		
		// Without the includeInactive argument, screens on inactive objects are not found and not
		// managed.
		UICanvas[] canvasChildren = GetComponentsInChildren<UICanvas>();
		
		// Initialze all canvas
		foreach (UICanvas canvas in canvasChildren) {
			
			canvasList.Add(canvas);
			
			canvas.Frame = this;
			
			canvas.InitializeCanvas();
			
			// Every screen is hidden first, so only the chosen first screen ends up visible.
			canvas.HideCanvas();
			
			// Check if the current screen needs to be used as frist showing screen
			if (canvas.useAsFirstCanvas) {
				// If several screens are flagged, the last one found wins.
				currentCanvas = canvas;
			}
		}
		
		// Use the current screen as a start
		if (currentCanvas != null) {
			// If no screen is flagged, the stack stays empty, nothing is shown, and inputs are
			// dropped.
			canvasStack.Push(currentCanvas);
			currentCanvas.ShowCanvas();
		}
		
		_CanHandleInputs = true;
	}
	
	protected virtual void Update() {
	}
	
	// Show a new screen on top of the current one
	public void PushCanvas(UICanvas canvas) {
		// Hide current screen
		if (currentCanvas && canvas.hidePreviousCanvas) {
			// With hidePreviousCanvas false, the previous screen stays visible underneath.
			currentCanvas.HideCanvas();
		}
		
		canvasStack.Push(canvas);
		
		// Make it the current screen
		currentCanvas = canvas;
		
		// It needs to show the screen
		currentCanvas.ShowCanvas();
	}
	
	// Go back to the previous screen by removing the top of the screen from stack
	public void PopCanvas() {
		// Popping an empty stack does nothing.
		if (canvasStack.Count > 0) {
			// Remove top one
			UICanvas topCanvas = canvasStack.Pop();
			
			if (topCanvas) {
				// Hide the canvas
				topCanvas.HideCanvas();
			}
		}
		
		if (canvasStack.Count > 0) {
			
			// Get the top screen for using
			currentCanvas = canvasStack.Peek();
			
			// The screen below is shown again, whether or not the push had hidden it.
			if (currentCanvas) {
				// Show current screen
				currentCanvas.ShowCanvas();
			}
		}
		else {
			// Nothing here
			currentCanvas = null;
		}
	}
	
	// Clear all screens
	public virtual void ClearFrame () {
		
		// Only screens on the stack are hidden. Screens never pushed keep their current state.
		UICanvas[] canvasStackArray = canvasStack.ToArray();
		
		// Hide all screens
		foreach (UICanvas canvas in canvasStackArray) {
			canvas.HideCanvas();
		}
		
		// Clear the screen stack
		canvasStack.Clear();
		currentCanvas = null;
	}
	
	/// Handler methods ============
	
	public override void OnMainKey () {
		// Each handler below forwards to the current screen and drops the input when there is
		// none.
		if (currentCanvas) {
			currentCanvas.OnMainKey();
		}
	}
	
	
	public override void OnUpKey () {
		if (currentCanvas) {
			currentCanvas.OnUpKey();
		}
	}
	
	public override void OnDownKey () {
		if (currentCanvas) {
			currentCanvas.OnDownKey();
		}
	}
	
	public override void OnContinuousUpKey () {
		if (currentCanvas) {
			currentCanvas.OnContinuousUpKey();
		}
	}
	
	public override void OnContinuousDownKey () {
		if (currentCanvas) {
			currentCanvas.OnContinuousDownKey();
		}
	}
	
	public override void OnLeftKey () {
		if (currentCanvas) {
			currentCanvas.OnLeftKey();
		}
	}
	
	public override void OnContinuousLeftKey () {
		if (currentCanvas) {
			currentCanvas.OnContinuousLeftKey();
		}
	}
	
	public override void OnRightKey () {
		if (currentCanvas) {
			currentCanvas.OnRightKey();
		}
	}
	
	public override void OnContinuousRightKey () {
		if (currentCanvas) {
			currentCanvas.OnContinuousRightKey();
		}
	}
	
	public override void OnMoveDirection (Vector3 Direction) {
		if (currentCanvas) {
			currentCanvas.OnMoveDirection(Direction);
		}
	}
	
	public override void OnAcceptKey () {
		if (currentCanvas) {
			currentCanvas.OnAcceptKey();
		}
	}
	
	public override void OnBackKey () {
		if (currentCanvas) {
			currentCanvas.OnBackKey();	
		}
	}
	
	public override void OnToggleMapKey () {
		if (currentCanvas) {
			currentCanvas.OnToggleMapKey();
		}
	}
	
	public override void OnPauseKey () {
		if (currentCanvas) {
			currentCanvas.OnPauseKey();	
		}
	}
	public override void OnAnyKeyPressed () {
		if (currentCanvas) {
			currentCanvas.OnAnyKeyPressed();	
		}
	}
	
	public override void OnContinuousLeftTrigger () {
		if (currentCanvas) {
			currentCanvas.OnContinuousLeftTrigger();	
		}
	}
	public override void OnContinuousRightTrigger () {
		if (currentCanvas) {
			currentCanvas.OnContinuousRightTrigger();	
		}
	}
	
}
