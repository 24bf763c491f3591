/*
 * Runs a one-time conversation of speech bubbles that starts when the object named RandallCC
 * enters this trigger or when ActivoTrigger is called. Each bubble grows from zero scale in
 * ScaleGUI and plays a voice clip. In ConMovimiento mode the bubbles advance on a timer. In
 * PausaJuego mode Update keeps the current bubble next to its speaker and moves on when Jump is
 * pressed. An optional camera zoom or display takes player control away before the first bubble
 * and gives it back after the last. A mission GUI then fades in and, 15 s later, out.
 */
using UnityEngine;
using System.Collections;

public class ConveracionTrigger : MonoBehaviour {
	
	[System.Serializable]
	public enum TipoConversation {PausaJuego, ConMovimiento};
	public TipoConversation tipoConversation;
	public float delayArranca;
	
	[System.Serializable]
	public class Mensajes{
		public GameObject GuiMsj;
		public Transform personajeSecundario;
		/// <summary>
		/// When true the bubble follows RandallCC, otherwise it follows personajeSecundario.
		/// </summary>
		public bool msjDeRandall = true;
		}
	
	public Mensajes[] mensajes;
	private GameObject GuiMsjActual;
	private int indiceGuiMsj;
	
	private easeEquations easeEqVar;
	
	private GameObject randall;
	private Camera camara;
	
	private bool triggerActivado;
	public bool ponerDisplay;
	
	/// <summary>
	/// Set only once a bubble has finished growing, so Jump cannot skip a bubble that is still
	/// animating.
	/// </summary>
	private bool siguienteMsj;
	
	public bool hacerZoom;
	public float offSetX;
	public float offSetY;
	public float timeInNewTarget;
	public bool ZoomNewTarget;
	public float NewZoom ;
	public float TimeTrnsitionZoom ;
	public bool MuestraVinietas ;
	
	public float timeAntesTexto = 0.5f;
	public float timePostTexto = 0.5f;
	
	public float tiempoEnMsjMovil = 1f;
	
	private Transform objeto_A_Seguir;
	private bool conversacionActiva;
	
	public TriggerEndDemo triggerEndDemo;
	
	public bool ActivaraEncuentro;
	
	public Transform gui_A_Mostrar_Mision;
	public GuiPuerta guiMisionClass;
	

	
	// Use this for initialization
	void Start () {
		if(gui_A_Mostrar_Mision != null){
			guiMisionClass = gui_A_Mostrar_Mision.GetComponent<GuiPuerta>();	
		}
		
		easeEqVar = gameObject.AddComponent<easeEquations>();
		
		randall = GameObject.Find("RandallCC");
		camara = Camera.main;
		
		foreach (Mensajes mensaje in mensajes) {
			// Zero scale hides every bubble, and Update uses a nonzero scale to tell that the
			// current bubble is showing.
			mensaje.GuiMsj.GetComponent<RectTransform>().localScale = Vector3.zero;
		}
		
		// With an empty mensajes array, GuiMsjActual and objeto_A_Seguir stay unset.
		if(mensajes.Length > 0){
			GuiMsjActual = mensajes[0].GuiMsj;
			if(mensajes[0].msjDeRandall == true){
				objeto_A_Seguir = randall.transform;
			} else {
				objeto_A_Seguir = mensajes[0].personajeSecundario;
			}
		}
		
	}//fin start
	
	
	void OnTriggerEnter(Collider col){
		
		// triggerActivado makes the conversation start only once.
		if(col.transform.name == "RandallCC" && !triggerActivado){
			ActivoTrigger();
			
		}
	}
	
	public void ActivoTrigger(){
		triggerActivado = true;
		conversacionActiva = true;
		
		if(tipoConversation == TipoConversation.ConMovimiento){
			// The bubble is placed once at the speaker's screen point, moved up by its height and
			// right by half its width.
			Vector3 hola = camara.WorldToScreenPoint(objeto_A_Seguir.position);
			hola.z = GuiMsjActual.GetComponent<RectTransform>().localPosition.z;
			
			hola.y += GuiMsjActual.GetComponent<RectTransform>().sizeDelta.y;
			hola.x += GuiMsjActual.GetComponent<RectTransform>().sizeDelta.x/2;
			
			GuiMsjActual.GetComponent<RectTransform>().position = hola;
		
			StartCoroutine("ScaleGUIInicio");
		
		
		} else if(hacerZoom){
			StartCoroutine("HazZoomIda");
		} else if(ponerDisplay){
			StartCoroutine("PonDisplay");
		} else {
			StartCoroutine("ScaleGUIInicio");
		}
	}
	
	IEnumerator ScaleGUIInicio(){
		yield return new WaitForSeconds(delayArranca);
		StartCoroutine("ScaleGUI");
	}
	void Update () {
		
		if(!conversacionActiva){
			return;	
		}
		
		if(tipoConversation == TipoConversation.ConMovimiento){
			return;	
		}
		
		//los msjs van sigiendo a Randall
		if(GuiMsjActual.GetComponent<RectTransform>().localScale != Vector3.zero && tipoConversation == TipoConversation.PausaJuego){
			Vector3 hola = camara.WorldToScreenPoint(objeto_A_Seguir.position);
			hola.z = GuiMsjActual.GetComponent<RectTransform>().localPosition.z;
			
			//distancia variable de la barra con la cam
			
			float offy = (120 + (1-(camara.fieldOfView/7)) * 120);
			float offx = (60 + (1-(camara.fieldOfView/7)) * 60);
			hola.y += GuiMsjActual.GetComponent<RectTransform>().sizeDelta.y + offy;
			hola.x += GuiMsjActual.GetComponent<RectTransform>().sizeDelta.x/2 + offx;
			
			GuiMsjActual.GetComponent<RectTransform>().position = hola;
		}
		
		if(RandallInputManager.Instance.CharacterActions.Jump.WasPressed){
			// The voice bus stops on every Jump press, even while the current bubble is still
			// growing.
			DarkTonic.MasterAudio.MasterAudio.StopBus("VocesGUI");
			
			if(siguienteMsj){
				GuiMsjActual.GetComponent<RectTransform>().localScale = Vector3.zero;
				
				indiceGuiMsj ++;
				if(indiceGuiMsj >= mensajes.Length){
					siguienteMsj = false;
					
					// When triggerEndDemo is set, it handles the ending and the camera return does
					// not run here.
					if(hacerZoom){
						if(triggerEndDemo != null){
							triggerEndDemo.LLamandoDesdeFuera();
						} else {
							StartCoroutine("HazZoomRegreso");
						}
					} else if(ponerDisplay){
							StartCoroutine(QuitaDisplay());
					}
					
					// After this line Update returns early, so later Jump presses do nothing.
					conversacionActiva = false;
					
					StartCoroutine(PonerMision());
					
				} else {
					
					GuiMsjActual = mensajes[indiceGuiMsj].GuiMsj;
					
					if(mensajes[indiceGuiMsj].msjDeRandall == true){
						objeto_A_Seguir = randall.transform;
					} else {
						objeto_A_Seguir = mensajes[indiceGuiMsj].personajeSecundario;
					}
					
					StartCoroutine("ScaleGUI");
				}
				
			}
		}
		
	}// fin Update
	
	IEnumerator ScaleGUI(){
		
		siguienteMsj = false;
		
		Vector3 scaleInit = GuiMsjActual.GetComponent<RectTransform>().localScale;
		Vector3 scaleFin = new Vector3(1f,1f,1f);
		Vector3 scaleCurrent = scaleInit;
		
		float scaleOn = 0f;
		float scaleEnd = 1;
		
		float scaleCurrentXYZ = 0f;
		
		float tStart = 0;
		float tFinal = 0.25f;
		
		//sonido basado en el nombre del product
		
		string nombreCortado = GuiMsjActual.name.Substring(0, 5);
		// The clip name is the first five characters plus "_Voice" plus the character at index 16.
		// For example, a name starting ABCDE whose 17th character is 3 plays ABCDE_Voice3. A name
		// shorter than 17 characters makes Substring throw.
		string nombreNumero = GuiMsjActual.name.Substring(16, 1);
		string nombreAudio = nombreCortado + "_Voice" + nombreNumero; 
		DarkTonic.MasterAudio.MasterAudio.PlaySound(nombreCortado + "_Voice" + nombreNumero);
		
			
		while(tStart <= tFinal){
			
			float _time = tStart / tFinal;
			
			// Scale follows easeEqVar.BackEaseOut from 0 toward 1 over 0.25 s of fixed steps. No
			// final value is forced after the loop.
			scaleCurrentXYZ = easeEqVar.BackEaseOut(tStart, scaleOn, scaleEnd, tFinal);
			
			scaleCurrent = new Vector3(scaleCurrentXYZ, scaleCurrentXYZ, scaleCurrentXYZ);
		
			GuiMsjActual.GetComponent<RectTransform>().localScale = scaleCurrent;
			
			tStart+=Time.fixedDeltaTime;
			yield return new WaitForFixedUpdate();
		}
		
		if(GuiMsjActual.GetComponent<ApareceMasTexto>() != null){
			GuiMsjActual.GetComponent<ApareceMasTexto>().MuestraTextos();	
		}
		
		
		siguienteMsj = true;
		
		// Timed mode hides this bubble after tiempoEnMsjMovil and reuses its screen position for
		// the next one. It then calls ScaleGUI again and stops once the messages run out.
		if(tipoConversation == TipoConversation.ConMovimiento){
			yield return new WaitForSeconds(tiempoEnMsjMovil);
			indiceGuiMsj ++;
			GuiMsjActual.GetComponent<RectTransform>().localScale = Vector3.zero;
			
			if(indiceGuiMsj < mensajes.Length){
				Vector3 posPasada = GuiMsjActual.GetComponent<RectTransform>().position;
				GuiMsjActual = mensajes[indiceGuiMsj].GuiMsj;
				GuiMsjActual.GetComponent<RectTransform>().position = posPasada;
				
				if(mensajes[indiceGuiMsj].msjDeRandall == true){
					objeto_A_Seguir = randall.transform;
				} else {
					objeto_A_Seguir = mensajes[indiceGuiMsj].personajeSecundario;
				}
				
				yield return new WaitForSeconds(0.2f);
				StartCoroutine("ScaleGUI");
				
				
			}
		}
		
	}// fin ScaleUp
	
	
	IEnumerator PonDisplay(){
		
		// Player control and device input are turned off before the delay and are given back only
		// by QuitaDisplay or HazZoomRegreso.
		EncounterController.Instance.ThePlayerController.PLAYERCONTROLLED = false;
		EncounterController.Instance.ThePlayerController.IObj.GetInputFromDevice = false;
	
		EncounterController.Instance.ThePlayerController.IObj.ResetController();
		//cosas para quitar el personaje solo
		
		yield return new WaitForSeconds(delayArranca);
		
		GUISCollection.Instance.ShowDisplay();
		
		yield return new WaitForSeconds(timeAntesTexto);
		
		StartCoroutine("ScaleGUI");
		
	}
	
	IEnumerator QuitaDisplay(){
		yield return new WaitForSeconds(timePostTexto);
		GUISCollection.Instance.HideDisplay();
		
		yield return new WaitForSeconds(0.5f);
		EncounterController.Instance.ThePlayerController.PLAYERCONTROLLED = true;
		EncounterController.Instance.ThePlayerController.IObj.GetInputFromDevice = true;
	}
	
	IEnumerator HazZoomIda(){
		EncounterController.Instance.ThePlayerController.PLAYERCONTROLLED = false;
		EncounterController.Instance.ThePlayerController.IObj.GetInputFromDevice = false;
		
		
		EncounterController.Instance.ThePlayerController.IObj.ResetController();
		
		yield return new WaitForSeconds(delayArranca);
		
		  CameraEvents.Instance.NewTargetCameraIda(offSetX,offSetY, timeInNewTarget, ZoomNewTarget, NewZoom, TimeTrnsitionZoom, MuestraVinietas,false);
		
		yield return new WaitForSeconds(timeAntesTexto);
		
		StartCoroutine("ScaleGUI");
	}
	
	IEnumerator HazZoomRegreso(){
		
		yield return new WaitForSeconds(timePostTexto);
		
		CameraEvents.Instance.NewTargetCameraRegreso(offSetX, offSetY, timeInNewTarget, ZoomNewTarget, NewZoom, TimeTrnsitionZoom, MuestraVinietas);
		
		yield return new WaitForSeconds(0.5f);
		EncounterController.Instance.ThePlayerController.PLAYERCONTROLLED = true;
		EncounterController.Instance.ThePlayerController.IObj.GetInputFromDevice = true;
		
		// Wakes the current encounter's enemies 0.2 s after control returns, if an encounter
		// exists.
		if(ActivaraEncuentro == true){
			yield return new WaitForSeconds(0.2f);
			if(EncounterController.Instance.currentEncounterObject != null){
				EncounterController.Instance.currentEncounterObject.SetAllEnemiesActive(null);
			}
			
		}
	}
	
	IEnumerator PonerMision(){
		// The mission GUI appears 1 s after the conversation and fades out 15 s later; a missing
		// GuiPuerta skips both steps.
		yield return new WaitForSeconds(1f);
		
		if(guiMisionClass != null)guiMisionClass.FadeToVisible();
		
		yield return new WaitForSeconds(15f);
		
		if(guiMisionClass != null)guiMisionClass.FadeToZero();
	}

}
