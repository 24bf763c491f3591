/*
 * Text item that wraps the sibling Text component found in Awake and recolours it when Disabled
 * changes.
 */
using UnityEngine;

[RequireComponent(typeof(UnityEngine.UI.Text))]
public class UIText : UIItem {
    protected UnityEngine.UI.Text textComponent;

	public Color enabledColor = Color.white;
	public Color disabledColor = Color.gray;
	
	public string Text {
		get {
			// Before Awake finds the component, reads return an empty string and writes are
			// dropped.
			if (textComponent) {
                return textComponent.text;
			} else {
				return string.Empty;
			}
		}
		set { if (textComponent) { textComponent.text = value; } }
	}

    protected override void Awake(){
        base.Awake();

        textComponent = GetComponent<UnityEngine.UI.Text>();
	}

	protected override void OnDisabledChange () 
	{
		if (Disabled) {
            textComponent.color = disabledColor;
		} else {
            textComponent.color = enabledColor;
		}
	}
}
