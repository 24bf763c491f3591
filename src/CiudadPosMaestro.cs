/*
 * Places the maestro object at one of three marker transforms when the scene starts, chosen by
 * which boss-fight items the character data holds. Every marker is hidden first, and only the
 * chosen one is shown again.
 */
using UnityEngine;

public class CiudadPosMaestro : MonoBehaviour {

	public GameObject maestro;
	public Transform pos1;
	public Transform pos2;
	public Transform pos3;

	// Use this for initialization
	void Start () {
		pos1.gameObject.SetActive(false);
		pos2.gameObject.SetActive(false);
		pos3.gameObject.SetActive(false);
		// Lavaman is checked before Recolector, so holding both items picks pos3.
		if(RandallGame.Instance.CharData.HasItem(RandallCharItems.BossFight_Lavaman)){
			maestro.transform.position = pos3.position;
			pos3.gameObject.SetActive(true);
		}else if(RandallGame.Instance.CharData.HasItem(RandallCharItems.BossFight_Recolector)){
			maestro.transform.position = pos2.position;
			pos2.gameObject.SetActive(true);
		}else{
			maestro.transform.position = pos1.position;
			pos1.gameObject.SetActive(true);
		}
	}
}
