/*
 * Runs a switch-operated sliding door that is opened from Update while the object named
 * "RandallCC" stands in this trigger and the player's axis angle is active and within 22.5 of
 * zero. On that press it first scales every Rayo on the door's direct children to zero diameter,
 * then turns off the listed lasers, lights the switch and can hand the camera to another target.
 * MoverPuerta here changes no position: after its delay it only sets the collider and the closed
 * state. OpenDoor and CloseDoor move the door by tweening and are guarded by moviendoPuerta.
 */
using UnityEngine;
using System.Collections;

public class PuertaLasers : MonoBehaviour {
	
	bool activo = true;
	
	public Transform gui_A_Mostrar_Over;
	GuiPuerta guiPuerta;
	
	/// <summary>
	/// Public, so other components can read or set it; Update acts only while it is true.
	/// </summary>
	public bool puertaCerrada = true;
	
	bool puedeAbrir = false;
	
	GameObject objPuerta;
	
	public easeEquations easeTypes;
	
	Vector3 puertaPosOriginal;
	
	public bool cerradoAutomatico = true;
	
	public bool nuevoFollowCam;
	public TiposMovNewTarget tipoMovNewTarget = TiposMovNewTarget.Fade;
	public GameObject newTarget;
	public float newTargetTimeTransition = 1f;
	public bool ZoomNuevoFollowCam = false;
	public float ZoomNuevoFollowValue = 5f;
	GameObject camara;
	public float inTapaNegra = 0.25f;
	public float outTapaNegra = 0.25f;
	public float tiempoEnNewFollow = 1f;
	
	public bool tieneGrafico = false;
	
	Light luzSwitch;
	SpriteRenderer botonOff;
	SpriteRenderer botonOn;
	
	public Color luzOn;
	public Color luzOff;
	
	public GameObject[] lasers;
	
	public string funcionAudioOpenDoor = string.Empty;
	public string funcionAudioCloseDoor = string.Empty;
	public string funcionAudioCickDoor = string.Empty;
	
	public float timeBeforeOpenCloseAction = 0.75f;
	public float timeToOpenCloseDoor = 1.35f;
	public float timeToStayOppened = 1.7f;
	
	public enum TiposMovNewTarget
	{
		Fade,
		Transicion
	}
	
	
	// Use this for initialization
	void Start () {
		
		// Only direct children are scanned; if several of them carry a Light, the last one found
		// is used.
		foreach (Transform t in transform)
		{
			if (t.GetComponent<SpriteRenderer>())
			{
				if (t.name=="botonOn")
					botonOn = t.GetComponent<SpriteRenderer>();
				
				if (t.name=="botonOff")
					botonOff = t.GetComponent<SpriteRenderer>();
			}
			if (t.GetComponent<Light>())
			{
				luzSwitch = t.GetComponent<Light>();
			}
		}
		
		cambiaEncendido(false);
		
		camara = GameObject.Find("Main Camera");
		
		// Replaces any value from the inspector with a new component, which MoverPuertaEncuentro
		// uses for its tween.
		easeTypes = gameObject.AddComponent<easeEquations>();
		
		if (gui_A_Mostrar_Over != null)
			guiPuerta = gui_A_Mostrar_Over.GetComponent<GuiPuerta>();
		
		// Needs the parent to have a child named "puerta"; its starting local position is the
		// closed position.
		objPuerta = transform.parent.transform.Find("puerta").gameObject;
		
		puertaPosOriginal = objPuerta.transform.localPosition;
		
	}
	
	
	void OnTriggerEnter(Collider col)
	{
		if (col.transform.name == "RandallCC")
		{
			if (activo)
			{
				if (puertaCerrada)
				{
					if (guiPuerta != null)
						guiPuerta.FadeToVisible();
				}
				// Entry arms the press even while the door is open, so a press can go through as
				// soon as puertaCerrada is set again.
				puedeAbrir = true;
			}
			
		}
	}
	
	void OnTriggerExit(Collider col)
	{
		if (col.transform.name == "RandallCC")
		{
			if (guiPuerta != null)
				guiPuerta.FadeToZero();
			
			if (activo)
				puedeAbrir = false;
		}
	}
	
	
	
	void Update()
	{
		
		if (puedeAbrir == true && puertaCerrada == true)
		{
			// An active axis angle of -20 counts as the press, but one of 30 does not.
			if (Mathf.Abs(EncounterController.Instance.ThePlayerController._axisAngle) <= 22.5f &&
			    EncounterController.Instance.ThePlayerController._axisAngleActive == true)
			{
				
				// Only direct children of the door object are searched; the lasers array is
				// handled further down.
				foreach(Transform Rule in objPuerta.transform)
				{
					if(Rule.GetComponent<Rayo>())
					{
						Rule.GetComponent<Rayo>().EscalaRayoACeroDiamtro();
					}
				}
				
				if (guiPuerta != null)
					guiPuerta.FadeToZero();
				
				if (funcionAudioCickDoor != (string.Empty))
				{
					// The click sound is fired at x and y zero, while the open sound keeps this
					// object's x and y.
					Vector3 posAudio = this.transform.position;
					posAudio.x = 0;
					posAudio.y = 0;
					posAudio.z = -100;
					DarkTonic.MasterAudio.MasterAudio.FireCustomEvent(funcionAudioCickDoor,posAudio);
				}
				
				if (funcionAudioOpenDoor != (string.Empty))
				{
					Vector3 posAudio = this.transform.position;
					posAudio.z = -100;
					DarkTonic.MasterAudio.MasterAudio.FireCustomEvent(funcionAudioOpenDoor,posAudio);
				}
				
				if (lasers.Length>0)
				{
					foreach(GameObject laser in lasers)
					{
						if (laser.GetComponent<Rayo>())
						{
							laser.GetComponent<Rayo>().ApagaRayo();
						}
					}
				}
				
				
				// Cleared at once so that later frames don't repeat the press during the
				// coroutine's delay.
				puertaCerrada = false;
				StartCoroutine(MoverPuerta(objPuerta.transform.localPosition.x, 0.7f));
				cambiaEncendido(true);
				
				if (nuevoFollowCam)
				{
					if (tipoMovNewTarget == TiposMovNewTarget.Fade)
						StartCoroutine(AsignaNuevoFollow());
					else if (tipoMovNewTarget == TiposMovNewTarget.Transicion)
						StartCoroutine(AsignaNuevoFollowTransicion());
					
					// During the camera move, player control and device input are switched off and
					// the controller is reset.
					EncounterController.Instance.ThePlayerController.PLAYERCONTROLLED = false;
					EncounterController.Instance.ThePlayerController.IObj.GetInputFromDevice = false;
					EncounterController.Instance.ThePlayerController.IObj.ResetController();
				}
				
			}
		}
	}
	
	IEnumerator AsignaNuevoFollowTransicion()
	{
		// Starts the camera transition at once; the Fade variant waits 0.5 s first.
		CameraSmoothFollow2D camClass = camara.GetComponent<CameraSmoothFollow2D>();
		camClass.llamando_transicion(newTarget, tiempoEnNewFollow, ZoomNuevoFollowCam, ZoomNuevoFollowValue, newTargetTimeTransition, true);
		yield return new WaitForSeconds (0.02f);
	}
	
	/// <summary>
	/// Set only by OpenDoor and CloseDoor and cleared when MoverPuertaEncuentro ends. MoverPuerta
	/// doesn't use it.
	/// </summary>
	bool moviendoPuerta = false;
	
	/// <summary>
	/// Returns false while a move is running; otherwise starts, by name, a move to 0.7.
	/// </summary>
	public bool OpenDoor()
	{
		if (moviendoPuerta)
			return false;
		
		moviendoPuerta = true;
		StartCoroutine("MoverPuertaEncuentro",0.7f);
		return true;
	}
	
	public bool CloseDoor()
	{
		if (moviendoPuerta)
			return false;
		
		moviendoPuerta = true;
		StartCoroutine("MoverPuertaEncuentro",puertaPosOriginal.x);
		return true;
	}
	
	public IEnumerator MoverPuertaEncuentro(float posFinal)
	{
		yield return new WaitForSeconds(timeBeforeOpenCloseAction);
		
		float timeStart = 0;
		float timeEnd = timeToOpenCloseDoor;
		// After the delay, the move starts from the door's current x.
		float valStart= objPuerta.transform.localPosition.x;
		float valEnd= posFinal;
		
		
		float ease = 0;
		Vector3 laPos = objPuerta.transform.localPosition;
		
		
		while (timeStart < timeEnd)
		{
			ease = easeTypes.linearTween(timeStart, valStart, valEnd - valStart, timeEnd); 	
			laPos.x = ease;
			objPuerta.transform.localPosition = laPos;
			
			// Time advances one fixed step per physics tick; 1.35 s at a 0.02 s step is about 68
			// ticks.
			timeStart += Time.fixedDeltaTime;
			yield return new WaitForFixedUpdate(); 
			
		} //End While
		
		// A target of 0.7 counts as open and disables the collider. Any other target counts as
		// closed.
		if (posFinal==0.7f)
		{
			puertaCerrada = false;
			objPuerta.GetComponent<Collider>().enabled = false;
		}else{
			objPuerta.GetComponent<Collider>().enabled = true;
			puertaCerrada = true;
		}
		
		moviendoPuerta = false;
	}
	
	public IEnumerator MoverPuerta(float _valStart, float _valEnd)
	{
		yield return new WaitForSeconds(timeBeforeOpenCloseAction);
		
		float timeStart = 0;
		float timeEnd = timeToOpenCloseDoor;
		float valStart=_valStart;
		float valEnd=_valEnd;
		
		// Set before the branch (Update also clears it on the press), so presses in Update are
		// ignored until the closing call sets it back.
		puertaCerrada = false;
		
		float ease = 0;
		Vector3 laPos = objPuerta.transform.localPosition;
		
		// With the defaults, the collider is disabled 0.75 s after the press. The closing call
		// starts 1.7 s later and sets the closed state after its own 0.75 s delay, 3.2 s after the
		// press.
		if (_valEnd == 0.7f)
		{
			objPuerta.GetComponent<Collider>().enabled = false;
			
			if (cerradoAutomatico)
			{
				yield return new WaitForSeconds(timeToStayOppened);
				
				if (funcionAudioCloseDoor != (string.Empty))
				{
					Vector3 posAudio = this.transform.position;
					posAudio.z = -100;
					DarkTonic.MasterAudio.MasterAudio.FireCustomEvent(funcionAudioCloseDoor,posAudio);
				}
				
				// The closing call's else branch re-enables the collider and sets puertaCerrada
				// back to true.
				StartCoroutine(MoverPuerta(objPuerta.transform.localPosition.x, puertaPosOriginal.x));
			}
		}else{
			objPuerta.GetComponent<Collider>().enabled = true;
			puertaCerrada = true;
			
		}
		
		
		
		yield return null;
	}
	
	void cambiaEncendido(bool tipoEncendido)
	{
		// Has no effect unless both button sprites were found; the light is optional.
		if (botonOn != null && botonOff != null)
		{
			if (tipoEncendido)
			{
				botonOn.enabled = true;
				botonOff.enabled = false;
				if (luzSwitch!=null)
					luzSwitch.color= luzOn;
			}else{
				botonOn.enabled = false;
				botonOff.enabled = true;
				if (luzSwitch!=null)
					luzSwitch.color= luzOff;
			}
			
			
		}
		
	}
	
	IEnumerator AsignaNuevoFollow()
	{
		// Waits half a second, then hands the camera to newTarget with the black-cover times.
		yield return new WaitForSeconds(0.5f);
		
		CameraSmoothFollow2D camClass = camara.GetComponent<CameraSmoothFollow2D>();
		camClass.llamando(newTarget, inTapaNegra, outTapaNegra, tiempoEnNewFollow);
		yield return new WaitForSeconds (0f);
	}
	
	
	
}
