/*
 * Base for selectable UI elements: setting Selected or Disabled stores the flag and then calls an
 * empty virtual hook, on every assignment, for subclasses to override.
 */
using UnityEngine;

public class UIItem : MonoBehaviour {
	private bool isSelected;
	private bool isDisabled;

    // Component property
    public UICanvas Canvas { get; set; }
	
	public bool Selected {
		get { return isSelected; }
		set {
			isSelected = value;
			OnSelectedChange();
		}
	}
	
	public bool Disabled {
		get { return isDisabled; }
		set {
			isDisabled = value;
			OnDisabledChange();
		}
	}
    
    protected virtual void Awake(){
        isSelected = false;
        isDisabled = false;
	}
    
    protected virtual void OnSelectedChange(){
        
	}
	
	protected virtual void OnDisabledChange(){
	
	}
}
