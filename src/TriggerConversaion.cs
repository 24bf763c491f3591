/*
 * Plays a fixed list of dialog lines over the dialog controller when the player's hurt box enters
 * the trigger, unless the character is in spider form or TriggerActivo has been set false. Each
 * line is shown in turn for its tiempoActivo.
 */
using UnityEngine;
using System.Collections;

public class TriggerConversacion : MonoBehaviour {
	public DialogController dialogo;
	public Transform dialogPos;
	public DialogInfo[] dialogos;

	private bool triggerActivo = true;

	void Start () {
	
	}
	
	void Update () {
		if (dialogo.IsDialogVisible ()) {
		}
	}

	public bool TriggerActivo
	{
		get
		{
			return triggerActivo;
		}
		set
		{
			triggerActivo = value;
		}
	}

	void OnTriggerEnter(Collider col){
		if(triggerActivo && col.gameObject == EncounterController.Instance.ThePlayerController.myHurtBox && !EncounterController.Instance.ThePlayerController.randyIsSpider)
		{
			StartCoroutine ("showDialogs");
		}
	}

	public IEnumerator showDialogs()
	{
		for(int i = 0; i < dialogos.Length; i++)
		{
			dialogo.showDialog(dialogos[i].texto, dialogPos, Camera.main.GetComponent<CameraSmoothFollow2D>().RoomActual.ID, dialogos[i].tiempoActivo);
			// A 0.2 s gap follows each line; e.g. tiempoActivo 3 holds the loop for 3.2 s.
			yield return new WaitForSeconds(dialogos[i].tiempoActivo + 0.2f);
		}
	}


}

[System.Serializable]
public class DialogInfo
{
	public string texto;
	public float tiempoActivo;
}
