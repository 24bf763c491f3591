/*
 * Same switch logic as PlatformSwitch, except that a press comes from a call to the public Activa
 * rather than from entering the trigger, and its OnTriggerEnter does nothing. Activa disarms the
 * switch, can reset the platforms, and pushes encendido to each MovingPlatform after a delay; it
 * can also hand the camera to newTarget. Re-arming happens through OnTriggerExit while the
 * PlatformSwitch in SwitchDependencia is still armed, or through reseteoPlataformaX once each
 * platform has reported. Start must run first.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DarkTonic.MasterAudio;

public class PlatformSwitchGolpe : MonoBehaviour {

 public enum TiposSwitch{On,Off,OnOff};
	/// <summary>
	/// Only OnOff changes anything: encendido flips after each push, so presses alternate the value
	/// sent.
	/// </summary>
	public TiposSwitch tipoSwitch =  TiposSwitch.On;
	public bool encendido = true;
	[HideInInspector]public bool encendidoInicial = true;

	public enum TiposMovNewTarget{Fade,Transicion};
	public TiposMovNewTarget tipoMovNewTarget =  TiposMovNewTarget.Fade;

    public Transform[] pltaformas;
    public bool resetPlataform;
	public float delayEncendido;
	GameObject camara;
	public bool nuevoFollowCam;
	public GameObject newTarget;
    public float newTargetTimeTransition = 1;
    public bool ZoomNuevoFollowCam;
	public float ZoomNuevoFollowValue = 5;
	public bool[] pltaformasComplete = new bool[0];
	public bool plataformaActiva = true;
	/// <summary>
	/// The dependency is a PlatformSwitch, not another PlatformSwitchGolpe; its plataformaActiva
	/// decides whether a press here moves platforms.
	/// </summary>
	public PlatformSwitch SwitchDependencia;
	public float inTapaNegra = 0.25f, outTapaNegra = 0.25f, tiempoEnNewFollow = 8;
	public bool tieneGrafico;
	public float timeGrafico;
	public Animator elGrafico;
	public SpriteRenderer botonOff, botonOn;
	public Light luzSwitch;

	public string funcionReproducirClick = string.Empty;
	public string funcionReproducirClack = string.Empty;
	public string funcionReproducirEfectiva = string.Empty;

	// Use this for initialization
	void Start () {
		// Children named botonOn and botonOff with a SpriteRenderer override the inspector
		// references; the last child with a Light becomes luzSwitch.
		foreach (Transform child in this.transform){
			if(child.GetComponent<SpriteRenderer>()){
				if(child.name == "botonOn"){
					botonOn = child.GetComponent<SpriteRenderer>();
				}
				if(child.name == "botonOff"){
					botonOff = child.GetComponent<SpriteRenderer>();
				}
			}
			if(child.GetComponent<Light>()){
				luzSwitch = child.GetComponent<Light>();
			}
		}

		cambiaApagado();

		encendidoInicial = encendido;

		camara = GameObject.Find("Main Camera");

		int sizePltf = pltaformas.Length;
		// Sized to match pltaformas, so reseteoPlataformaX indices must stay below
		// pltaformas.Length.
		pltaformasComplete = new bool [sizePltf];

		for(int i=0;i<sizePltf;i++){
			pltaformasComplete[i] = false;
		}

	}
	
	IEnumerator cambiaApagadoTimer(){
		plataformaActiva = true;
		yield return new WaitForSeconds(0);
		cambiaApagado();
	}
	void cambiaApagado(){
		if(botonOff != null && botonOn != null){
			botonOn.enabled = false;
			botonOff.enabled = true;

			if(luzSwitch != null){
				Color _elcolor = new Color(1.0f, 0.36078432f, 0.36078432f, 1.0f);
				luzSwitch.color = _elcolor;
				luzSwitch.intensity = 1.4f;
			}
		}

		plataformaActiva = true;
		
	}
	void OnTriggerExit(Collider col){

		// The tag is accepted only when a dependency is set; the name always counts.
		if((SwitchDependencia != null && (col.name == "RandallCC" || col.tag == "RandallCC") ) || col.name == "RandallCC"){

			// Stepping off re-arms this switch only while it is pressed and its dependency is
			// still unpressed.
			if(SwitchDependencia != null && SwitchDependencia.plataformaActiva && !plataformaActiva){
				plataformaActiva = true;

				if(funcionReproducirClack != string.Empty){
					DarkTonic.MasterAudio.MasterAudio.FireCustomEvent(funcionReproducirClack,this.transform.position);
				}

				StartCoroutine(cambiaApagadoTimer());

			}

		}

	}
	
	/// <summary>
	/// The caller decides when a press happens; no collider check applies, and a call while
	/// disarmed is ignored.
	/// </summary>
	public void Activa () {


			if(!plataformaActiva){
				return;
			}

				if(funcionReproducirClick != string.Empty){
					DarkTonic.MasterAudio.MasterAudio.FireCustomEvent(funcionReproducirClick,this.transform.position);
				}

				plataformaActiva = false;

				// Reset path: platforms get their index and resetPlataforma, and the push waits a
				// fixed 0.75 s. Otherwise the on state shows now and the push waits
				// delayEncendido.
				if(resetPlataform){

					int iCont=0;
					foreach (Transform child in pltaformas) {
						if(child.GetComponent<MovingPlatform>()){
							child.GetComponent<MovingPlatform>().indicePlataforma = iCont;
							child.GetComponent<MovingPlatform>().resetPlataforma();
						}
						iCont++;
					}
					StartCoroutine("TiempoCambiaEncendido");
				}else{
					StartCoroutine(DelayCambiaEncendido());
				}

				if(nuevoFollowCam){
					if(tipoMovNewTarget == TiposMovNewTarget.Fade){
						StartCoroutine(AsignaNuevoFollow());
					}else if(tipoMovNewTarget == TiposMovNewTarget.Transicion){
						StartCoroutine(AsignaNuevoFollowTransicion());
					}
					
					// Stops the player controller from taking device input during the camera
					// sequence.
					EncounterController.Instance.ThePlayerController.PLAYERCONTROLLED = false;
					EncounterController.Instance.ThePlayerController.IObj.GetInputFromDevice = false;
					EncounterController.Instance.ThePlayerController.IObj.ResetController();
				}

	}
	
	void OnTriggerEnter (Collider col) {

	}

	IEnumerator AsignaNuevoFollowTransicion(){

		// A missing graphic forces timeGrafico to zero permanently, not just for this call.
		if(!tieneGrafico){
			timeGrafico = 0;
		}else{
			elGrafico.SetBool("pisoRandall", true);	
		}

		yield return new WaitForSeconds(timeGrafico);

		CameraSmoothFollow2D camClass = camara.GetComponent<CameraSmoothFollow2D>();

		camClass.llamando_transicion(newTarget, tiempoEnNewFollow, ZoomNuevoFollowCam, ZoomNuevoFollowValue, newTargetTimeTransition, true);

		yield return new WaitForSeconds(timeGrafico);
	}

	IEnumerator AsignaNuevoFollow(){

		if(!tieneGrafico){
			timeGrafico = 0;
		}else{
			elGrafico.SetBool("pisoRandall", true);	
		}

		yield return new WaitForSeconds(timeGrafico);

		CameraSmoothFollow2D camClass = camara.GetComponent<CameraSmoothFollow2D>();

		camClass.llamando(newTarget, inTapaNegra, outTapaNegra, tiempoEnNewFollow);

		yield return new WaitForSeconds(timeGrafico);
	}

	IEnumerator TiempoCambiaEncendido() {
		yield return new WaitForSeconds(.75f);

		cambiaEncendido();
	}

	IEnumerator DelayCambiaEncendido() {
		if(botonOn != null){
			botonOn.enabled = true;
			botonOff.enabled = false;
			if(luzSwitch != null){
				Color _elcolor = new Color(0.27450982f, 0.8980392f, 0.19215687f, 1.0f);
				luzSwitch.color = _elcolor;
				luzSwitch.intensity = 1.5f;
			}
		}

			// The efectiva event fires only if this press will move platforms: with no dependency,
			// or with the dependency already pressed.
			if(SwitchDependencia != null){
				if(!SwitchDependencia.plataformaActiva){
					if(funcionReproducirEfectiva != string.Empty){
						
						Vector3 posAudio = this.transform.position;
						DarkTonic.MasterAudio.MasterAudio.FireCustomEvent(funcionReproducirEfectiva, posAudio);
					}
				}
			}else{

				Vector3 posAudio = this.transform.position;

				if(funcionReproducirEfectiva != string.Empty){
					DarkTonic.MasterAudio.MasterAudio.FireCustomEvent(funcionReproducirEfectiva, posAudio);
				}
			}
		
		yield return new WaitForSeconds(delayEncendido);

		cambiaEncendido();
	}

	void cambiaEncendido(){

		if(botonOn != null){
			botonOn.enabled = true;
			botonOff.enabled = false;

			if(luzSwitch != null){
				Color _elcolor = new Color(0.27450982f, 0.8980392f, 0.19215687f, 1.0f);
				luzSwitch.color = _elcolor;
				luzSwitch.intensity = 1.5f;
			}
		}
		plataformaActiva = false;

		// An armed dependency stops the push. Example: calling Activa while the dependency is
		// unpressed lights the button but moves nothing.
		if(SwitchDependencia != null && SwitchDependencia.plataformaActiva){
			return; 
		}

		int iCont=0;
		foreach (Transform child in pltaformas) {
			if(child.GetComponent<MovingPlatform>()){
				child.GetComponent<MovingPlatform>().encendido = encendido;
				child.GetComponent<MovingPlatform>().indicePlataforma = iCont;
			}

			// Resets every completion flag, so re-arming waits for all platforms again.
			pltaformasComplete[iCont]=false;

			iCont++;
		}

		switch (tipoSwitch){
			case TiposSwitch.On:
				
			break;

			case TiposSwitch.Off:
				
			break;

			case TiposSwitch.OnOff:
				
				if(encendido){
					encendido = false;
				}else{
					encendido = true;
				}
				
			break;
		}

	}

	/// <summary>
	/// With two platforms, a report for 0 alone keeps the switch disarmed; a report for 1 as well
	/// re-arms it and restores the off look. indice outside the array throws.
	/// </summary>
	public void reseteoPlataformaX(int indice) {
		pltaformasComplete[indice] = true;

		bool verifcaSwitch = true;

		for(int i=0;i<pltaformasComplete.Length;i++){
			if(pltaformasComplete[i] == false){
				verifcaSwitch = false;
				break;
			}
		}

		plataformaActiva = verifcaSwitch;

		if(plataformaActiva && botonOn != null){
			botonOn.enabled = false;
			botonOff.enabled = true;
			if(luzSwitch != null){
				Color _elcolor = new Color(1.0f, 0.36078432f, 0.36078432f, 1.0f);
				luzSwitch.color = _elcolor;
				luzSwitch.intensity = 1.4f;
			}
		}

		if(tieneGrafico){
			elGrafico.SetBool("pisoRandall", !verifcaSwitch);
		}
	}
}
