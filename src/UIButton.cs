using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

[RequireComponent(typeof(Image))]
public class UIButton : UIItem, IPointerClickHandler {
	// The id of a button
	public int ButtonId {get; set;}
	
	protected Image imageComponent;
	
	
	protected override void Awake() {
		base.Awake();
		
		imageComponent = GetComponent<Image>();
	}
	
	/// <summary>
	/// Clicks on a disabled button are ignored.
	/// </summary>
	public void OnPointerClick (PointerEventData eventData) {
		if (!Disabled) {			
			HandleButtonClick();
		}
	}
	
	public virtual void HandleButtonClick () {
		// Call Event Canvas object to know it has been clicked
		if (Canvas) {
			// With no Canvas set, the click has no effect.
			Canvas.OnButtonPressed(this, ButtonId);
		}
	}
}
