/*
 * When RandallCC leaves this trigger, tells the parent's GuiTriggerOpen to close its GUI.
 */
using UnityEngine;

public class GuiTriggerClose : MonoBehaviour {

	private GuiTriggerOpen guiTriggerOpen;
	
	void Start () {
		
		guiTriggerOpen = transform.parent.GetComponent<GuiTriggerOpen>();
	
	}
	
	void OnTriggerExit(Collider col){
		if(col.transform.name == "RandallCC"){
			guiTriggerOpen.CerraGUIConTecla();
		}
	}
}
