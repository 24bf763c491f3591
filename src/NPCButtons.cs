/*
 * When the UI event system selects this button, records its transform as npcDS's selected option,
 * if npcDS is set.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
public class NPCButtons : MonoBehaviour , ISelectHandler{
	public NPCDialogueSeleccionable npcDS;
	public void OnSelect(BaseEventData eventData){
		
		Debug.Log("Hovered: "+gameObject.name);
		if(npcDS!=null){
		npcDS.optionSelected = this.transform;
		}
	}
}
