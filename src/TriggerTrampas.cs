/*
 * Switches trap groups: the first time the non-spider player's hurt box is inside and super is
 * pressed, each configured group is turned on or off by its accion. Later presses do nothing
 * because triggerActivo is never reset.
 */
using UnityEngine;

public class TriggerTrampas : MonoBehaviour {
	public GruposTrampas[] grupos;
	private bool triggerActivo;

	void Start () {
	
	}

	void OnTriggerStay(Collider col)
	{
		if(!triggerActivo && col.gameObject == EncounterController.Instance.ThePlayerController.myHurtBox && !EncounterController.Instance.ThePlayerController.randyIsSpider && 
		   RandallInputManager.Instance.CharacterActions.super.WasPressed)
		{
			triggerActivo = true;
			processAccion();
		}
	}

	public void processAccion()
	{
		for(int i = 0; i < grupos.Length; i++)
		{
			// Any accion other than Encender switches the group off.
			if(grupos[i].accion == Accion.Encender)
			{
				grupos[i].grupo.encenderGrupo();
			}else
			{
				grupos[i].grupo.apagarGrupo();
			}
		}
	}
}

[System.Serializable]
public class GruposTrampas
{
	public GrupoTrampas grupo;
	public Accion accion;
}
