/*
 * Shows tutorial prompts around a trigger: entering fades the over prompt in and the persistent
 * prompt out, and leaving reverses both unless oneShot is set. With oneShot the over prompt fades
 * out after oneShotTimer seconds instead, and triggerActivo is never cleared, so the prompt shows
 * only once. Every frame the persistent prompt is placed beside the trigger's screen position.
 */
using UnityEngine;
using System.Collections;

public class TriggerTutorial : MonoBehaviour {
	public Transform gui_A_Mostrar_Persistente;
	public Transform gui_A_Mostrar_Over;
	private GuiPuerta guiPuerta;
	private GuiPuerta guiPuertaPersistente;
	public bool posGuiPersLeft;
	public bool posGuiPersRigth;
	public bool oneShot;
	private bool triggerActivo;

	public bool mostrarGui = true;

	/// <summary>
	/// Sign of the persistent prompt's horizontal offset: -1 puts it left of the trigger, 1 to the
	/// right.
	/// </summary>
	private float sumadorPosPersistente = 1f;

	public bool dejarGuiPersEterno = true;

	public float oneShotTimer = 15f;

	void Start () {
		if(gui_A_Mostrar_Over != null)
		{
			guiPuerta = gui_A_Mostrar_Over.GetComponent<GuiPuerta>();
		}

		if(gui_A_Mostrar_Persistente != null)
		{
			guiPuertaPersistente = gui_A_Mostrar_Persistente.GetComponent<GuiPuerta>();
			if(posGuiPersLeft)
			{
				sumadorPosPersistente = -1;
			}

		}
	}
	
	void OnTriggerEnter(Collider col){
		if(col.transform.name == "RandallCC" && !triggerActivo)
		{
			OnTriggerEnterFunction();
		}
	}

	public void OnTriggerEnterFunction()
	{
		triggerActivo = true;
		if(guiPuerta != null && mostrarGui)
		{
			guiPuerta.FadeToVisible();
		}

		if(guiPuertaPersistente != null)
		{
			guiPuertaPersistente.FadeToZero();
		}

		if(oneShot)
		{
			StartCoroutine(QuitaMsjOneShot());
		}
	}

	IEnumerator QuitaMsjOneShot()
	{
		yield return new WaitForSeconds(oneShotTimer);
		if(guiPuerta != null && mostrarGui)
		{
			guiPuerta.FadeToZero();
		}
	}
	
	public void OnTriggerExit(Collider col){
		if(col.transform.name == "RandallCC" && !oneShot)
		{
			triggerActivo = false;
			if(guiPuerta != null && mostrarGui)
			{
				guiPuerta.FadeToZero();
			}

			if(guiPuertaPersistente != null && dejarGuiPersEterno)
			{
				guiPuertaPersistente.FadeToVisible();
			}
		}
	}

	/// <summary>
	/// Turns the over prompt off for good; later entries and exits skip it because mostrarGui stays
	/// false.
	/// </summary>
	public void SalidaGUI(){
		mostrarGui = false;
		guiPuerta.FadeToZero();
	}

	public void Update()
	{
		if(gui_A_Mostrar_Persistente != null)
		{
			Vector3 gui_position = Camera.main.WorldToScreenPoint (transform.position);
			// Converts to screen fractions centred on zero; e.g. on a 1920-wide screen, a trigger
			// at pixel 960 with a 200-wide background and offset 1 gives (960+100)/1920-0.5, about
			// 0.052.
			gui_position.x = (gui_position.x + 
			                  ((guiPuertaPersistente.tamanioFondo.x * sumadorPosPersistente)/2))
				/Screen.width - 0.5f;
			gui_position.y = (gui_position.y + (guiPuertaPersistente.tamanioFondo.y)/2)/Screen.height - 0.5f;
			gui_A_Mostrar_Persistente.position = gui_position;
		}

	}
	
}
