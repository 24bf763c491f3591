/*
 * Shows and hides a group of legacy GUIText and GUITexture elements while the object named
 * RandallCC is inside this trigger. Entering fades in an optional GuiPuerta prompt and arms
 * guiActivo; leaving fades the prompt out. Update watches the player controller's axis angle.
 * While guiActivo is armed, that input fades in every GUI child of ContenedorGui. Once guiPrendido
 * has been set, the same input fades them all out.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class GuiTriggerOpen : MonoBehaviour
{
	public Transform gui_A_Mostrar_Over;
	GuiPuerta guiPuerta;
	public Transform ContenedorGui;

	bool guiActivo;
	bool guiPrendido;

	public float tiempoAlpha = .5f;
	/// <summary>
	/// This is the target alpha shared by the fades. It is set before they start, and each
	/// MostrarGUI reads it once when it begins.
	/// </summary>
	float alphaFull = 1;
	// Use this for initialization
	void Start ()
	{
		if (gui_A_Mostrar_Over != null)
		{
			guiPuerta = gui_A_Mostrar_Over.GetComponent<GuiPuerta> ();
		}

		guiActivo = false;
	}

	void OnTriggerEnter (Collider col)
	{
		if (col.transform.name == "RandallCC") {
			
			if (!guiActivo) {
				guiActivo = true;
			}
			
			if (!guiPrendido && guiPuerta != null) {
				guiPuerta.FadeToVisible ();
			}
		}
	}

	void OnTriggerExit (Collider col)
	{
		if (col.transform.name == "RandallCC") {
			guiActivo = false;
			if (guiPuerta != null) {
				guiPuerta.FadeToZero ();
			}
		}
	}
	// Update is called once per frame
	void Update ()
	{

		// The close check runs before the open check. Because guiPrendido only turns true 0.5 s
		// after opening, a condition that is still true on the next frames cannot close the GUI
		// straight away.
		if (guiPrendido && Mathf.Abs (EncounterController.Instance.ThePlayerController._axisAngle) <= 22.5f && EncounterController.Instance.ThePlayerController._axisAngleActive) {
			CerraGUIConTecla ();
		}

		if (guiActivo && Mathf.Abs (EncounterController.Instance.ThePlayerController._axisAngle) <= 22.5f && EncounterController.Instance.ThePlayerController._axisAngleActive) {
			guiActivo = false;
			ActivarGUIConTecla ();
		}

	}

	public  void CerraGUIConTecla ()
	{
		alphaFull = 0f;
		
		// This halts any fade still running, and also a pending MarcarGUIEncendido, so the new
		// fades start from each child's current color.
		StopAllCoroutines ();

		foreach (Transform child in ContenedorGui) {		
		
		

			if (child.GetComponent<GUIText> () || child.GetComponent<GUITexture> ()) {
			   StartCoroutine ("MostrarGUI",child);
			}

		}

		guiPrendido = false;
	}

	public  void ActivarGUIConTecla ()
	{
		if(guiPuerta!=null){
			guiPuerta.FadeToZero ();
		}

		alphaFull = 1f;
		StopAllCoroutines ();
		foreach (Transform child in ContenedorGui) {	
			
			
			
			if (child.GetComponent<GUIText> () || child.GetComponent<GUITexture> ()) {
				StartCoroutine ("MostrarGUI", child);
			}
			
		}

		StartCoroutine ("MarcarGUIEncendido");
	}

	IEnumerator MarcarGUIEncendido(){
		yield return new WaitForSeconds (.5f);
		guiPrendido = true;
	}
	IEnumerator MostrarGUI (Transform GuiChild)
	{
		
		// When showing, a GUITexture child stops at alpha 0.5 and a GUIText child at 1. When
		// hiding, both go to 0.
		Color colorInit = (GuiChild.GetComponent<GUIText> () != null) ? GuiChild.GetComponent<GUIText> ().color : GuiChild.GetComponent<GUITexture> ().color;
		Color newColor = colorInit;
		newColor.a = alphaFull;

		if (alphaFull == 1) {
			newColor.a =(GuiChild.GetComponent<GUITexture> () != null)? .5f:1;
		}

		Color colorFin = newColor;
		Color colorCurrent = colorInit;


		float tiempoX = tiempoAlpha;
		float tStart = 0.0f;
		float tFinal = tiempoX;


		// Vector4.Lerp clamps its fraction to 1. So once tStart reaches tiempoAlpha the color
		// equals colorFin exactly and the loop ends. With tiempoAlpha 0.5 and a 0.02 s step, that
		// takes about 25 steps.
		while (Vector4.Distance (colorFin, colorCurrent) > 0f) {
			float _time = tStart / tFinal;
			colorCurrent = Vector4.Lerp (colorInit, colorFin, _time);

		

			if (GuiChild.GetComponent<GUIText> () != null) {
				GuiChild.GetComponent<GUIText> ().color = colorCurrent;
			} else {
				GuiChild.GetComponent<GUITexture> ().color = colorCurrent;
			}
			tStart += Time.fixedDeltaTime;

			yield return new WaitForFixedUpdate ();
		}





	}
	

}
