/*
 * Plays scripted input series on a second character driven by randallCharacterController, started
 * by TriggerCinematic alongside its own series. Entering the trigger with a collider tagged
 * EnemyHurtBox captures that character, and processNextSerie must come after that to have a
 * target. Each series lasts segundosAccion seconds while its actions run one after another in
 * procesando; when time is up the next series replaces it even if actions remain. After the last
 * series the character's input is reset, this object deactivates and AccionesCompletadas becomes
 * true for TriggerCinematic to poll.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TriggerControlEnemigo : MonoBehaviour
{

	public HeadingState DireccionInicial;
	public List<SerieAcciones2> Acciones;
	
	
	private SerieAcciones2 currentSerie;
	private AccionMovimientoRandy2 currentAction;
	private randallCharacterController randyBot;
	private bool triggerActivo = false;
	private int nextAction =0;
	private int nextSerie =0; 
	/// <summary>
	/// Set true once all series end; nothing here resets it to false.
	/// </summary>
	private bool _accionesCompletadas = false;
	
	void Start(){
		
	}

	public bool AccionesCompletadas
		{
			get { return _accionesCompletadas;}
		}
	
	void OnTriggerEnter(Collider col)
		{
			// The first matching hurt box is kept; triggerActivo ignores later ones until the
			// series end.
			if( triggerActivo  == false && col.gameObject.tag == "EnemyHurtBox")
			{
				triggerActivo = true;
				randyBot = col.transform.GetComponent<hurtBox_a_randall>().playerCCcode;

			}
		}
	
	/// <summary>
	/// Times the whole series: with segundosAccion 2 the series ends after about 2 s even with
	/// actions pending, because processNextSerie stops procesando.
	/// </summary>
	private IEnumerator tiempoSerie(){
		float seconds = 0;
		while (true) {
			if(seconds >= currentSerie.segundosAccion)
			{
				break;
			}
			yield return new WaitForFixedUpdate();
			seconds += Time.deltaTime;
		}
		processNextSerie ();
	}
	
	public void processNextSerie()
	{
		
		StopCoroutine ("procesando");
		StopCoroutine ("tiempoSerie");
		// Deactivating the object stops its coroutines in Unity; counters reset so a later run
		// starts from the first series.
		if (nextSerie >= Acciones.Count) {
			randyBot.IObj.ResetController();
			gameObject.SetActive(false);
			nextAction =0;
			nextSerie =0; 
			triggerActivo = false;
			_accionesCompletadas = true;
			return;
		}	
		currentSerie = Acciones[nextSerie];
		nextSerie++;
		
		StartCoroutine("tiempoSerie");
		
		nextAction = 0;
		processNextAction ();
	}
	
	
	
	private void processNextAction (){
		// Running out of actions only idles until tiempoSerie ends the series.
		if (nextAction >= currentSerie.acciones.Count) {
			return;
		}
		
		if (currentSerie.acciones.Count > nextAction){
			currentAction = currentSerie.acciones [nextAction];
			nextAction++;
			StartCoroutine ("procesando");
		}
		
	}
	
	private IEnumerator procesando (){
		float seconds = 0;
		while (true) {
			if (seconds >= currentAction.SecondsDelayForStart) {
				break;		
			} 
			yield return new WaitForFixedUpdate();
			seconds += Time.deltaTime;
		}
		sendToInput (currentAction.ActionType, currentAction.SecondsForAction,
		             currentAction.DireccionParaAccion, currentAction.WonkieID);
		
		seconds = 0f;
		while (true) {
			// Every action here waits on its timer; there are no dialog or tutorial modes.
			if (seconds >= currentAction.SecondsForAction) {
				break;		
			} 
			yield return new WaitForFixedUpdate();
			seconds += Time.deltaTime;
		}
		
		if (currentAction.StopsOnGrounded) {
			while (true) {
				if (randyBot.isGrounded) {
					break;		
				} 
				yield return new WaitForFixedUpdate();
			}
		}
		
		processNextAction ();
		
	}
	
	
	
	
	private void sendToInput (InputAction ActionType,float seconds = 0.0f, 
	                          ActionHeading direccionAccion = ActionHeading.HaciaRandall, int wonkieID = 0)
	{
		HeadingState auxHeading = HeadingState.HeadingRight;
		switch (direccionAccion ) {
		case ActionHeading.Derecha:
			auxHeading = HeadingState.HeadingRight;
			break;
		case ActionHeading.Izquierda:
			auxHeading = HeadingState.HeadingLeft;
			break;
		case ActionHeading.DireccionActual:
			auxHeading = HeadingState.HeadingLeft;
			if (randyBot.direction == 1) {
				auxHeading = HeadingState.HeadingRight;
			}
			break;
		case ActionHeading.DireccionOpuesta:
			auxHeading = HeadingState.HeadingRight;
			if (randyBot.direction == 1) {
				auxHeading = HeadingState.HeadingLeft;
			}
			break;
		// Heading taken from the bot controller's position relative to the player; OpuestoARandall
		// negates its integer value, so 1 becomes -1.
		case ActionHeading.HaciaRandall:
			auxHeading = randyBot.MyBotController.RandallRelativePosition;
			break;
		case ActionHeading.OpuestoARandall:
			auxHeading = (HeadingState)(-(int)randyBot.MyBotController.RandallRelativePosition);
			break;
		}
		InputControlObject auxIObj = randyBot.IObj;
		
		float wonkieDuration = 0f;
		
		// Held Walk and BackWalk are released unless the new action sets them again.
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
			if (auxHeading == HeadingState.HeadingLeft) {
				auxIObj.SetButtonStatus (InputAction.BackWalk, true, HeadingState.HeadingRight);
			} else {
				auxIObj.SetButtonStatus (InputAction.BackWalk, true, HeadingState.HeadingLeft);
			}
			break;
				
		case InputAction.Wonkie : 
			auxIObj.SetAxisValue (HeadingState.HeadingZero);
			auxIObj.SetVerticalAxisValue (UpDownState.ZERO);
			randyBot.showWonkie (seconds, 0f, wonkieID);
				
			break;
		default : 
			// Hold length as in TriggerCinematic: 0.5 seconds gives 30.
			int theButton = (int)(seconds * 60);
			auxIObj.SetButtonDown (ActionType, theButton, HeadingState.HeadingZero, UpDownState.ZERO);
			break;
				
		}
	}

	}
