/*
 * Holds the parts of a two-option dialogue box; optionSelected records the currently selected
 * option.
 */
using UnityEngine;
using UnityEngine.UI;

public class NPCDialogueSeleccionable : MonoBehaviour {
	public Transform option1Obj;
	public Transform option2Obj;
	public Text pregunta;
	public Text option1Txt;
	public Text option2Txt;
	public Transform optionSelected;
}
