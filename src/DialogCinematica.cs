/*
 * Runs scripted cutscenes in which the player character's input is taken over and fed timed
 * simulated inputs, dialog boxes and tutorials. The serializable classes describe one step
 * (AccionMovimientoRandy2), a group of steps (SerieAcciones2), dialog settings and camera zoom,
 * and TriggerCinematic reads them. On activation it records the dialog key, takes control from the
 * player, can start music, places the player, tells each TriggerControlEnemigo to start and then
 * runs its own series one action at a time through coroutines. When every series is done and every
 * enemy controller reports completion, it restores music, camera and display and can deactivate
 * itself. The coroutines share nextSerie, nextAction, currentSerie, currentAction and
 * procesandoAccionesEnSerie, so they are started and stopped by name.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DarkTonic.MasterAudio;


/// <summary>
/// Per-action dialog settings: the cinematic reads text, AudioTextName and TimeOnScreen through its
/// properties and uses dialog and dialogPosition to place the box.
/// </summary>
[System.Serializable]
public class DialogProperties : PropertyAttribute{
	public bool UseButtonToExit = false;
	public string text;
	/// <summary>
	/// Sound name passed to MasterAudio.PlaySound3DAtTransform when the box opens; a null name
	/// skips playback.
	/// </summary>
	public string AudioTextName;
	public float TimeOnScreen;
	public DialogController dialog;
	public Transform dialogPosition;
	[HideInInspector]
	public bool isExpanded;
	

	public void DoSomething(){
		Debug.Log ("Algo");
	}
	/// <summary>
	/// Calls dialog directly, so with no dialog assigned this throws, unlike SetDialogBoxPosition.
	/// </summary>
	public void ShowDialogNow(){
		dialog.ShowDialogNow ();
	}
	public void ShowDialogText(){
		dialog.ShowDialogText (text);
	}

	/// <summary>
	/// Shows text at dialogPosition, and does nothing when no dialog is assigned.
	/// </summary>
	public void SetDialogBoxPosition(){
		if (dialog != null) {
			dialog.showDialogNow(text, dialogPosition);
		}
	}

	public void HideGrid(){
		GridTilemap.HideGrid ();
	}


}


[System.Serializable]
public class AccionMovimientoRandy2
{
	/// <summary>
	/// Simulated input applied by sendToInput; Dialog, UseDialog and showTutorialDialog replace the
	/// timed wait with a wait for the player.
	/// </summary>
	public InputAction ActionType = InputAction.NoButton;
	/// <summary>
	/// Resolved to a heading in sendToInput and used by AxisMovement, Walk and BackWalk.
	/// </summary>
	public ActionHeading DireccionParaAccion = ActionHeading.HaciaRandall;
	public bool UseDialog = false; 
	public DialogProperties dialogBox;
	public bool conZoom = false;
	public int WonkieID = 0; //0.- Ninguno  1.- Photon ball  2.- Spray attack 
	public bool StartCountingOnMaxSpeed = false; 
	/// <summary>
	/// Seconds waited, counted per fixed step, before the input is sent.
	/// </summary>
	public float SecondsDelayForStart = 0f;
	/// <summary>
	/// Timed actions end after this many seconds; for default button actions it also sets the hold
	/// length at 60 per second, so 0.5 gives 30.
	/// </summary>
	public float SecondsForAction = 0.5f;
	/// <summary>
	/// After the action's wait, holds the chain until the character is grounded.
	/// </summary>
	public bool StopsOnGrounded = false;
	public bool skipCinematic = true;

	/// <summary>
	/// Opens TutorialFrame and waits until it closes; this check wins over UseDialog in procesando.
	/// </summary>
	public bool showTutorialDialog = false; 
	public TutorialType tutorialDialogType = TutorialType.Tutorial_Jump;
	public bool showCinematic = false;
	public string cinematicName;
}



[System.Serializable]
public class SerieAcciones2
{
	public List<AccionMovimientoRandy2> acciones;
	/// <summary>
	/// Length of the series in TriggerControlEnemigo; TriggerCinematic waits on finished instead.
	/// </summary>
	public float segundosAccion;
	/// <summary>
	/// Set by procesando only when the last action of the series ends; tiempoSerie in
	/// TriggerCinematic polls it.
	/// </summary>
	public bool finished = false;
}


/// <summary>
/// Forwarded to CameraEvents on start (NewTargetCameraIda) and on end (NewTargetCameraRegreso);
/// TimeTransitionZoom also sets the wait at the end.
/// </summary>
[System.Serializable]
public class ZoomProperties
{
	public float offsetX = 0f;
	public float offsetY;
	public float timeInNewTarget;
	public bool zoomNewTarget;
	public float newZoom;
	public float TimeTransitionZoom;
	public bool muestraVinietas;
}
	
public class TriggerCinematic : ConversationBase
{

	/// <summary>
	/// When not NONE, a key stored in the player's data at start; if already stored, Start disables
	/// this object, so the cinematic plays once per save.
	/// </summary>
	public RandallCharDialogs SaveValue;
	public GameObject activateOnDisable;			//set active on disable cinematic (instant)
	public bool SetEncounterActiveOnEnd = false; 	//sets object encounter active on end of cinematic
	public bool OnDeactivateGrantDash;
	/// <summary>
	/// OnTriggerEnter only starts the cinematic when this is true; otherwise ProcessTrigger or
	/// StartCinematic must be called.
	/// </summary>
	public bool activateOnTrigger;
	/// <summary>
	/// Facing given to the player after placement; Start turns HeadingZero into HeadingLeft.
	/// </summary>
	public HeadingState DireccionInicial;
	/// <summary>
	/// When false, player input is not taken over, sendToInput only handles dialog, and the object
	/// stays active at the end.
	/// </summary>
	public bool DeactivateRandallOnEnter = true;
	public bool CenterRandallOnTrigger = true;
	public List<SerieAcciones2> Acciones;
	
	
	/// <summary>
	/// Taken from the current action's dialogBox when UseDialog is true; an action whose type is
	/// Dialog without UseDialog uses whatever an earlier action left here.
	/// </summary>
	private DialogController dialog; 
	
	private SerieAcciones2 currentSerie;
	private AccionMovimientoRandy2 currentAction;
	private randallCharacterController randy;
	/// <summary>
	/// True from StartCinematic until the end of waitForFinish; blocks OnTriggerEnter from starting
	/// a second run.
	/// </summary>
	private bool triggerActivo = false;
	/// <summary>
	/// Index of the next action in currentSerie.
	/// </summary>
	private int nextAction =0;
	/// <summary>
	/// Index of the next series; both indexes go back to 0 at the end so a later run starts from
	/// the first series.
	/// </summary>
	private int nextSerie =0; 
	private Camera camara = null;
	
	
	//*******************************Zoom new target************************************
	public bool withZoom = false;
	public ZoomProperties zoomProperties;
	private easeEquations easeEqVar;
	
	
	// INICIA CONTROL CON OBJETOS ENEMIGO
	public List<TriggerControlEnemigo> listaTriggerEnemigo;
	
	//**********  To que especifica una posicion diferente de destino para el jugador ****
	public bool EspecifyRandallPosition = false;
	public Transform RandallPosition;


    ////**********  Multiple tipos de música *****************
    public bool withMusic = true;
    /// <summary>
    /// Theme and intensity passed to psai TriggerMusicTheme when withMusic is set.
    /// </summary>
    public int themeId = 5;
    [Range(0,1)]
    public float themeIntensity = 1;
    /// <summary>
    /// When true, waitForFinish keeps the held intensity instead of returning to the last basic
    /// mood.
    /// </summary>
    public bool PlayActionTheme = false;
    public int ActionThemeId = 6;
    [Range(0, 1)] public float actionThemeIntensity = 1;

    /// <summary>
    /// Triggered after the enemy controllers finish, followed by a 3 second wait.
    /// </summary>
    public TriggerMovies movieAtTheEnd = null;
    public bool endCinematic = false;

    private bool buttonActive = true;
    private float buttonCooldown = 0.02f;

    /// <summary>
    /// True while the current series still has actions to start; tiempoSerie waits for it to clear
    /// before the next series.
    /// </summary>
    private bool procesandoAccionesEnSerie = false;

	// Use this for initialization
	void  Start ()
	{
        // Unity sends no trigger messages to an inactive object, so disabling here keeps an
        // already seen cinematic from starting.
        if (SaveValue != RandallCharDialogs.NONE)
        {
            if (RandallGame.Instance.CharData.HasDialog(SaveValue))
            {
                gameObject.SetActive(false);
            }
        }

        camara = Camera.main;
		easeEqVar = gameObject.AddComponent<easeEquations> ();
		// A zero heading is replaced so AcomodaPlayer always gives the player a left or right
		// facing.
		if (DireccionInicial == HeadingState.HeadingZero) {
			DireccionInicial = HeadingState.HeadingLeft;
		}

	}
	
	
	//trigger que activa la cinematica 
	void OnTriggerEnter(Collider col)
	{
		// Needs the player's hurt box, excludes the spider form, and triggerActivo stops a second
		// entry from restarting the run.
		if( triggerActivo  == false && col.gameObject == EncounterController.Instance.ThePlayerController.myHurtBox 
		   && EncounterController.Instance.ThePlayerController.randyIsSpider  == false && activateOnTrigger )
		{
			ProcessTrigger();       
		}
	}

	/// <summary>
	/// StartCinematic plus, with withZoom, the camera move; calling StartCinematic alone skips the
	/// zoom.
	/// </summary>
	public void ProcessTrigger()
	{
		StartCinematic ();		
		if(withZoom){
			CameraEvents.Instance.NewTargetCameraIda(
				zoomProperties.offsetX, zoomProperties.offsetY, zoomProperties.timeInNewTarget, zoomProperties.zoomNewTarget,
				zoomProperties.newZoom, zoomProperties.TimeTransitionZoom, zoomProperties.muestraVinietas);
			
		}
	}
	//start first encounter
	public void StartCinematic(){
        if (SaveValue != RandallCharDialogs.NONE)
        {
            // The key is stored at start, so even an interrupted run counts as seen the next time
            // Start runs.
            RandallGame.Instance.CharData.AddDialog(SaveValue);
        }

        triggerActivo = true;
        randy = EncounterController.Instance.ThePlayerController;
        ////// Limpia a randall 
        if (DeactivateRandallOnEnter)
        {
            // Cancels attacks, removes player control and clears simulated input before scripted
            // input is sent.
            randy.cancelAnyGolpe();
            randy.PLAYERCONTROLLED = false;
            randy.IObj.ResetController();
        }
        /////// Inicia play de música para la cinemática
        if (withMusic)
        {
            psai.net.PsaiCore.Instance.TriggerMusicTheme(themeId, themeIntensity);
            // Holding intensity keeps the theme steady until waitForFinish releases it.
            psai.net.PsaiCore.Instance.HoldCurrentIntensity(true);
        }
        // As a coroutine it only runs after this method returns, so the display below appears
        // before the player is moved.
        StartCoroutine (AcomodaPlayer());

        ////// Si es necesario muestra barras y textos
        if (GUISCollection.Instance != null && DeactivateRandallOnEnter && GUISCollection.Instance.IsShowingDisplay == false)
        {
            GUISCollection.Instance.ShowDisplay();
        }


	}

	/// <summary>
	/// Waits one frame, places the player, then starts the enemy controllers and this trigger's
	/// first series.
	/// </summary>
	IEnumerator AcomodaPlayer(){
		yield return null;
        randy.cancelAnyGolpe();
        //mueve a randall en el eje x hacia el trigger si es un bloqueo en la salida de un lugar
        if (DeactivateRandallOnEnter && CenterRandallOnTrigger)
        {
            // The body runs once: one fixed step, then break.
            while (true)
            {
                yield return new WaitForFixedUpdate();
                randy.IObj.ResetController();
                randy.StartCoroutine(randy.jumpDw(0f, -1f));
                Vector3 newPos;
                // Without a given position the player takes the trigger's x and y and keeps its z;
                // trigger (10,2,0) and player (4,1,5) give (10,2,5). With one, the target's x and
                // y and the player's z are used.
                if (!EspecifyRandallPosition)
                {
                    newPos = randy.transform.position;
                    newPos.x = this.transform.position.x;
                    newPos.y = this.transform.position.y;
                }
                else
                {
                    newPos = RandallPosition.position;
                    newPos.z = randy.transform.position.z;
                }
                randy.transform.position = newPos;
                randy.direction = (int)DireccionInicial;
                break;
            }
            // One second pause after placement before any series starts.
            yield return new WaitForSeconds(1);
        }
		// Enemy controllers start their first series at the same moment as this one.
		foreach(TriggerControlEnemigo ae in listaTriggerEnemigo){
			ae.processNextSerie();
		}

		processNextSerie();
	}

    /// Inicializa cadena de acciones indicadas
	private void processNextSerie()
	{
		
		// Stopped by name so a new series does not leave an older action or timer coroutine
		// writing the shared fields.
		StopCoroutine ("procesando");
		StopCoroutine ("tiempoSerie");
		// Past the last series control passes to waitForFinish; an empty Acciones goes straight
		// there.
		if (nextSerie >= Acciones.Count) {
			StartCoroutine("waitForFinish");
			return;
		}	
		currentSerie = Acciones[nextSerie];
		// Series objects are reused on later runs, so finished is cleared for tiempoSerie to wait
		// on.
		currentSerie.finished = false;
		nextSerie++;
		
		StartCoroutine("tiempoSerie");
		
		nextAction = 0;
        procesandoAccionesEnSerie = true;
		processNextAction ();
	}

	/// Espera hasta que todos los trigger de control Enemigo hallan terminado, termina la cinemática generalmente 
	private IEnumerator waitForFinish(){

        // Polls each fixed step until every enemy controller reports completion; an empty list
        // passes on the first check.
        bool exit = true;
        if (DeactivateRandallOnEnter)
        {
            // Clears simulated input left by the last action.
            randy.IObj.ResetController();
        }
        while (true)
        {
            exit = true;
            foreach (TriggerControlEnemigo ae in listaTriggerEnemigo)
            {
                if (ae.AccionesCompletadas == false)
                {
                    exit = false;
                }
            }
			if(exit)
            {
                /// Regresa la música a como estaba 
                if (withMusic && PlayActionTheme == false)
                {
                    psai.net.PsaiCore.Instance.HoldCurrentIntensity(false);
                    psai.net.PsaiCore.Instance.ReturnToLastBasicMood();
                }
                break;
            }
            yield return new WaitForFixedUpdate();
        }
		
		// Steps then run in a fixed order: credits, movie with 3 s wait, camera return with its
		// transition wait, display, encounter enemies, dash, deactivation.
		if(endCinematic)
		{
			RandallGame.Instance.GoToCredits();
		} 

        if (movieAtTheEnd != null)
        {
            movieAtTheEnd.processTrigger();
            yield return new WaitForSeconds(3);

        }
        
        if (withZoom)
        {
			CameraEvents.Instance.NewTargetCameraRegreso(
				zoomProperties.offsetX, zoomProperties.offsetY, zoomProperties.timeInNewTarget, zoomProperties.zoomNewTarget,
				zoomProperties.newZoom, zoomProperties.TimeTransitionZoom, zoomProperties.muestraVinietas);
			yield return new WaitForSeconds (zoomProperties.TimeTransitionZoom);
		}

       /// Baja barras y caja de texto si es necesario 
        if(DeactivateRandallOnEnter && GUISCollection.Instance.IsShowingDisplay)
        {
            GUISCollection.Instance.HideDisplay();
        }

		// Enemies are activated only when the flag is set and an encounter is current.
		if(SetEncounterActiveOnEnd && EncounterController.Instance.currentEncounterObject != null)
		{
            EncounterController.Instance.currentEncounterObject.SetAllEnemiesActive();
		}


		if (OnDeactivateGrantDash) {
			EncounterController.Instance.ThePlayerController.IObj.DontUse_dash = false;
		}
		
        // Desactiva la cinemática 
        if (DeactivateRandallOnEnter){
            // Deactivation only happens when control was taken; otherwise the object stays active
            // and can run again once triggerActivo is cleared below.
            gameObject.SetActive(false); 
            if(activateOnDisable){
			    activateOnDisable.SetActive (true);
		    }
        }

        nextAction = 0;
        nextSerie = 0;
		triggerActivo = false;
	}

	/// Corrutina para contar el tiempo entre las series de cadenas de acciones 
	private IEnumerator tiempoSerie(){
		float seconds = 0;
		// First wait ends when procesando marks the last action of the series done.
		while (true) {
			if(currentSerie.finished)
			{
				break;
			}
			yield return new WaitForFixedUpdate();
			seconds += Time.deltaTime;
		}

        // A second wait is needed because finished is set before the StopsOnGrounded wait, while
        // this flag clears only when processNextAction runs after it.
        while (procesandoAccionesEnSerie)
        {
            yield return new WaitForFixedUpdate();
        }
		processNextSerie ();
	}

	private void processNextAction ()
	{
		// An exhausted list clears the flag tiempoSerie waits on.
		if (nextAction >= currentSerie.acciones.Count) {
            procesandoAccionesEnSerie = false;
            return;
        }
		
		if (currentSerie.acciones.Count > nextAction){
			currentAction = currentSerie.acciones [nextAction];
			nextAction++;
			// Started by name so processNextSerie can stop it with StopCoroutine(string).
			StartCoroutine ("procesando");
		}
		
	}

	private IEnumerator procesando ()
	{
		// Delay loop adds Time.deltaTime per fixed step; a delay of 0 passes without yielding, and
		// 0.1 with 0.02 s steps takes 5 steps.
		float seconds = 0;
		while (true) {
			if (seconds >= currentAction.SecondsDelayForStart) {
				break;
			}
			yield return new WaitForFixedUpdate ();
			seconds += Time.deltaTime;
		}
        if (currentAction.UseDialog)
        {
            // Set before sendToInput, which opens this dialog.
            dialog = currentAction.dialogBox.dialog;
        }

        if (currentAction.showTutorialDialog) {

            TutorialFrame.Instance.ShowTutorial(currentAction.tutorialDialogType);

        }
		// Input goes out before the wait so the action lasts SecondsForAction.
		sendToInput (currentAction.ActionType, currentAction.SecondsForAction,
		             currentAction.DireccionParaAccion, currentAction.WonkieID, currentAction.UseDialog);
		
		seconds = 0f;
		// Wait mode per action: plain actions use the timer, tutorial actions wait for
		// TutorialFrame to close, dialog actions wait for a Jump press.
		while (true) {
			if (currentAction.ActionType != InputAction.Dialog && !currentAction.UseDialog && !currentAction.showTutorialDialog) {
				if (seconds >= currentAction.SecondsForAction) {

					// Only the last action of the series marks it finished.
					if (nextAction >= currentSerie.acciones.Count) {
						currentSerie.finished = true;
					}

					break;
				}
				yield return new WaitForFixedUpdate ();
				seconds += Time.deltaTime;
            }
            else if (currentAction.showTutorialDialog)
            {
                if (TutorialFrame.Instance.IsShowingTutorial == false)
                {
                    if (nextAction >= currentSerie.acciones.Count)
                    {
                        currentSerie.finished = true;
                    }
                    break;
                }

                yield return new WaitForFixedUpdate();
            }
            else if (currentAction.ActionType == InputAction.Dialog || currentAction.UseDialog) {

                // Jump closes the dialog: sounds on this transform stop, the hide coroutine is
                // awaited, then a 0.3 s pause precedes the next action.
                if (RandallInputManager.Instance.CharacterActions.Jump.WasPressed) 
                {
                    MasterAudio.StopAllSoundsOfTransform(this.transform);
					yield return dialog.StartCoroutine(dialog.hideDialog (0.1f));

                    if (nextAction >= currentSerie.acciones.Count)
                    {
                        currentSerie.finished = true;
                    }

					yield return new WaitForSeconds(0.3f);
                    break;
                }
                yield return new WaitForFixedUpdate();
                seconds += Time.deltaTime; 

            }
		}

		if (currentAction.StopsOnGrounded) {
			while (true) {
				if (randy.isGrounded) {
					break;		
				} 
				yield return new WaitForFixedUpdate();
			}
		}

		// Each action starts the next from inside this coroutine, forming the chain.
		processNextAction ();
		
	}

	private void sendToInput (InputAction ActionType,float seconds = 0.0f, 
	                          ActionHeading direccionAccion = ActionHeading.HaciaRandall, int wonkieID = 0, bool _useDialog = false)
	{
		// Any wonkie still shown is cancelled before the new input.
		randy.cancelWonkie();
		// With player control kept, all simulated input is skipped; only the dialog part below
		// runs.
		if (DeactivateRandallOnEnter){
			HeadingState auxHeading = HeadingState.HeadingRight;
			// DireccionActual keeps the player's facing (direction 1 gives right, else left) and
			// DireccionOpuesta flips it; HaciaRandall and other values keep the default right.
			switch (direccionAccion ) {
			case ActionHeading.Derecha:
				auxHeading = HeadingState.HeadingRight;
				break;
			case ActionHeading.Izquierda:
				auxHeading = HeadingState.HeadingLeft;
				break;
			case ActionHeading.DireccionActual:
				auxHeading = HeadingState.HeadingLeft;
				if (randy.direction == 1) {
					auxHeading = HeadingState.HeadingRight;
				}
				break;
			case ActionHeading.DireccionOpuesta:
				auxHeading = HeadingState.HeadingRight;
				if (randy.direction == 1) {
					auxHeading = HeadingState.HeadingLeft;
				}
				break;
			}
			InputControlObject auxIObj = randy.IObj;
		
			float wonkieDuration = 0f;
		
			// Walk and BackWalk are held statuses, so each is released unless the new action sets
			// it again; axes are left as they were.
			if (ActionType != InputAction.Walk && ActionType != InputAction.WalkLeft && ActionType != InputAction.WalkRight) {
				auxIObj.SetButtonStatus (InputAction.Walk, false, HeadingState.HeadingZero);
			}
		
			if (ActionType != InputAction.BackWalk) {
				auxIObj.SetButtonStatus (InputAction.BackWalk, false, HeadingState.HeadingZero); 
			}
			switch (ActionType) {
		
			case InputAction.BothAxisStop : 
				auxIObj.SetAxisValue (HeadingState.HeadingZero);
				auxIObj.SetVerticalAxisValue (UpDownState.ZERO);
				break;
			case InputAction.MoveUpLeft : 
				auxIObj.SetVerticalAxisValue (UpDownState.UP);
				auxIObj.SetAxisValue (HeadingState.HeadingLeft);
				break;
			case InputAction.MoveUpRight : 
				auxIObj.SetVerticalAxisValue (UpDownState.UP);
				auxIObj.SetAxisValue (HeadingState.HeadingRight);
				break;
			case InputAction.MoveDownLeft : 
				auxIObj.SetVerticalAxisValue (UpDownState.DOWN);
				auxIObj.SetAxisValue (HeadingState.HeadingLeft);
				break;
			case InputAction.MoveDownRight : 
				auxIObj.SetVerticalAxisValue (UpDownState.DOWN);
				auxIObj.SetAxisValue (HeadingState.HeadingRight);
				break;
			case InputAction.VerticalAxisDown : 
				auxIObj.SetVerticalAxisValue (UpDownState.DOWN);
				break;
			case InputAction.VerticalAxisUp : 
				auxIObj.SetVerticalAxisValue (UpDownState.UP);
				break;
			
			case InputAction.VerticalAxisStop : 
				auxIObj.SetVerticalAxisValue (UpDownState.ZERO);
				break;
			
			case InputAction.NoButton : 
				auxIObj.SetAxisValue (HeadingState.HeadingZero);
				break;
		
			case InputAction.AxisMovementLeft : 
				auxIObj.SetAxisValue (HeadingState.HeadingLeft);
				break;
		
			case InputAction.AxisMovementRight : 
				auxIObj.SetAxisValue (HeadingState.HeadingRight);
				break;
			
			case InputAction.AxisMovementStop : 
				auxIObj.SetAxisValue (HeadingState.HeadingZero);
				break;
			case InputAction.AxisMovement : 
				auxIObj.SetAxisValue (auxHeading);
				break;
		
			case InputAction.Walk : 
				auxIObj.SetButtonStatus (InputAction.Walk, true, auxHeading);
				break;
		
			case InputAction.WalkLeft : 
				auxIObj.SetButtonStatus (InputAction.Walk, true, HeadingState.HeadingLeft);
				break;
		
			case InputAction.WalkRight : 
				auxIObj.SetButtonStatus (InputAction.Walk, true, HeadingState.HeadingRight);
				break;
			
			case InputAction.BackWalk : 
				// Presses against the resolved heading: left gives a right status, anything else
				// gives left.
				if (auxHeading == HeadingState.HeadingLeft) {
					auxIObj.SetButtonStatus (InputAction.BackWalk, true, HeadingState.HeadingRight);
				} else {
					auxIObj.SetButtonStatus (InputAction.BackWalk, true, HeadingState.HeadingLeft);
				}
				break;
			
			// Stops both axes and shows the wonkie for SecondsForAction with WonkieID.
			case InputAction.Wonkie : 
				auxIObj.SetAxisValue (HeadingState.HeadingZero);
				auxIObj.SetVerticalAxisValue (UpDownState.ZERO);
				randy.showWonkie (seconds, 0f, wonkieID);
			
				break;
			default : 
				// Other actions become a button press of seconds×60, truncated: 0.5 gives 30, 0.51
				// gives 30.
				int theButton = (int)(seconds * 60);
				auxIObj.SetButtonDown (ActionType, theButton, HeadingState.HeadingZero, UpDownState.ZERO);
				break;
		
			}
		}
        // The box opens only with UseDialog, after sounds on this transform stop, at the action's
        // position with the room ID from the main camera's CameraSmoothFollow2D.
        if (ActionType != InputAction.Dialog)
        {
            if (_useDialog)
            {
				MasterAudio.StopAllSoundsOfTransform(this.transform);
				dialog.showDialog(DialogText, currentAction.dialogBox.dialogPosition,Camera.main.GetComponent<CameraSmoothFollow2D>().RoomActual.ID);
                if (DialogTextAudio != null)
                {
                    MasterAudio.PlaySound3DAtTransform(DialogTextAudio, this.transform);
                }
            }

        }

	}

    /// <summary>
    /// These read the current action's dialogBox, so they only work once an action has been set.
    /// </summary>
    public float TimeOnScreen
    {
        get
        {
            return currentAction.dialogBox.TimeOnScreen; }
    }

    public string DialogText
    {
        get { return currentAction.dialogBox.text; }
    }

    public string DialogTextAudio
    {
        get { return currentAction.dialogBox.AudioTextName; }
    }

}
