/*
 * Drives a 2D camera that follows the "followPoint" child of the object named Randall, clamps its
 * position to the MIN_X..MAX_Y bounds, and runs scripted moves to other targets. Start has to run
 * before the other members: it adds the easeEquations component, caches the transform, finds the
 * player controller and scene objects, and sizes the child cameras and the four edge objects
 * (limI, limD, limUp, limDown) from Resolutions.currentCameraSize. moviendoCam is the public
 * per-call follow step. It adds no follow offset while targetCommActive is set or puedeSeguir is
 * cleared, and the coroutine moves set and clear these flags so that follow and scripted motion do
 * not fight. Zoom is a field of view held in the static Resolutions.currentCameraSize, and the
 * edge objects and Y triggers are laid out again from it whenever the layout methods run.
 */
using UnityEngine;
using System.Collections;
using System;

public class CameraSmoothFollow2D: MonoBehaviour 
{
	/// <summary>
	/// Start passes this room to CameraEvents.SetRoomInit and copies it into RoomActual. If it is
	/// left null, no room is set at start.
	/// </summary>
	public Room roomInicial;
	/// <summary>
	/// Current room. When its H_Room or W_Room is smaller than the view, moviendoCam and SetNewRoom
	/// center that axis between the bounds instead of following.
	/// </summary>
	public Room RoomActual;
	//Datos nuevos 12/12
	public GameObject cameraTarget;
	public GameObject cameraTargetComodin;
	/// <summary>
	/// Found by name in Start. moviendoCam sets its X scale to the player's facing sign on every
	/// call, so it mirrors with the player.
	/// </summary>
	private GameObject bordesMuestraOculta; 
	/// <summary>
	/// While true, moviendoCam adds no X follow offset. BloqueoCamara sets it and DesbloqueoCamara
	/// clears it.
	/// </summary>
	public bool cameraEncounter;
	/// <summary>
	/// Blocks only the gentle Y follow branch in moviendoCam. The fast-fall and forced-up branches
	/// still move Y.
	/// </summary>
	public bool bloqueaY;
	public bool bloqueaX;
	/// <summary>
	/// Edge objects positioned in local space by the layout methods. limI and limD sit at x =
	/// ∓size*22/7 and limDown and limUp at y = ∓size*12.5/7, and each pair is scaled to span the
	/// other pair.
	/// </summary>
	public GameObject limI;
	public GameObject limD;
	public GameObject limUp;
	public GameObject limDown;
	/// <summary>
	/// Sprite whose alpha abreCierraTapaNegraCoroutine lerps to cover or uncover the view.
	/// </summary>
	public SpriteRenderer tapaNegra;
	private Transform thisTransform;
	/// <summary>
	/// Set while theZoomCoroutine's loop runs, so a zoom started meanwhile skips its animation.
	/// </summary>
	private bool zoomeando = false;
	private BoxCollider boxCollider;
	/// <summary>
	/// limitante sets this and limitanteExit clears it. While it is true, moviendoCam adds no X
	/// follow offset.
	/// </summary>
	private bool limiteX = false;
	private float pointYFollow; //es la altura del objecto que se le pasa.
	private float _tipoZoom; 
	/// <summary>
	/// zoomActive stores these values. nuevoZoom is the field of view that theZoomCoroutine eases
	/// toward.
	/// </summary>
	private int nuevoZoom;
	
	/// <summary>
	/// These are fractions of the remaining gap applied per call, not durations. With smootTimeY
	/// 0.1, a 10-unit Y gap shrinks by 1 unit in one moviendoCam call. Start copies smootTime into
	/// smootTimeTemp, which is used for X.
	/// </summary>
	public float smootTime = 0.1f, smootTimeY = 0.1f, smootTimeYFast = 0.1f;
	public bool cameraFollowX = true;
	public bool cameraFollowY = true;
	/// <summary>
	/// Duration of theZoomCoroutine's ease. zoomActive replaces it on each call.
	/// </summary>
	private float cameraZoomTime = 0.03f;
	
	public GameObject randallAnimation;
	private GameObject randallCC;
	
	//Variables para la nueva cámara
	public bool targetCommActive = false;
	/// <summary>
	/// moviendoCam latches this to true when the target is at least 5 units below the camera and
	/// not rising. It is cleared on ground, on a ledge grab, or on upward parkour or vertical
	/// impulse. While it is set, Y tracks a point 4.5 units below the target.
	/// </summary>
	public bool upCamaraObligado;
	public randallCharacterController playerControl;
	private easeEquations easeEqVar;
	/// <summary>
	/// Last facing sign seen by moviendoCam, taken from the X scale of Randall. A change skips that
	/// call's movement. reposicionCamXCorutina uses the sign to pick which side the lead goes on.
	/// </summary>
	private float direccionRandy = 1f;
	public BlackScreenController blackScreen;
	
	//trigers para mover externamente a la camara en Y
	public Transform trigerActiveRigth;
	public Transform trigerActiveLeft;
	public Transform trigerActiveUP;
	public Transform trigerActiveDOWN;
	
	
	/// <summary>
	/// State of theZoomCoroutine's ease: elapsed time tZoom, duration tiempoZoom, start field of
	/// view posIniZoom and change posFinalZoom.
	/// </summary>
	private float tiempoZoom;
	private float newTimeZoom;
	private float tZoom;
	private float posIniZoom;
	private float posFinalZoom;
	/// <summary>
	/// newTargetZoomInCoroutine saves these so that newTargetZoomOutCoroutine can ease back. The
	/// zoom out therefore relies on a zoom in having run first.
	/// </summary>
	private float posFinalZoomTemp;
	private float zoomOriginalTemp;
	private Vector3 posOriginalTemp;
	/// <summary>
	/// Bounds saved at the start of a zoom in and restored at the end of the zoom out.
	/// </summary>
	private float MIN_X_AUX;
	private float MAX_X_AUX;
	private float MIN_Y_AUX;
	private float MAX_Y_AUX;
	/// <summary>
	/// Room edges in world units, made from the bounds plus the current half view. A value of 0
	/// marks an axis whose bound was the ±3000 default, and ReescalaLimitesEase leaves that bound
	/// unchanged. An edge that works out to exactly 0 is treated the same way.
	/// </summary>
	private float limiteHabit_Left;
	private float limiteHabit_Right;
	private float limiteHabit_Up;
	private float limiteHabit_Down;
	private float smootTimeTemp = 0.8f;
	private bool isGrounded = true;
	private bool reposcX = true;
	/// <summary>
	/// theZoomCoroutine compares the field of view with this value when tipoZoom is 0.
	/// </summary>
	public float cameraSize = 90f;
	/// <summary>
	/// theZoomCoroutine compares the field of view with these values. theZoomProgresivo uses them
	/// as offsets from 10.
	/// </summary>
	public float maxZoomOut = 5f;
	public float maxZoomIn = 3f;
	/// <summary>
	/// Clamp bounds for the camera's center. ±3000 is the "no bound" value:
	/// newTargetZoomInCoroutine tests for it, and newTargetActiveTransicionCoroutine sets it for
	/// the duration of its move.
	/// </summary>
	public float MIN_X = -3000f;
	public float MAX_X = 3000f;
	public float MIN_Y = -3000f;
	public float MAX_Y = 3000f;
	/// <summary>
	/// moveCamY, moveCamYN and camAuto clear this. In this class only volverSeguir, which Restart
	/// also calls, sets it again.
	/// </summary>
	public bool puedeSeguir = true;
	/// <summary>
	/// Lead distance ahead of the follow point that reposicionCamXCorutina aims for.
	/// </summary>
	public float olguraMax = 2.5f;
	private float olgura = 2.5f;
	public float olguraMulti = 1.0f;
	public float olguaraSuma = 0.25f;
	/// <summary>
	/// Duration of reposicionCamXCorutina's ease.
	/// </summary>
	public float tiempo = 1.8f;
	/// <summary>
	/// Smooth time passed to SmoothDamp in moviendoCam.
	/// </summary>
	public float damping = 0.025f;
	private float yFinal;
	private bool centrada;
	/// <summary>
	/// While this is set, moviendoCam returns before any X or clamp step. reposicionCamXCorutina
	/// clears it when it ends.
	/// </summary>
	private bool centrando;
	
	/// <summary>
	/// Looks up the object named "Main Camera" on every call. Returns null when that object is
	/// missing, and also when it has no component of this type.
	/// </summary>
	public static CameraSmoothFollow2D FindCamera()
	{
		CameraSmoothFollow2D camara = null;
		GameObject mainCamera = GameObject.Find("Main Camera");
		if(mainCamera) {
			camara = mainCamera.GetComponent<CameraSmoothFollow2D>();
		}
		return camara;
	}
	
	/// <summary>
	/// Moves to newPosition but keeps the camera's own Z, then turns follow back on. It writes
	/// thisTransform, which Start assigns.
	/// </summary>
	public void Restart(Vector3 newPosition)
	{
		Vector3 posActual = transform.position;
		Vector3 posNueva = newPosition;
		posNueva.z = posActual.z;
		thisTransform.position = posNueva;
		volverSeguir();
	}
	
	public void Start() 
	{
		//AddAllComponents
		easeEqVar = gameObject.AddComponent<easeEquations>();
		
		//Inicial Points
		thisTransform = transform;
		// If a spawn point matches RandallGame's current id, the camera starts there, keeping its
		// Z.
		RandallSpawnPoint spawnPoint = FindCurrentSpawnPoint();
		if(spawnPoint != null) {
			Vector3 p = spawnPoint.transform.position;
			p.z = transform.position.z;
			transform.position = p;
		}
	
		boxCollider = gameObject.GetComponent<BoxCollider>();
		
		pointYFollow = 3.909588f;
		// Needs an object tagged RandallCC, an object named Randall and a child of it named
		// followPoint. If any is missing, the chained calls on these lines throw.
		playerControl = GameObject.FindGameObjectWithTag("RandallCC").GetComponent<randallCharacterController>();
		
		bordesMuestraOculta = GameObject.Find("bordesMuestraOculta");
		randallAnimation = GameObject.Find("Randall");
		cameraTarget = randallAnimation.transform.FindChild("followPoint").gameObject;
		smootTimeTemp = smootTime;
		
		//Coloco bordes
		olgura = olguraMax;
		//encuadra la SIZE de la cámara
		NewZoomWithoutEase(Resolutions.currentCameraSize);

		cameraTarget = randallAnimation.transform.FindChild("followPoint").gameObject;
		
		
		if(roomInicial != null) {
			CameraEvents.Instance.SetRoomInit(roomInicial, true);
			RoomActual = roomInicial;
		}
		
	}
	
	/// <summary>
	/// Scans all RandallSpawnPoint objects for the first whose SpawnPointID equals RandallGame's
	/// current id, in the order FindObjectsOfType returns them. Without a RandallGame instance the
	/// id is -1. Returns null when nothing matches.
	/// </summary>
	public RandallSpawnPoint FindCurrentSpawnPoint()
	{
		int spID = RandallGame.Instance ? RandallGame.Instance.CurrentSpawnPoint : -1;
		RandallSpawnPoint[] spPoints = UnityEngine.Object.FindObjectsOfType(typeof(RandallSpawnPoint)) as RandallSpawnPoint[];

		foreach(var spPoint in spPoints)
		{
			if(spPoint.SpawnPointID == spID)
				return spPoint;
		}
		return null;
	}
	
	//ZOOMS!
	void theZoom(float tipoZoom, float _porcZoom) {
		// StartCoroutine by name passes only one argument, so both floats travel in an object
		// array and are unboxed in the coroutine.
		object[ ] parms = new object[ ] {tipoZoom, _porcZoom};
		StartCoroutine("theZoomCoroutine", parms);
	}	
	
	/// <summary>
	/// The sign of tipoZoom picks which value the field of view is compared with: 0 uses
	/// cameraSize, positive uses maxZoomOut, negative uses maxZoomIn. In every branch the ease
	/// target is nuevoZoom.
	/// </summary>
	IEnumerator theZoomCoroutine(object[ ] parms) //Utilizar en un Mov Puntual de camara
	{
		float tipoZoom = (float)parms [0];
		float _porcZoom = (float)parms [1];
		
		float nuevoSize = 0f;
		float velocidad = 0.5f;
		float nuevaYCameraTarget = pointYFollow;
		bool mueveZoom = false;
		
		if (tipoZoom == 0)
		{
			//mantiene el mismo zoom del originico
			if(GetComponent<Camera>().fieldOfView != cameraSize) {
				nuevoSize = nuevoZoom;
				mueveZoom = true;
			}
			else {
				if(cameraTarget.transform.position.y != 0.5f) {
					nuevaYCameraTarget = 0.5f;
				}
			}
		}
		else if (tipoZoom > 0)
		{
			//zoom OUT
			if(GetComponent<Camera>().fieldOfView != maxZoomOut) {
				nuevoSize = nuevoZoom;
				mueveZoom = true;
			}
			else {
				if(cameraTarget.transform.position.y != 0.5f) {
					nuevaYCameraTarget = 0.5f;
				}
			}
		}
		else if (tipoZoom < 0)
		{
			//zoom IN
			if(GetComponent<Camera>().fieldOfView != maxZoomIn) {
				nuevoSize = nuevoZoom;
				mueveZoom = true;			
				nuevaYCameraTarget = -1.75f;
			}
			else {
				if(cameraTarget.transform.position.y != -1.75f) {
					nuevaYCameraTarget = -1.75f;
				}
			}
		} 
		
		// Animates only when the field of view differed from the chosen value and no other zoom
		// loop is running.
		if(mueveZoom) {		
			float zoomTime = cameraZoomTime;
			tiempoZoom = zoomTime;
			// Example: going from 60 to 40 gives posIniZoom 60 and posFinalZoom -20, the change
			// handed to easeOutExpo.
			newTimeZoom = Time.fixedDeltaTime + tiempoZoom;
			tZoom = 0f;
			posIniZoom = GetComponent<Camera>().fieldOfView;
			posFinalZoom = nuevoSize - posIniZoom;
			//Utilización del easeEquations para suavizar la animación de zoom
			float fovActualPorcentaje = 0;
			if(!zoomeando) {
				zoomeando = true;
				while(tZoom <= tiempoZoom)
				{
					Resolutions.currentCameraSize = easeEqVar.easeOutExpo(tZoom, posIniZoom, posFinalZoom, tiempoZoom);
					// foreach over a transform visits direct children only, so the Camera on this
					// object, read above, is not set here.
					foreach(Transform _camara in transform) {
						if(_camara.GetComponent<Camera>()) {
							Camera laCamara = _camara.GetComponent<Camera>();
							//participo con el "field of view" al zoom.
							laCamara.fieldOfView = Resolutions.currentCameraSize;
						}
					}
					// Time advances by fixedDeltaTime once per frame. With fixedDeltaTime 0.02 and
					// cameraZoomTime 0.03, the loop runs at t = 0 and t = 0.02 and stops at 0.04.
					tZoom += Time.fixedDeltaTime;
					Vector3 newPositionLimI = limI.transform.localPosition;
				
					// Only the side edges follow the zoom here. limUp, limDown, the scales and the
					// triggers keep their old layout.
					newPositionLimI.x = -(Resolutions.currentCameraSize * 22f / 7);
					Vector3 newPositionLimD = limD.transform.localPosition;
					newPositionLimD.x = (Resolutions.currentCameraSize * 22f / 7);
					
					limI.transform.localPosition = newPositionLimI;
					limD.transform.localPosition = newPositionLimD;
					yield return new WaitForSeconds(0f);		
				}
				zoomeando = false;
			}
		}		
	}
	
	/// <summary>
	/// Stores the duration and target and starts the zoom. _porcZoom is passed through to theZoom.
	/// </summary>
	public void zoomActive (float tipoZoom, float _porcZoom, float _tiempoZoom, int _nuevoZoom) {
		cameraZoomTime = _tiempoZoom;
		_tipoZoom = tipoZoom;
		nuevoZoom = _nuevoZoom;
		theZoom(_tipoZoom, _porcZoom);		
	}
	
	/// <summary>
	/// "limiteDer" shows limI and hides limD, and "limiteIzq" does the reverse. Either one sets
	/// limiteX. Any other string changes nothing.
	/// </summary>
	public void limitante(string cual){
		if(cual == "limiteDer") {
			limI.SetActive(true);
			limD.SetActive(false);
			limiteX = true;

		}
		else if(cual == "limiteIzq")
		{
			limI.SetActive(false);
			limD.SetActive(true);
			limiteX = true;

		}

	}
	
	/// <summary>
	/// Clears limiteX whatever cual holds. limI and limD stay as limitante left them.
	/// </summary>
	public void limitanteExit(string cual){
		limiteX = false;
	}
	
	/*
	 * Llamada a un NewTarget en un tiempo determinado.
	 * 1 - El nuevo Target.
	 * 2 - El tiempo que estara en el nuevo Target.
	 * 3 - Booleano que determina si la camara se zoomea. Tiene que ser con Zoom fuera.
	 * 4 - Cuanto se zoomea la camara.
	 * 5 - Tiempo que se tarda en llegar a ese target.
	 * 6 - Boolean que muestra vinietas en pantalla.
	 */
	
	public void newTargetActiveTransicion(GameObject nuevoTarget, float tiempoEnNewFollow, bool ZoomNuevoFollowCam, float ZoomNuevoFollowValue, float newTargetTimeTransition, bool muestraVinietas) {
		// Starts newTargetActiveTransicionCoroutine by name. llamando_transicion starts the same
		// coroutine.
		object[ ] parms = new object[ ] {nuevoTarget, tiempoEnNewFollow, ZoomNuevoFollowCam, ZoomNuevoFollowValue, newTargetTimeTransition, muestraVinietas};
		StartCoroutine("newTargetActiveTransicionCoroutine", parms);
	}
	
	/// <summary>
	/// Eases the camera to nuevoTarget over newTargetTimeTransition and holds for tiempoEnNewFollow
	/// seconds. It then eases back to where it started, and can ease Resolutions.currentCameraSize
	/// to ZoomNuevoFollowValue and back. Bounds are widened during the move and restored after, and
	/// targetCommActive keeps moviendoCam from following meanwhile.
	/// </summary>
	IEnumerator newTargetActiveTransicionCoroutine(object[ ] parms) //Utilizar en un Mov Puntual de camara
	{
		//Load the variables from the parameters
		GameObject nuevoTarget = (GameObject)parms[0];
		float tiempoEnNewFollow = (float)parms[1];
		bool ZoomNuevoFollowCam = (bool)parms[2];
		float ZoomNuevoFollowValue = (float)parms[3];
		float newTargetTimeTransition = (float)parms[4];
		bool muestraVinietas = (bool)parms[5];
		if(muestraVinietas)
		{
			GUISCollection.Instance.ShowDisplay();
		}
		
		yield return new WaitForSeconds(.15f);
		float MIN_X_temp = MIN_X;
		float MAX_X_temp = MAX_X;
		float MIN_Y_temp = MIN_Y;
		float MAX_Y_temp = MAX_Y;
			
		// Widens the bounds so clamping does not stop the camera short of a target outside the
		// room.
		MIN_X = -3000f;
		MAX_X = 3000f;
		MIN_Y = -3000f;
		MAX_Y = 3000f;
		targetCommActive = true;
		float miTiempoMove = Time.time + 3.5f;
		float zoomTimeM = 0.05f;
		Vector3 newPosThisTrnsform = transform.position;
		newPosThisTrnsform = transform.position;
		
		//Temas del zoom
		float zoomOriginal, zoomCurrent, posFinalZoom;
		zoomOriginal = GetComponent<Camera>().fieldOfView;
		zoomCurrent = zoomOriginal;
		Vector3 posOriginal;
		posFinalZoom = ZoomNuevoFollowValue;
		posOriginal = transform.position;
		// Lays out the edges and triggers for the target zoom at once, before the ease starts.
		encuadrandoLimitesSinEase(posFinalZoom);
		
		if(RoomActual != null){CameraEvents.Instance.SetRoomInit(RoomActual, false);}
		
		//NUEVAS VARIABLES PARA LOS EASE!!
		float valorInicial, valorFinal, valorCurrent, valorOriginal;
		valorInicial = 0f;
		valorFinal = 1f;
		valorCurrent = valorInicial;
		valorOriginal = GetComponent<Camera>().fieldOfView;
		//TIEMPO del EASE!!
		float tiempoInicial, tiempoFinal, tiempoCurrent;
		tiempoInicial = 0f;
		tiempoFinal = newTargetTimeTransition;
		tiempoCurrent = tiempoInicial;
		float easeValor = 0f;
		// easeOutQuart takes valorCurrent from 0 toward 1, and position and size are linear blends
		// by it. Example: start x 0, target x 20 and valorCurrent 0.5 give x 10. The target's
		// position is read on every step, so a moving target is tracked.
		while(tiempoCurrent < tiempoFinal) {		
		
			//Llamada al easeX
			easeValor = easeEqVar.easeOutQuart(tiempoCurrent, valorInicial, valorFinal - valorInicial, tiempoFinal);
			valorCurrent = easeValor;
			tiempoCurrent += Time.fixedDeltaTime;
		
			//llamada al zoomEase
			if(ZoomNuevoFollowCam) {
				// Writes only Resolutions.currentCameraSize. No camera's field of view is set
				// inside this loop.
				Resolutions.currentCameraSize = zoomOriginal - (zoomOriginal - posFinalZoom) * valorCurrent;
			}
			
			//transición de X
			newPosThisTrnsform.x = posOriginal.x - (posOriginal.x - nuevoTarget.transform.position.x) * valorCurrent;
			newPosThisTrnsform.y = posOriginal.y - (posOriginal.y - nuevoTarget.transform.position.y) * valorCurrent;
			
			newPosThisTrnsform.x = Mathf.Clamp(newPosThisTrnsform.x, MIN_X, MAX_X);
			newPosThisTrnsform.y = Mathf.Clamp(newPosThisTrnsform.y, MIN_Y, MAX_Y);
			
			transform.position = newPosThisTrnsform;
			
			//Llamada al Bloom!
			CameraEvents.Instance.bloom_intensitystart = 0f;
			CameraEvents.Instance.bloom_intensityend = 6f;
			
			
			
			//fin del while
			yield return new WaitForFixedUpdate();				
		}
	
		yield return new WaitForSeconds(tiempoEnNewFollow);
		//Ida y vuelta en easing!!!
		Debug.Log("de regreso");
		valorCurrent = valorInicial;
		tiempoCurrent = tiempoInicial;
		// Return leg on the same curve, from the target back to posOriginal.
		while(tiempoCurrent < tiempoFinal) {		
		
			//Llamada al easeX
			easeValor = easeEqVar.easeOutQuart(tiempoCurrent, valorInicial, valorFinal - valorInicial, tiempoFinal);
			valorCurrent = easeValor;
			tiempoCurrent += Time.fixedDeltaTime;
		
			//llamada al zoomEase
			if(ZoomNuevoFollowCam) {
				// Blends from posFinalZoom toward zoomOriginal. With 40 and 60 and valorCurrent
				// 0.5 it gives 50.
				Resolutions.currentCameraSize = posFinalZoom + (zoomOriginal - posFinalZoom) * valorCurrent;
				
			}
			
			//transición de X
			newPosThisTrnsform.x = nuevoTarget.transform.position.x - (nuevoTarget.transform.position.x - posOriginal.x) * valorCurrent;
			newPosThisTrnsform.y = nuevoTarget.transform.position.y - (nuevoTarget.transform.position.y - posOriginal.y) * valorCurrent;
			
			newPosThisTrnsform.x = Mathf.Clamp(newPosThisTrnsform.x, MIN_X, MAX_X);
			newPosThisTrnsform.y = Mathf.Clamp(newPosThisTrnsform.y, MIN_Y, MAX_Y);
			
			transform.position = newPosThisTrnsform;
			//Llamada al Bloom!
			CameraEvents.Instance.bloom_intensitystart = 6f;
			CameraEvents.Instance.bloom_intensityend = 0f;
			
			//fin del while
			yield return new WaitForFixedUpdate();				
		}
		// Restores the bounds saved before widening and lays the edges out again for the starting
		// zoom.
		MIN_X = MIN_X_temp;
		MAX_X = MAX_X_temp;
		MIN_Y = MIN_Y_temp;
		MAX_Y = MAX_Y_temp;
		encuadrandoLimitesSinEase(zoomOriginal);
	
		if(muestraVinietas)
		{
			GUISCollection.Instance.HideDisplay();
		}
		
		// Turns on player control and device input on the controller found in Start.
		playerControl.PLAYERCONTROLLED = true;
		playerControl.IObj.GetInputFromDevice = true;
		
		// Waits one frame before clearing targetCommActive, so moviendoCam stays off until the
		// next frame.
		yield return new WaitForSeconds(0f);
		targetCommActive = false;
	}
	
	
	/*
	 * NEW situaciónde CameraTarget con transicion mediante zoom In. Realiza un zoom del ambiente.
	 */
	
	 public void newTargetZoomIn(GameObject nuevoTarget, float tiempoEnNewFollow, bool ZoomNuevoFollowCam, float ZoomNuevoFollowValue, float newTargetTimeTransition, bool muestraVinietas) {
		// Packs the six arguments for newTargetZoomInCoroutine. That coroutine only goes to the
		// target, and newTargetZoomOut brings the camera back.
		object[ ] parms = new object[ ] {nuevoTarget, tiempoEnNewFollow, ZoomNuevoFollowCam, ZoomNuevoFollowValue, newTargetTimeTransition, muestraVinietas};
		StartCoroutine("newTargetZoomInCoroutine", parms);
	}
	
	/// <summary>
	/// Moves and zooms toward nuevoTarget like the transition coroutine, but stays there. It saves
	/// the bounds in the _AUX fields and the start values in the Temp fields for
	/// newTargetZoomOutCoroutine. targetCommActive is left set, so follow stays off until the zoom
	/// out finishes. Instead of widening the bounds, it recomputes them on each step from the
	/// changing view.
	/// </summary>
	IEnumerator newTargetZoomInCoroutine(object[ ] parms){
		//Load the variables from the parameters
		GameObject nuevoTarget = (GameObject)parms[0];
		float tiempoEnNewFollow = (float)parms[1];
		bool ZoomNuevoFollowCam = (bool)parms[2];
		float ZoomNuevoFollowValue = (float)parms[3];
		float newTargetTimeTransition = (float)parms[4];
		bool muestraVinietas = (bool)parms[5];
		if(muestraVinietas)
		{
			GUISCollection.Instance.ShowDisplay();
			yield return new WaitForSeconds(.25f);
		}
		
		MIN_X_AUX = MIN_X;
		MAX_X_AUX = MAX_X;
		MIN_Y_AUX = MIN_Y;
		MAX_Y_AUX = MAX_Y;
		
		
		// Turns each bound from a limit on the camera's center into a room edge by adding the half
		// view. Example: MAX_Y 20 with limUp at 17.86 (size 10) gives an edge of 37.86. A bound at
		// ±3000 stores 0.
		if(MAX_Y != 3000) {
			limiteHabit_Up = MAX_Y + limUp.transform.localPosition.y;
		}
		else {
			limiteHabit_Up = 0f;
		}
		if(MIN_Y != -3000) {
			// Both vertical edges use limUp's offset, because limDown sits at its mirror.
			limiteHabit_Down = MIN_Y - limUp.transform.localPosition.y;
		}
		else {
			limiteHabit_Down = 0f;
		}
		if(MIN_X != -3000) {
			// Both horizontal edges use limD's offset, for the same reason.
			limiteHabit_Left = MIN_X - limD.transform.localPosition.x;
		}
		else {
			limiteHabit_Left = 0f;
		}
		if(MAX_X != 3000) {
			limiteHabit_Right = MAX_X + limD.transform.localPosition.x;
		}
		else {
			limiteHabit_Right = 0f;
		}
		
		
		targetCommActive = true;
		float miTiempoMove = Time.time + 3.5f;
		float zoomTimeM = 0.05f;
		Vector3 newPosThisTrnsform = transform.position;
		newPosThisTrnsform = transform.position;
		
		//Temas del zoom
		float zoomOriginal, zoomCurrent, posFinalZoom;
		zoomOriginal = GetComponent<Camera>().fieldOfView;
		zoomCurrent = zoomOriginal;
		Vector3 posOriginal;
		posFinalZoom = ZoomNuevoFollowValue;
		posOriginal = transform.position;
		
		posFinalZoomTemp = posFinalZoom;
		zoomOriginalTemp = zoomOriginal;
		posOriginalTemp = posOriginal;
		
		
		//NUEVAS VARIABLES PARA LOS EASE!!
		float valorInicial, valorFinal, valorCurrent, valorOriginal;
		valorInicial = 0f;
		valorFinal = 1f;
		valorCurrent = valorInicial;
		valorOriginal = GetComponent<Camera>().fieldOfView;
		//TIEMPO del EASE!!
		float tiempoInicial, tiempoFinal, tiempoCurrent;
		tiempoInicial = 0f;
		tiempoFinal = newTargetTimeTransition;
		tiempoCurrent = tiempoInicial;
		float easeValor = 0f;
		while(tiempoCurrent < tiempoFinal) {		
		
			//Llamada al easeX
			easeValor = easeEqVar.easeOutQuart(tiempoCurrent, valorInicial, valorFinal - valorInicial, tiempoFinal);
			valorCurrent = easeValor;
			tiempoCurrent += Time.fixedDeltaTime;
		
			//llamada al zoomEase
			if(ZoomNuevoFollowCam) {
				Resolutions.currentCameraSize = zoomOriginal - (zoomOriginal - posFinalZoom) * valorCurrent;
				// Lays the edges out for the current size and moves the bounds so that the room
				// edges stay where they are.
				ReescalaLimitesEase(Resolutions.currentCameraSize);
			}
			
			//transición de X
			newPosThisTrnsform.x = posOriginal.x - (posOriginal.x - nuevoTarget.transform.position.x) * valorCurrent;
			newPosThisTrnsform.y = posOriginal.y - (posOriginal.y - nuevoTarget.transform.position.y) * valorCurrent;
			
			// Clamps with bounds that ReescalaLimitesEase has just changed.
			newPosThisTrnsform.x = Mathf.Clamp(newPosThisTrnsform.x, MIN_X, MAX_X);
			newPosThisTrnsform.y = Mathf.Clamp(newPosThisTrnsform.y, MIN_Y, MAX_Y);
			
			transform.position = newPosThisTrnsform;
			//fin del while
			yield return new WaitForFixedUpdate();				
		}
		yield return new WaitForSeconds(0);
	}
	
	/*NUEVO ZOOM */
	private void ReescalaLimitesEase(float fov) {
		float fot = fov;
		Vector3 posLimX = limI.transform.localPosition;
		posLimX.x = -(fot * 22f / 7f);
		Vector3 posLimY =limD.transform.localPosition;
		posLimY.x = (fot * 22f / 7f);
		
		Vector3 posLimEncXY = limDown.transform.localPosition;
		posLimEncXY.y = -(fot * 12.5f / 7f);
		Vector3 posLimAbcXY = limUp.transform.localPosition;
		posLimAbcXY.y = (fot * 12.5f / 7f);
		
		limI.transform.localPosition = posLimX;
		limD.transform.localPosition = posLimY;
		limDown.transform.localPosition = posLimEncXY;
		limUp.transform.localPosition = posLimAbcXY;
		
		Vector3 escaldlimI = limI.transform.localScale;
		// Side edges are scaled to the full view height (2 × limUp.y) and top and bottom to the
		// full width (2 × limD.x), so the four pieces frame the view.
		escaldlimI.x = limUp.transform.localPosition.y * 2f;
		
		Vector3 escaldlimD = limD.transform.localScale;
		escaldlimD.x = limUp.transform.localPosition.y * 2f;
		
		Vector3 escaldlimDOWN = limDown.transform.localScale;
		escaldlimDOWN.x = limD.transform.localPosition.x * 2f;
		
		Vector3 escaldlimUP = limUp.transform.localScale;
		escaldlimUP.x = limD.transform.localPosition.x * 2f;
		
		limI.transform.localScale = escaldlimI;
		limD.transform.localScale = escaldlimD;
		limDown.transform.localScale = escaldlimDOWN;
		limUp.transform.localScale = escaldlimUP;
		
		// An edge stored as 0 leaves its bound as it is.
		if(limiteHabit_Left != 0){
			MIN_X = limiteHabit_Left + limD.transform.localPosition.x;
		}
		if(limiteHabit_Right != 0){
			MAX_X = limiteHabit_Right - limD.transform.localPosition.x;
		}
		if(limiteHabit_Up != 0){
			MAX_Y = limiteHabit_Up - limUp.transform.localPosition.y;
		}
		if(limiteHabit_Down != 0){
			MIN_Y = limiteHabit_Down + limUp.transform.localPosition.y;
		}
	}	
	/*
	 * NEW situaciónde CameraTarget con transicion mediante zoom Out. 
	 */
	
	 public void newTargetZoomOut(GameObject nuevoTarget, float tiempoEnNewFollow, bool ZoomNuevoFollowCam, float ZoomNuevoFollowValue, float newTargetTimeTransition, bool muestraVinietas) {
		// Packs the arguments for newTargetZoomOutCoroutine.
		object[ ] parms = new object[ ] {nuevoTarget, tiempoEnNewFollow, ZoomNuevoFollowCam, ZoomNuevoFollowValue, newTargetTimeTransition, muestraVinietas};
		StartCoroutine("newTargetZoomOutCoroutine", parms);
	}
	
	/// <summary>
	/// Reverses a preceding zoom in. Using the values saved in the Temp fields, it eases from the
	/// target back toward the follow point and from the zoomed size back to the original. It then
	/// restores the _AUX bounds, lays out the edges for the original size and gives control back.
	/// ZoomNuevoFollowCam decides whether the size is eased.
	/// </summary>
	IEnumerator newTargetZoomOutCoroutine(object[ ] parms){
		//Load the variables from the parameters
		GameObject nuevoTarget = (GameObject)parms[0];
		float tiempoEnNewFollow = (float)parms[1];
		bool ZoomNuevoFollowCam = (bool)parms[2];
		float ZoomNuevoFollowValue = (float)parms[3];
		float newTargetTimeTransition = (float)parms[4];
		bool muestraVinietas = (bool)parms[5];
		
		//Aqui la cámara vuelve a su antiguo Target
		nuevoTarget.transform.position = transform.position;
		
		Vector3 newPosThisTrnsform = transform.position;
		
		//Temas del zoom
		float zoomOriginal, zoomCurrent, posFinalZoom;
		zoomOriginal = zoomOriginalTemp;
		zoomCurrent = zoomOriginal;
		Vector3 posOriginal;
		posFinalZoom = posFinalZoomTemp;
		posOriginal = posOriginalTemp;
		
		
		//NUEVAS VARIABLES PARA LOS EASE!!
		float valorInicial, valorFinal, valorCurrent;
		valorInicial = 0f;
		valorFinal = 1f;
		valorCurrent = valorInicial;
		//TIEMPO del EASE!!
		float tiempoInicial, tiempoFinal, tiempoCurrent;
		tiempoInicial = 0f;
		tiempoFinal = newTargetTimeTransition;
		tiempoCurrent = tiempoInicial;
		float easeValor = 0f;
		// The return aims at cameraTarget's position as it is when this coroutine starts, which
		// replaces posOriginalTemp. This point is not refreshed during the ease.
		posOriginal = cameraTarget.transform.position;
		valorCurrent = 0f; //Reseteo valor a 0!
		tiempoCurrent = 0f; //Reseteo el tiempo a 0!
		while(tiempoCurrent < tiempoFinal) {		
		
			//Llamada al easeX
			easeValor = easeEqVar.easeOutQuart(tiempoCurrent, valorInicial, valorFinal - valorInicial, tiempoFinal);
			valorCurrent = easeValor;
			tiempoCurrent += Time.fixedDeltaTime;
		
			//llamada al zoomEase
			if(ZoomNuevoFollowCam) {
				Resolutions.currentCameraSize = posFinalZoom + (zoomOriginal - posFinalZoom) * valorCurrent;
				ReescalaLimitesEase(Resolutions.currentCameraSize);
			}
			
			//transición de X
			newPosThisTrnsform.x = nuevoTarget.transform.position.x - (nuevoTarget.transform.position.x - posOriginal.x) * valorCurrent;
			newPosThisTrnsform.y = nuevoTarget.transform.position.y - (nuevoTarget.transform.position.y - posOriginal.y) * valorCurrent;
			
			newPosThisTrnsform.x = Mathf.Clamp(newPosThisTrnsform.x, MIN_X, MAX_X);
			newPosThisTrnsform.y = Mathf.Clamp(newPosThisTrnsform.y, MIN_Y, MAX_Y);
			
			transform.position = newPosThisTrnsform;
			//fin del while
			yield return new WaitForFixedUpdate();				
		}
		//Restauracion de valores antiguos
		MIN_X = MIN_X_AUX;
		MAX_X = MAX_X_AUX;
		MIN_Y = MIN_Y_AUX;
		MAX_Y = MAX_Y_AUX;
		encuadrandoLimitesSinEase(zoomOriginal);
	
		if(muestraVinietas)
		{
			GUISCollection.Instance.HideDisplay();
		}
		
		playerControl.PLAYERCONTROLLED = true;
		playerControl.IObj.GetInputFromDevice = true;
		
		yield return new WaitForSeconds(0f);
		targetCommActive = false;
	}

	
	/*
	 * Llamada a un NewTarget en un tiempo determinado.
	 * 1 - El nuevo Target.
	 * 2 - Las sobra de la tapaNegra antes del paso por el nuevo Target.
	 * 3 - Las sobra de la tapaNegra cuando vuelve al target antiguo.
	 * 4 - El tiempo que estara en el nuevo Target.
	 */
	
	public void newTargetActive(GameObject nuevoTarget, float inTapaNegra, float outTapaNegra, float tiempoEnNewFollow) {
		// Packs the arguments for newTargetActiveCoroutine. llamando also calls this.
		object[ ] parms = new object[ ] {nuevoTarget, inTapaNegra, outTapaNegra, tiempoEnNewFollow};
		StartCoroutine("newTargetActiveCoroutine", parms);
	}
	
	/// <summary>
	/// Cut-style visit with no easing. It fades tapaNegra in over inTapaNegra, jumps to nuevoTarget
	/// and fades out over outTapaNegra. After tiempoEnNewFollow it fades in again, jumps to
	/// cameraTarget's X and Y, fades out and returns control. Each fade is its own coroutine and is
	/// not awaited, so the fixed waits set the pacing.
	/// </summary>
	IEnumerator newTargetActiveCoroutine(object[ ] parms) //Utilizar en un Mov Puntual de camara
	{
		//Load the variables from the parameters
		GameObject nuevoTarget = (GameObject)parms[0];
		float inTapaNegra = (float)parms[1];
		float outTapaNegra = (float)parms[2];
		float tiempoEnNewFollow = (float)parms[3];
		targetCommActive = true;
		//disminuye lo que se ve de la cámara.
		abreCierraTapaNegra(1f, inTapaNegra);
		
		yield return new WaitForSeconds(0.45f);
		float miTiempoMove = Time.time + 1.5f;
		float zoomTimeM = 0.2f;
		Vector3 newPosc = nuevoTarget.transform.position;
		//Vamos a mover la camara al Target nuevo.
		newPosc.z = transform.position.z;
		// Keeps the camera's Z so that only X and Y jump.
		transform.position = newPosc;
		while(transform.position != newPosc) {
			newPosc.z = transform.position.z;
		}
		abreCierraTapaNegra(0f, outTapaNegra);
		
		yield return new WaitForSeconds(tiempoEnNewFollow);		
		
		// The second cover reuses inTapaNegra and the final uncover reuses outTapaNegra.
		abreCierraTapaNegra(1f, inTapaNegra);
		yield return new WaitForSeconds(0.25f);
		
		miTiempoMove = Time.time + 1.5f;
		Vector3 newPosThis = transform.position;

		newPosThis.x = cameraTarget.transform.position.x;
		newPosThis.y = cameraTarget.transform.position.y;
		transform.position = newPosThis;
		yield return new WaitForSeconds(.45f);		
		//Vamos a mover la camara al Target viejo en el tiempo que determinamos.
		
		abreCierraTapaNegra(0f, outTapaNegra);
		playerControl.PLAYERCONTROLLED = true;
		playerControl.IObj.GetInputFromDevice = true;
		targetCommActive = false;
	}
	
	/// <summary>
	/// Shared with reposicionCamXCorutina, which writes it on every step.
	/// </summary>
	private float ease;
	
	/// <summary>
	/// Sets the orthographic size of this object's camera to 10 plus or minus a share of maxZoomOut
	/// or maxZoomIn. Example: positive tipoZoom, porcentaje 40 and maxZoomOut 5 give 12 when
	/// incremento is true and 13 when it is false. tipoZoom 0 gives 10. Field of view and the edge
	/// objects are left as they are.
	/// </summary>
	void theZoomProgresivo(float tipoZoom, float porcentaje, bool incremento) {
		//aqui el aumento y disminucion del zoom
		float nuevoSZ;
		float velocidad = 0.5f;
		float nuevaPointTarget = pointYFollow;
		float porcZ = 0f;
		if (tipoZoom == 0) {
			porcZ = 10f;
		}
		else if (tipoZoom > 0) {
			if(incremento) {				
				porcZ = 10f + maxZoomOut * (porcentaje / 100f);
			}
			else {					
				porcZ = 10f + maxZoomOut * ((100f - porcentaje) / 100f);
			}
		}
		else if (tipoZoom < 0) {			
			if(incremento) {				
				porcZ = 10f - maxZoomIn * (porcentaje / 100f);
			}
			else {					
				porcZ = 10f - maxZoomIn * ((100f - porcentaje) / 100f);
			}		
		}
		nuevoSZ = porcZ;
		GetComponent<Camera>().orthographicSize = nuevoSZ;
		float porcZzoom = nuevoSZ / 10f;
	}
	
	//When Randall is moving
	public void moviendoCam(bool isGrounded, bool canParkour, bool vertImpulse, bool ledgeGrabbed) {		
		if(cameraTarget == null) {
			return;
		}
		
		// The sign of Randall's X scale gives the facing.
		float sense = randallAnimation.transform.localScale.x;
				
		Vector3 newBordesMuestreo = bordesMuestraOculta.transform.localScale;
		newBordesMuestreo.x = sense;
		bordesMuestraOculta.transform.localScale = newBordesMuestreo;
		
		float centroRandyX = cameraTarget.transform.position.x;
		float cameraNewPosY = thisTransform.position.y;
		
		//AXIS Y
		//Lo que hago es que dependiendo de las caídas permitidas, en este caso el doble, la camara siga el nuevo target.
		if(!targetCommActive && puedeSeguir) {
			if(cameraFollowY) {
				// The latch fires only when the target is at least 5 units below the camera and
				// not rising.
				if(cameraTarget.transform.position.y <= (thisTransform.position.y - 5f)) {
					if(playerControl.velocity.y <= 0) {
						upCamaraObligado = true;
					}
				}
				
				// && binds tighter than ||, so this reads: grounded, or parkour while rising, or
				// vertical impulse while rising, or ledge grabbed.
				if(isGrounded || canParkour && playerControl.velocity.y > 0f || vertImpulse && playerControl.velocity.y > 0f || ledgeGrabbed) {
					upCamaraObligado = false;
				}							
				//Cuando Randy cae este es de máxima velocidad para que la cámara no pierda de vista
				if(playerControl.velocity.y < -(playerControl.DwSpeedOriginal)) {
					float fastYsmoth = smootTimeYFast;
					fastYsmoth = 1f;
					cameraNewPosY = cameraNewPosY + ((cameraTarget.transform.position.y - thisTransform.position.y - 4.5f) * fastYsmoth);	
					yFinal = cameraTarget.transform.position.y;
				}						
				else if (upCamaraObligado) {//cuando se coge la cámara mira arriba en la normalidad
					// With the latch set, each call closes smootTimeY of the gap to 4.5 below the
					// target. When the camera is exactly level with the target, it aims at the
					// target's Y instead.
					if(thisTransform.position.y == cameraTarget.transform.position.y) {
						cameraNewPosY = cameraTarget.transform.position.y;
					}
					else {
						cameraNewPosY = cameraNewPosY + ((cameraTarget.transform.position.y - thisTransform.position.y - 4.5f) * smootTimeY);
					}
					yFinal = cameraTarget.transform.position.y;
				}
				else if(isGrounded || canParkour && playerControl.velocity.y > 0f || vertImpulse || ledgeGrabbed) {//en el resto de normalidad se mueve poco a poco
					if(!bloqueaY) {
						cameraNewPosY = cameraNewPosY + ((cameraTarget.transform.position.y - thisTransform.position.y) * smootTimeY);
						yFinal = cameraTarget.transform.position.y;
					}					
				}
			}
		}
		//AXIS X				
		if(centrando){
			return;
		}
		else {
			float newCameraX = thisTransform.position.x;
			// On a facing change this records the new sign and returns, so no position is written
			// on that call.
			if(!targetCommActive && sense != direccionRandy) {//mueve la camara de la forma la cetner antes de volver a empezar a moverse.
				#region ambio de sentido
					direccionRandy = sense;
					if(!centrando)/*no amplia el coroutine*/ {
						centrando = true;
						if(cameraFollowX && !limiteX) {
							newCameraX = newCameraX + ((centroRandyX - thisTransform.position.x) * smootTimeTemp);
						}
						centrando = false;
					}
				#endregion
				return;
			}
			else {
				if(!targetCommActive && puedeSeguir) {
					if(!cameraEncounter) {
						if(cameraFollowX) {
							if(!limiteX){
								// Closes smootTimeTemp of the X gap per call. With 0.1 and a gap
								// of 10, the aim moves 1 unit.
								newCameraX = newCameraX + ((centroRandyX - thisTransform.position.x) * smootTimeTemp);
							}								
						}
					}
				}
			}
			// Clamps before the room check, so a small room's center takes precedence over the
			// clamp.
			newCameraX = Mathf.Clamp(newCameraX, MIN_X, MAX_X);
			cameraNewPosY = Mathf.Clamp(cameraNewPosY, MIN_Y, MAX_Y);
			if(RoomActual != null) {
				// The room is smaller than the view: twice the size vertically, or size*32/9
				// horizontally. Example: size 10 centers Y in a room under 20 high and X in one
				// under 35.56 wide.
				if(RoomActual.H_Room < Resolutions.currentCameraSize * 2)
				{
					cameraNewPosY = (MAX_Y + MIN_Y)/2f; 
				}
				if(RoomActual.W_Room < (Resolutions.currentCameraSize * 32f / 9f)) {
					newCameraX = (MAX_X + MIN_X) / 2f;
				}
			}
			Vector3 newPosThisTrnsform = new Vector3(newCameraX , cameraNewPosY, thisTransform.position.z);
			
			Vector3 velocidadCamera = new Vector3();
			
			// velocidadCamera starts at zero on each call, so SmoothDamp carries no velocity
			// between calls. Each call covers part of the gap, set by damping and the frame time.
			thisTransform.position = Vector3.SmoothDamp(thisTransform.position, newPosThisTrnsform, ref velocidadCamera, damping);
		}
	}
	
	/// <summary>
	/// Stores the room and at once applies the same clamp and small-room centering as moviendoCam,
	/// without smoothing. It reads the current MIN and MAX values, so it uses whatever bounds are
	/// set when it is called.
	/// </summary>
	public void SetNewRoom(Room newRoom)
	{
		RoomActual = newRoom;
		float centroRandyX = thisTransform.position.x;
		float cameraNewPosY = thisTransform.position.y;
		float newCameraX = Mathf.Clamp(centroRandyX, MIN_X, MAX_X);
		float cameraNewPosYz = Mathf.Clamp(cameraNewPosY, MIN_Y, MAX_Y);
		if(RoomActual != null) {
		if(RoomActual.H_Room < (Resolutions.currentCameraSize * 2))
		{
			cameraNewPosYz = (MAX_Y + MIN_Y) / 2;
		}
		if(RoomActual.W_Room < (Resolutions.currentCameraSize * 32 / 9)) {
			newCameraX = (MAX_X + MIN_X) / 2;
		}
		}
		transform.position = new Vector3(newCameraX, cameraNewPosYz, transform.position.z);
		
	}
    /// <summary>
    /// Starts reposicionCamXCorutina by name. Each call starts another instance, and all of them
    /// write the camera's X.
    /// </summary>
    public void reposicionCamX() {//Con este coroutine No hay manera de que se busque la camara en el trancision de los ambientes
        //Proviene del moviendo cam
		StartCoroutine("reposicionCamXCorutina");
    }
	/// <summary>
	/// Moves X to the follow point plus olguraMax in the facing direction. Example: follow point at
	/// 100 while facing left gives 97.5 with olguraMax 2.5. It stops on exact arrival, when its time
	/// runs out, when a scripted move starts, or when the player turns, and it always clears centrando.
	/// </summary>
	private IEnumerator reposicionCamXCorutina() {
        				
		// The lead's sign follows direccionRandy as moviendoCam last recorded it, not the facing
		// read at this moment.
		float direccionRandy_ = direccionRandy;
		float centroRandyX, xInit, xFin, xCurrent;
		centroRandyX = cameraTarget.transform.position.x;
		xInit = transform.position.x;
		
		if(direccionRandy > 0) {
			olgura = olguraMax;
		}
		else {
			olgura = -olguraMax;
		}

		xFin = centroRandyX + olgura;
		xCurrent = xInit;
		float tiempoX = tiempo;
		
		float tStart = 0f;
		float tFinal = tiempoX;
		Vector3 poscFinal = new Vector3(0f, 0f, 0f);
		poscFinal.x = xFin;
		Vector3 poscCurrent = new Vector3(0f, 0f, 0f);
		poscCurrent.x = xInit;
			
			while(tStart <= tFinal && Vector3.Distance(poscFinal, poscCurrent) > 0f && !targetCommActive) {
				// easeInSine runs for the first 0.1 s and easeOutSine after that. xInit is reset
				// to the current X on each step, so each step starts from where the last one put
				// the camera.
				if(tStart <= 0.1f) {
					ease = easeEqVar.easeInSine(tStart, xInit, xFin - xInit, tFinal);
				}
				else {
					ease = easeEqVar.easeOutSine(tStart, xInit, xFin - xInit, tFinal);
				}
				Vector3 newPositionThisTransform = thisTransform.position;
				newPositionThisTransform.x = ease;
				thisTransform.position = newPositionThisTransform;
				tStart += Time.fixedDeltaTime; //tiempo
				centroRandyX = cameraTarget.transform.position.x;
				// The end point is refreshed from the moving follow point on every step.
				xFin = centroRandyX + olgura;
				
				poscFinal.x = xFin;
				poscCurrent.x = thisTransform.position.x;
				xInit = poscCurrent.x;
				// Compares the raw X scale with the stored sign, so any scale other than exactly
				// direccionRandy ends the move.
				if(randallAnimation.transform.localScale.x != direccionRandy) {//si randy cambio de sentido cancelamos el mov.
					break;
				}
				yield return new WaitForFixedUpdate();	
			}
		centrando = false;
	}
	
	/// <summary>
	/// Clears puedeSeguir and starts moveCamYNCoroutine. Follow stays off until volverSeguir.
	/// </summary>
	public void moveCamYN(Transform posicion, float longitud) {//Obligar el avance de cámara en Y
		object[ ] parms = new object[ ] {posicion, longitud};
		StartCoroutine("moveCamYNCoroutine", parms);
	}
	
	/// <summary>
	/// If Y differs from posicion's, Y is eased toward it for 2 seconds of deltaTime. Then Y snaps
	/// to posicion's Y and X to posicion's X plus half of longitud, and the Z already set is kept.
	/// </summary>
	IEnumerator moveCamYNCoroutine(object[ ] parms) {
		//Load the variables from the parameters
		Transform posicion = (Transform)parms[0];
		float longitud = (float)parms[1];
		Vector3 newPosTrnsform = transform.position;
		puedeSeguir = false;
		if(transform.position.y != posicion.position.y) {
			float tiempo = 2f;
			float t = 0f;
			while(t <= tiempo) {
				newPosTrnsform = transform.position;
				//llamar al ease
				newPosTrnsform.y = newPosTrnsform.y + ((posicion.position.y - transform.position.y) * smootTimeY);
				transform.position = newPosTrnsform;
				t +=  Time.deltaTime; 
				yield return new WaitForSeconds(0f);
			}
			newPosTrnsform = transform.position;
			newPosTrnsform.y = posicion.position.y;
			// Example: posicion x 50 and longitud 20 put X at 60.
			newPosTrnsform.x = posicion.position.x + (longitud / 2);
			transform.position = newPosTrnsform;
		}
	}
	
	public void volverSeguir() {
		puedeSeguir = true;
	}
	
	/// <summary>
	/// Starts moveCamYCoroutine. Follow stays off afterwards until volverSeguir.
	/// </summary>
	public void moveCamY(Transform posicionNueva, float longitud) {
		object[ ] parms = new object[ ] {posicionNueva, longitud};
		StartCoroutine("moveCamYCoroutine", parms);
	}
	
	/// <summary>
	/// Eases Y with easeOutExpo from the start Y to posicionNueva's Y over 0.5 s of deltaTime. X is
	/// rewritten with its current value on each frame.
	/// </summary>
	IEnumerator moveCamYCoroutine(object[ ] parms){
		
		//Load the variables from the parameters
		Transform posicionNueva = (Transform)parms[0];
		float longitud = (float)parms[1];
		
		
		puedeSeguir = false;
		
		//CAMBIOS PARA DAR BUG.- AHORA ESTÁ EL TIEMPO AJUSTADO AL EASE!!
		float tiempo = 0.5f;
		
		float newTime = Time.time + tiempo;
		float t = 0f;
		//--------
		//SISTEMA DE MOVIMIENTO CON EASE.
		float posIni = transform.position.y;
		// The change is measured once at the start, so moving posicionNueva later does not change
		// the end point.
		float suma = posicionNueva.position.y - transform.position.y;
		
		Vector3 newPosThisTrnasform = transform.position;
		while(t <= tiempo) {
			newPosThisTrnasform = transform.position;
			
			//llamar al ease
			newPosThisTrnasform.y = easeEqVar.easeOutExpo(t, posIni, suma, tiempo);
			
			transform.position = newPosThisTrnasform;
			t += Time.deltaTime;
			yield return new WaitForSeconds(0f);
		}
	}
	
	/// <summary>
	/// Clears puedeSeguir, which stops moviendoCam's follow until volverSeguir.
	/// </summary>
	public void camAuto(Transform targetNuevo, float ease) {
		puedeSeguir = false;
		float diferencia = targetNuevo.position.y - transform.position.y;
	}
	
	/// <summary>
	/// Turns only the Y follow on or off.
	/// </summary>
	public void theFollowActivate(bool activateFollow) {
		cameraFollowY = activateFollow;
	}
	
	/// <summary>
	/// Progress of setPoscFollowCoroutine, kept in fields. canMovFollowPoint makes a second call do
	/// nothing while a move runs.
	/// </summary>
	Vector3 posInitFP;
	Vector3 posFinFP;
	Vector3 posCurrentFP;
	float tStartFP;
	float tFinalFP;
	public bool canMovFollowPoint = true;
	
	public void setPoscFollow(float _yFinal, float _tiempoMov) {
		object[ ] parms = new object[ ] {_yFinal, _tiempoMov};
		StartCoroutine("setPoscFollowCoroutine", parms);
	}
	
	/// <summary>
	/// Lerps the follow point's local position to (0, _yFinal, 0), so its local X and Z also go to
	/// 0. This changes where moviendoCam aims.
	/// </summary>
	IEnumerator setPoscFollowCoroutine(object[ ] parms){
		
		float _yFinal = (float)parms[0];
		float _tiempoMov = (float)parms[1];
		
		if(canMovFollowPoint) {
			canMovFollowPoint = false;
			posInitFP = cameraTarget.transform.localPosition;
			posFinFP = new Vector3(0f, _yFinal, 0f);
			posCurrentFP = posInitFP;
			tStartFP = 0f;
			tFinalFP = _tiempoMov;
			while(Vector3.Distance(posFinFP, posCurrentFP) > 0f) {			
				// Each frame adds fixedDeltaTime, so the move lasts _tiempoMov / fixedDeltaTime
				// frames. At a fraction of 1 the point is set to the end.
				float _timeFP = tStartFP / tFinalFP;
			
				// Example: _tiempoMov 0.5 with fixedDeltaTime 0.02 steps the fraction 0, 0.04, …
				// up to 1. The final step sets the exact end and the loop exits.
				posCurrentFP = Vector3.Lerp(posInitFP, posFinFP, _timeFP);
				if(_timeFP >= 1f) posCurrentFP = posFinFP;
				cameraTarget.transform.localPosition = posCurrentFP;
				tStartFP += Time.fixedDeltaTime;
				yield return new WaitForSeconds(0f);
			}
			canMovFollowPoint = true;
		}
	}
	/* ************************** ASI ES ANTES COMO SE LLAMABAN TODAS LAS CAMARAS************************/
		
	public void llamando(GameObject nuevo, float inTapaNegra, float outTapaNegra, float tiempoEnNewFollow) {
		// Forwards to newTargetActive.
		newTargetActive(nuevo, inTapaNegra, outTapaNegra, tiempoEnNewFollow);
	}
	
	/// <summary>
	/// Starts the same coroutine as newTargetActiveTransicion, with muestraVinietas defaulting to
	/// true.
	/// </summary>
	public void llamando_transicion(GameObject nuevo, float tiempoEnNewFollow, bool ZoomNuevoFollowCam, float ZoomNuevoFollowValue, float newTargetTimeTransition, bool muestraVinietas = true) {
		object[ ] parms = new object[ ] {nuevo, tiempoEnNewFollow, ZoomNuevoFollowCam, ZoomNuevoFollowValue, newTargetTimeTransition, muestraVinietas};
		StartCoroutine("newTargetActiveTransicionCoroutine", parms);
	}
	/* ***************************** FIN DE LAS LLAMADAS *************************************************** */
	/*
	 * Nuevo Zoom! funcion que se llama la primera en los no transicionados y se baja
	 * en el transicionado. Aplicamos los limites, su escalado, el zoom inicial y demás.
	 * 
	 * 
	 * F___ IM-PORTANTE!!
	 */
	 
	public void NewZoomWithoutEase(float newZoomValue) {
		//Response to Resolutions
		Resolutions.currentCameraSize = newZoomValue;
		//encuadra la SIZE de la cámara
		foreach(Transform _camara in transform) {
			// Child cameras get the new field of view at once, and then the edges and triggers are
			// laid out for it.
			if(_camara.GetComponent<Camera>()) {
				Camera laCamara = _camara.GetComponent<Camera>();
				//participo con el "field of view" al zoom.
				laCamara.fieldOfView = Resolutions.currentCameraSize;
			}
		}
		encuadrandoLimitesSinEase(Resolutions.currentCameraSize);
	}
	
	/// <summary>
	/// Places the four edge objects around the view for a field of view, sizes them, then moves the
	/// Y triggers. Example: fieldofView 7 puts limI and limD at ∓22 and limDown and limUp at ∓12.5,
	/// and scales the sides to 25 and the top and bottom to 44. The MIN and MAX bounds are left as
	/// they are.
	/// </summary>
	public void encuadrandoLimitesSinEase(float fieldofView) {
		Vector3 posLimX = limI.transform.localPosition;
		posLimX.x = -(fieldofView * 22f / 7);
		Vector3 posLimY =limD.transform.localPosition;
		posLimY.x = (fieldofView * 22f / 7);
		
		Vector3 posLimEncXY = limDown.transform.localPosition;
		posLimEncXY.y = -(fieldofView * 12.5f / 7);
		Vector3 posLimAbcXY = limUp.transform.localPosition;
		posLimAbcXY.y = (fieldofView * 12.5f / 7);
		
		limI.transform.localPosition = posLimX;
		limD.transform.localPosition = posLimY;
		limDown.transform.localPosition = posLimEncXY;
		limUp.transform.localPosition = posLimAbcXY;
		
		Vector3 escaldlimI = limI.transform.localScale;
		escaldlimI.x = limUp.transform.localPosition.y * 2f;
		
		Vector3 escaldlimD = limD.transform.localScale;
		escaldlimD.x = limUp.transform.localPosition.y * 2f;
		
		Vector3 escaldlimDOWN = limDown.transform.localScale;
		escaldlimDOWN.x = limD.transform.localPosition.x * 2;
		
		Vector3 escaldlimUP = limUp.transform.localScale;
		escaldlimUP.x = limD.transform.localPosition.x * 2;
		
		limI.transform.localScale = escaldlimI;
		limD.transform.localScale = escaldlimD;
		limDown.transform.localScale = escaldlimDOWN;
		limUp.transform.localScale = escaldlimUP;
		
		ReposicionaTrigerYObligados();
	}
	
	/// <summary>
	/// Places trigerActiveUP and trigerActiveDOWN at ±0.3 times limI's X scale, which is the view
	/// height. Example: a scale of 25 gives 20 - 12.5 = 7.5. limI's scale must already be set.
	/// </summary>
	private void ReposicionaTrigerYObligados() {
		float limiteDer = limI.transform.localScale.x;
		float tempoInter = (limiteDer * 0.8f) - (limiteDer / 2);
		Vector3 newPosTrgrActUP = trigerActiveUP.localPosition;
		newPosTrgrActUP.y = tempoInter;
		Vector3 newPosTrgrActDOWN = trigerActiveDOWN.localPosition;
		newPosTrgrActDOWN.y = -tempoInter;
		trigerActiveUP.localPosition = newPosTrgrActUP;
		trigerActiveDOWN.localPosition = newPosTrgrActDOWN;
	}
	
	/// <summary>
	/// Fits the edges to a given width and height and takes the smaller of the two sizes derived
	/// from the axes. That axis is matched exactly and the other is laid out from the chosen size.
	/// The size is stored in Resolutions.currentCameraSize, but no camera's field of view is set.
	/// Example: 44 by 50 gives mayorX 7 and mayorY 14, so the width matches 44 and Y spans ±12.5.
	/// </summary>
	public void encuadrandoLimitesSinEaseBuscaZoom(Vector2 dimensiones) {//10f es el FieldOfView de la camara
		//Necesitamos el wDimensiones / 2 y el hDimension / 2		
		float mayorX = dimensiones.x / 2 * 7 / 22; // la pos 22f,7f son las dim de la cámara. Solo para cuando el zoom es de 10. Es importante que se recibe la camara a pelo, es decir, con un zoom de 10 del fieldOfView, de tal manera que el resto de numeros sean 100% correctos,
		float mayorY = dimensiones.y / 2 * 7 / 12.5f; //el valor 12.5 y 7 son las dimensiones que el field of view de 10 crea en altura. No en anchura.
		float escala = (mayorX) > (mayorY) ? (mayorY) : (mayorX);
		//damos el valor dependiendo de la escala de mayor
		if(mayorX < mayorY) {
			//componemos X
			Vector3 newPosition = limI.transform.localPosition;
			newPosition.x = -dimensiones.x / 2;
			limI.transform.localPosition = newPosition;
			newPosition.x = (dimensiones.x / 2);
			limD.transform.localPosition = newPosition;
			
			Vector3 newScale = limDown.transform.localScale;
			newScale.x = limD.transform.localPosition.x * 2f;
			Vector3 newScaleT = limUp.transform.localScale;
			newScaleT.x = limD.transform.localPosition.x * 2f;
			
			limDown.transform.localScale = newScale;
			limUp.transform.localScale = newScaleT;
				
			Vector3 newPosicionYDown = limDown.transform.localPosition;
			newPosicionYDown.y = -(escala * 12.5f / 7);
			Vector3 newPosicionYUp = limUp.transform.localPosition;
			newPosicionYUp.y = (escala * 12.5f / 7);
			limDown.transform.localPosition = newPosicionYDown;
			limUp.transform.localPosition = newPosicionYUp;
			Vector3 newScaleL = limI.transform.localScale;
			newScaleL.x = newPosicionYUp.y * 2f;
			limI.transform.localScale = newScaleL;
			limD.transform.localScale = newScaleL;
			
		} 
		else {
			//componemos Y
			Vector3 newPosition = limUp.transform.localPosition;
			// newPosition is copied from limUp, so limDown also takes limUp's X and Z.
			newPosition.y = -dimensiones.y / 2;
			limDown.transform.localPosition = newPosition;
			newPosition.y = dimensiones.y / 2;
			limUp.transform.localPosition = newPosition;
			
			Vector3 newScale = limI.transform.localScale;
			newScale.x = limUp.transform.localPosition.y * 2;
			Vector3 newScaleT = limD.transform.localScale;
			newScaleT.x = limUp.transform.localPosition.y * 2;
			limI.transform.localScale = newScale;
			limD.transform.localScale = newScaleT;
			
			
			Vector3 newPosicionXI = limI.transform.localPosition;
			Vector3 newPosicionXD = limD.transform.localPosition;
			newPosicionXI.x = -(escala * 22f / 7);
			newPosicionXD.x = (escala * 22f / 7);
			limI.transform.localPosition = newPosicionXI;
			limD.transform.localPosition = newPosicionXD;
			
			Vector3 newScaleU = limUp.transform.localScale;
			newScaleU.x = newPosicionXD.x * 2f;
			limUp.transform.localScale = newScaleU;
			limDown.transform.localScale = newScaleU;
		}
		Resolutions.currentCameraSize = escala;
		ReposicionaTrigerYObligados();
	}
	
	/// <summary>
	/// Snaps both axes to the follow point, clamped to the bounds and keeping Z. The X variant
	/// below does the same.
	/// </summary>
	public void SetPositionCameraToRandall() {
        Vector3 newPosition = thisTransform.position;
        newPosition.y = Mathf.Clamp(cameraTarget.transform.position.y, MIN_Y, MAX_Y);
        newPosition.x = Mathf.Clamp(cameraTarget.transform.position.x, MIN_X, MAX_X);
        thisTransform.position = newPosition;
    }
    public void SetPositionCameraToRandallX()
    {
        Vector3 newPosition = thisTransform.position;
        newPosition.y = Mathf.Clamp(cameraTarget.transform.position.y, MIN_Y, MAX_Y);
        newPosition.x = Mathf.Clamp(cameraTarget.transform.position.x, MIN_X, MAX_X);
        thisTransform.position = newPosition;
    }
	
	/// <summary>
	/// Starts an ease of the scene's grey ambient light from posincial to posfinal.
	/// </summary>
	public void muevePunto_cambiLuzAmbiental(float posincial, float posfinal) {
		object[ ] parms = new object[ ] {posincial, posfinal};
		StartCoroutine("muevePunto_cambiLuzAmbientalCoroutine", parms);
	}
	
	IEnumerator muevePunto_cambiLuzAmbientalCoroutine(object[ ] parms){
		
		//Load the variables from the parameters
		float posincial = (float)parms[0];
		float posfinal = (float)parms[1];
		
		float tiempo = 1.2f;
		
		float newTime = Time.time + tiempo;
		float t = 0f;
		//--------
		//SISTEMA DE MOVIMIENTO CON EASE.
		float posIni = posincial;
		float suma = posfinal;
		float ease = 0f;
		while(t <= tiempo) {			
			//llamar al ease
			ease = easeEqVar.easeOutExpo(t, posIni, suma - posIni, tiempo);
			RenderSettings.ambientLight = new Vector4(ease, ease, ease, 1f);
			
			t += Time.deltaTime;
			yield return new WaitForSeconds(0f);
		}
	}
	
	public void llamando2(GameObject nuevo) {
		// Forwards to newTargetActiveSeguimiento.
		newTargetActiveSeguimiento(nuevo);
	}
	
	public void newTargetActiveSeguimiento(GameObject nuevoTarget) {
		StartCoroutine("newTargetActiveSeguimientoCoroutine", nuevoTarget);
	}
	
	/// <summary>
	/// Chases nuevoTarget for 3.5 s, closing 5% of the gap per frame (a gap of 100 becomes 95, then
	/// 90.25), then snaps onto it and holds for 100 s. It then chases cameraTarget for 1.5 s and
	/// snaps back. targetCommActive stays set throughout, and the bounds are not applied.
	/// </summary>
	IEnumerator newTargetActiveSeguimientoCoroutine(GameObject nuevoTarget){
		targetCommActive = true;
		float miTiempoMove = Time.time + 3.5f; 
		float zoomTimeM = 0.05f;
		Vector3 newPosThisTrnsform = transform.position;
		while(Time.time < miTiempoMove) {
			newPosThisTrnsform = transform.position;
			newPosThisTrnsform.x = newPosThisTrnsform.x + (nuevoTarget.transform.position.x - transform.position.x) * zoomTimeM;
			newPosThisTrnsform.y = newPosThisTrnsform.y + (nuevoTarget.transform.position.y - transform.position.y) * zoomTimeM;
			
			transform.position = newPosThisTrnsform;
			yield return new WaitForSeconds(0f);
		}
		newPosThisTrnsform = transform.position;
		newPosThisTrnsform.x = nuevoTarget.transform.position.x;
		newPosThisTrnsform.y = nuevoTarget.transform.position.y;
		transform.position = newPosThisTrnsform;
		yield return new WaitForSeconds(100f);		
		
		miTiempoMove = Time.time + 1.5f;		
		while(Time.time < miTiempoMove) {
			newPosThisTrnsform = transform.position;
			newPosThisTrnsform.x = newPosThisTrnsform.x + (cameraTarget.transform.position.x - transform.position.x) * zoomTimeM;
			newPosThisTrnsform.y = newPosThisTrnsform.y + (cameraTarget.transform.position.y - transform.position.y) * zoomTimeM;
			
			transform.position = newPosThisTrnsform;
			yield return new WaitForSeconds(0f);
		}
		newPosThisTrnsform = transform.position;
		newPosThisTrnsform.x = cameraTarget.transform.position.x;
		newPosThisTrnsform.y = cameraTarget.transform.position.y;
		transform.position = newPosThisTrnsform;
		
		targetCommActive = false;
		
	}	
	
	/// <summary>
	/// Starts the fade by name. Several fades running at once all write the colour on each step.
	/// </summary>
	public void abreCierraTapaNegra(float _alphaFin, float _tiempo) {
		object[ ] parms = new object[ ] {_alphaFin, _tiempo};
		StartCoroutine("abreCierraTapaNegraCoroutine", parms);
	}
	
	/// <summary>
	/// Lerps tapaNegra's colour to the same colour with alpha _alphaFin, as a fraction tStart /
	/// (fixedDeltaTime + _tiempo). With 0.02 and 0.48 it steps 0.04, 0.08, … and reaches 1 after 25
	/// fixed updates. If the alpha already matches, the loop does not run.
	/// </summary>
	IEnumerator abreCierraTapaNegraCoroutine(object[ ] parms){
		//Load the variables from the parameters
		float _alphaFin = (float)parms[0];
		float _tiempo = (float)parms[1];
		
		//Control Color Actual
		Color colorInit = tapaNegra.color;
		Color colorFin = colorInit;
		colorFin.a = _alphaFin;
		Color colorCurrent = colorInit;
		//tiempo del lerp			
		float tStart = Time.fixedDeltaTime;
		float tFinal = tStart + _tiempo;
		while(Vector4.Distance(colorFin, colorCurrent) > 0f) {		
			float _time = tStart / tFinal;
			
			colorCurrent = Vector4.Lerp(colorInit, colorFin, _time);
			tapaNegra.color = colorCurrent;
			tStart += Time.fixedDeltaTime;
			yield return new WaitForFixedUpdate();
		}
	}
	
	///ACTIVAR O DESACTIVAR LA CAMARA POR CINEMAS:
	public void BloqueoCamara() {
		// Locks the camera for cutscenes: cameraEncounter stops X follow and both follow flags go
		// off. DesbloqueoCamara turns all three back.
		cameraEncounter = true;
		cameraFollowX = false;
		cameraFollowY = false;
	}
	
	public void DesbloqueoCamara() {
		cameraEncounter = false;
		cameraFollowX = true;
		cameraFollowY = true;
	}
}
