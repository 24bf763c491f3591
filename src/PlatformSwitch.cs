/*
 * Runs a floor switch. When the collider named "RandallCC" enters its trigger (or one tagged so,
 * if SwitchDependencia is set), it pushes its encendido value to each MovingPlatform in
 * pltaformas, can reset those platforms first, fires MasterAudio custom events, and can hand the
 * camera to newTarget while player input is turned off. plataformaActiva is the armed flag: a
 * press clears it, and it comes back through OnTriggerExit while a dependency is still unpressed,
 * or through reseteoPlataformaX once every platform has reported. Start must run before any press,
 * because it sizes pltaformasComplete and finds the camera.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DarkTonic.MasterAudio; 

public class PlatformSwitch : MonoBehaviour {

	public enum TiposSwitch{On,Off,OnOff};
	/// <summary>
	/// Only OnOff changes anything: cambiaEncendido flips encendido after each push, while On and
	/// Off keep sending the same value.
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
	/// <summary>
	/// One flag per entry of pltaformas, set by reseteoPlataformaX. Start rebuilds it to the length
	/// of pltaformas, so any inspector value is replaced.
	/// </summary>
	public bool[] pltaformasComplete = new bool[0];
	public bool plataformaActiva = true;
	/// <summary>
	/// When set, the platforms move only once this dependency has also been pressed.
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

   	void Start () {

		// A child named botonOn or botonOff that has a SpriteRenderer replaces the inspector
		// reference; for the light, the last child carrying a Light wins.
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

		// Lookup by name; both camera coroutines need this object to carry CameraSmoothFollow2D.
		camara = GameObject.Find("Main Camera");

		int sizePltf = pltaformas.Length;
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
		// The visuals change only when both sprites exist, but the flag is raised either way.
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
		
		if((SwitchDependencia != null && (col.name == "RandallCC" || col.tag == "RandallCC") ) || col.name == "RandallCC"){
			
			// Re-arms a pressed switch whose dependency is still unpressed, so stepping off lets
			// it be pressed again; once the dependency is down, leaving keeps this switch down.
			if(SwitchDependencia != null && SwitchDependencia.plataformaActiva && !plataformaActiva){
				plataformaActiva = true;

				if(funcionReproducirClack != string.Empty){
					DarkTonic.MasterAudio.MasterAudio.FireCustomEvent(funcionReproducirClack,this.transform.position);
				}

				StartCoroutine(cambiaApagadoTimer());
				
			}

		}
		
	}

	void OnTriggerEnter (Collider col) {

			// A pressed switch ignores further entries until it is re-armed.
			if(!plataformaActiva){
				return;
			}

			if((SwitchDependencia != null && (col.name == "RandallCC" || col.tag == "RandallCC") ) || col.name == "RandallCC"){

				if(funcionReproducirClick != string.Empty){
					DarkTonic.MasterAudio.MasterAudio.FireCustomEvent(funcionReproducirClick,this.transform.position);
				}

				plataformaActiva = false;

				// Reset path: each platform gets its index and resetPlataforma, then the push
				// follows after a fixed 0.75 s. Otherwise DelayCambiaEncendido shows the on state
				// now and pushes after delayEncendido.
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
					
					// Stops the player controller from taking device input and resets it while the
					// camera sequence runs.
					EncounterController.Instance.ThePlayerController.PLAYERCONTROLLED = false;
					EncounterController.Instance.ThePlayerController.IObj.GetInputFromDevice = false;
					EncounterController.Instance.ThePlayerController.IObj.ResetController();
				}

			}

	}

	IEnumerator AsignaNuevoFollowTransicion(){

		// Without a graphic the wait is forced to zero, and this also overwrites timeGrafico for
		// later presses.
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
		// Assumes botonOff is set whenever botonOn is.
		if(botonOn != null){
			botonOn.enabled = true;
			botonOff.enabled = false;
			if(luzSwitch != null){
				Color _elcolor = new Color(0.27450982f, 0.8980392f, 0.19215687f, 1.0f);
				luzSwitch.color = _elcolor;
				luzSwitch.intensity = 1.5f;
			}
		}

			// The efectiva sound plays only when this press will move platforms: either there is
			// no dependency, or the dependency is already pressed.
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
		// Keeps the switch disarmed; only OnTriggerExit or reseteoPlataformaX raises the flag
		// again.
		plataformaActiva = false;

		// While the dependency is still armed, the switch looks pressed but its platforms are left
		// alone. Example: pressing A while its dependency B is unpressed moves nothing; pressing A
		// after B sends encendido to the platforms.
		if(SwitchDependencia != null && SwitchDependencia.plataformaActiva){
			return; 
		}

		int iCont=0;
		foreach (Transform child in pltaformas) {
			if(child.GetComponent<MovingPlatform>()){
				child.GetComponent<MovingPlatform>().encendido = encendido;
				child.GetComponent<MovingPlatform>().indicePlataforma = iCont;
			}

			// Clears completion for every entry, so all platforms must report again before the
			// switch re-arms.
			pltaformasComplete[iCont]=false;

			iCont++;
		}

		switch (tipoSwitch){
			case TiposSwitch.On:
				
			break;

			case TiposSwitch.Off:
				
			break;

			case TiposSwitch.OnOff:
				
				// The toggle happens after the push: with encendido true, the first press sends
				// true and the next sends false.
				if(encendido){
					encendido = false;
				}else{
					encendido = true;
				}
				
			break;
		}

	}

	/// <summary>
	/// indice must lie within pltaformasComplete, and with no platforms any call throws. With three
	/// platforms, reports for 0 and 2 leave the switch down; a report for 1 makes every entry true,
	/// re-arms it and shows the off button and light.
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
			// The animator flag stays true while platforms are still pending and turns false once
			// all have reported.
			elGrafico.SetBool("pisoRandall", !verifcaSwitch);
		}
	}
}
