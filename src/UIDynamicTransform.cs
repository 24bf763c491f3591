/*
 * Sizes the RectTransform to a square whose side equals the screen width. It does this once in
 * Awake and, when allowUpdate is on, again whenever the width changes, and it also runs in edit
 * mode.
 */
using UnityEngine;

[RequireComponent(typeof(RectTransform))]
[ExecuteInEditMode]
public class UIDynamicTransform : MonoBehaviour {
	// The transform component of the UI
	private RectTransform uiTransform;

	public bool allowUpdate = false;
	
	public int baseSize = 1024;
	
	// Screen width when last updated
	private int lastScreenWidth = -1;
	
	
	void Awake() {
		FindUITransform();
		
		UpdateUITransform();
	}
	
	void LateUpdate() {
		if (!allowUpdate) {
			return ;
		}

		if (uiTransform == null) {
			FindUITransform();
		}
		
		if (lastScreenWidth != Screen.width) {
			// Update the UI for dynamic size
			UpdateUITransform();
		}
	}
	
	private void UpdateUITransform () {
		if (uiTransform != null) {
			// baseSize cancels out: a width of 1920 with a baseSize of 1024 gives al=1.875 and a
			// size of 1920 by 1920.
			float al = (float)Screen.width/(float)baseSize;
			
			uiTransform.sizeDelta = new Vector2(baseSize*al,baseSize*al);
			
			lastScreenWidth = Screen.width;
		}
	}
	
	private void FindUITransform () {
		uiTransform = GetComponent<RectTransform>();
		
		if (uiTransform == null) {
			Debug.LogError("UIDynamicTransform: Cant find RectTransform component");
		}
	}
}
