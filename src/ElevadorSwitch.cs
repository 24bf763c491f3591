/*
 * Runs an elevator switch. When RandallCC stands in the trigger and the player's axis angle is
 * within 22.5 degrees, it sends its on state to each MovingPlatform listed. That happens after
 * either a platform reset and a fixed 0.75 second wait, or a delayEncendido wait. Each platform's
 * completion slot is then cleared, and reseteoPlataformaX marks slots done; the switch rearms only
 * once all are done. An optional camera retarget and animator flag run alongside.
 */
using UnityEngine;
using System.Collections;

public class ElevadorSwitch : MonoBehaviour {
	public	bool encendido=true;

	[HideInInspector]
	public bool encendidoInicial=true;
	public Transform gui_A_Mostrar_Over;
	public enum TiposSwitch{On, Off, OnOff}
	public TiposSwitch tipoSwitch;
	public Transform[] pltaformas;
	public bool[] pltaformasComplete = new bool[0];
	public bool resetPlataform;
	public float delayEncendido;
	private GameObject camara;
	public bool nuevoFollowCam;
	public GameObject newTarget;
	public bool tieneGrafico;
	public float timeGrafico;
	public Animator elGrafico;
	GuiPuerta guiPuerta;
	bool puedeAbrir;
	bool jugadorDentro;
	bool plataformaActiva = true;
	public float inTapaNegra = 0.25f;//fadeABlack
	public float outTapaNegra = 0.25f;//fadeTransparente
	public float tiempoEnNewFollow = 8f;
	// Use this for initialization
	void Start () {
		if (gui_A_Mostrar_Over != null) {
			guiPuerta = gui_A_Mostrar_Over.GetComponent<GuiPuerta> ();
		}
		encendidoInicial = encendido;
		camara = GameObject.Find("Main Camera");
		int totalPlataformas = pltaformas.Length;
		// Sized to pltaformas so each platform index has its own completion slot.
		pltaformasComplete = new bool[totalPlataformas];
		for (int i = 0; i < totalPlataformas; i++) {
			pltaformasComplete[i] = false;
		}
	}
	void OnTriggerEnter(Collider col){
		if (col.name == "RandallCC") {
			jugadorDentro = true;
		}
		// While plataformaActiva is false the GUI stays hidden and input is not armed, though
		// jugadorDentro is still tracked for rearming.
		if (plataformaActiva) {
			if (col.name == "RandallCC") {
				guiPuerta.FadeToVisible ();
				puedeAbrir = true;
			}
		}
	}
	void OnTriggerExit(Collider col){
		if (col.name == "RandallCC") {
			guiPuerta.FadeToZero ();
			puedeAbrir = false;
			jugadorDentro = false;
		}
	}
	
	// Update is called once per frame
	void Update () {
		// Fires once per arming because puedeAbrir is cleared first; an angle of -20 passes, 30
		// does not.
		if (puedeAbrir && (Mathf.Abs (EncounterController.Instance.ThePlayerController._axisAngle) <= 22.5f && EncounterController.Instance.ThePlayerController._axisAngleActive)) {
			puedeAbrir = false;
			guiPuerta.FadeToVisible ();
			ActivaElevador ();
		}
	}
	void ActivaElevador(){
		plataformaActiva = false;
		if (resetPlataform) {
			foreach (Transform plat in pltaformas) {
				if(plat.GetComponent<MovingPlatform>()){
					plat.GetComponent<MovingPlatform>().resetPlataforma();
				}
			}
			StartCoroutine ("TiempoCambiaEncendido");
		}else{
			StartCoroutine (DelayCambiaEncendido ());
		}
		if (nuevoFollowCam) {
			StartCoroutine(AsignaNuevoFollow());
		}
	}
	IEnumerator AsignaNuevoFollow(){
		if(!tieneGrafico){
			// Overwrites the field, so the camera switch waits zero seconds.
			timeGrafico = 0;
		}else{
			elGrafico.SetBool("pisoRandall",true);
			
		}
		yield return new WaitForSeconds(timeGrafico);
		CameraSmoothFollow2D camClass = camara.GetComponent<CameraSmoothFollow2D>();
		camClass.llamando(newTarget, inTapaNegra, outTapaNegra, tiempoEnNewFollow);
	}
	IEnumerator TiempoCambiaEncendido(){
		yield return new WaitForSeconds(0.75f);
		cambiaEncendido ();
	}
	IEnumerator DelayCambiaEncendido(){
		yield return new WaitForSeconds(delayEncendido);
		cambiaEncendido ();
	}
	void cambiaEncendido(){
		plataformaActiva = false;
		int i = 0;
		foreach (Transform plat in pltaformas) {
			if(plat.GetComponent<MovingPlatform>()){
				// indicePlataforma equals this platform's slot in pltaformasComplete, the index
				// reseteoPlataformaX receives.
				plat.GetComponent<MovingPlatform>().encendido = encendido;
				plat.GetComponent<MovingPlatform>().indicePlataforma=i;
			}
			pltaformasComplete[i]=false;
			i++;
		}
		switch (tipoSwitch) {
		case TiposSwitch.On:

			break;
		case TiposSwitch.Off:

			break;
		case TiposSwitch.OnOff:
			// Only OnOff flips the value after it is sent, so true goes out now and false the next
			// time.
			if (encendido) {
				encendido = false;
			} else {
				encendido = true;
			}
			break;
		}

	}
	public void reseteoPlataformaX(int indice){
		pltaformasComplete [indice] = true;
		bool completo = true;
		// For example, flags true, false, true stop at index 1 with completo false.
		for (int i = 0; i < pltaformasComplete.Length; i++) {
			if(!pltaformasComplete[i]){
				completo=false;
				break;
			}
		}
		// Once every platform is complete, puedeAbrir is set again while the player is still inside,
		// so a held input restarts the elevator without re-entering the trigger.
		plataformaActiva = completo;
		if (plataformaActiva) {
			puedeAbrir = jugadorDentro;
		}
		if (tieneGrafico) {
			// pisoRandall stays true while any slot is pending and turns false when all are done.
			elGrafico.SetBool("pisoRandall",!completo);
			
		}
	}
}
