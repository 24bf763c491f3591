/*
 * Takes control of the player character when it enters the trigger and plays a scripted sequence
 * of input actions on it. Entry cuts player control, waits for the character to land, snaps it to
 * the trigger's x position and facing, then after one second starts every linked enemy trigger and
 * this trigger's own first series. Each series runs its actions one after another through the
 * procesando coroutine, while tiempoSerie waits for the series' minimum time and for its actions
 * to finish before moving on. When no series remain, waitForFinish waits for every linked enemy
 * trigger to report completion, then hides the display and deactivates this object.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using InControl;

public class TriggerControlRandall : MonoBehaviour
{
	/// <summary>
	/// Facing applied once the character lands; Start replaces HeadingZero with HeadingLeft, so a
	/// scene left at HeadingZero still gets a facing.
	/// </summary>
	public HeadingState DireccionInicial;

	/// <summary>
	/// Series played in order; nextSerie indexes the next one to start.
	/// </summary>
	public List<SerieAcciones> Acciones;
	private SerieAcciones currentSerie;

	/// <summary>
	/// Shared by processNextAction and procesando; a new procesando is started only after the
	/// previous one ends or is stopped.
	/// </summary>
	private AccionMovimientoRandy currentAction;
	private randallCharacterController randy;

	/// <summary>
	/// Blocks re-entry while a sequence runs; waitForFinish clears it.
	/// </summary>
	private bool triggerActivo;
	private int nextAction;
	private int nextSerie;

	public List<TriggerControlEnemigo> listaTriggerEnemigo;

	/// <summary>
	/// True while the current series still has actions left; tiempoSerie waits on it so a series
	/// never ends mid-action.
	/// </summary>
	private bool procesandoAccionesEnSerie;

	void Start()
	{
		if(DireccionInicial == HeadingState.HeadingZero)
		{
			DireccionInicial = HeadingState.HeadingLeft;
		}
	}

	void OnTriggerEnter(Collider col)
	{
		// Only the player's hurt box counts, and not while the character is in spider form.
		if(!triggerActivo && col.gameObject == EncounterController.Instance.ThePlayerController.myHurtBox && !EncounterController.Instance.ThePlayerController.randyIsSpider)
		{
			triggerActivo = true;
			randy = EncounterController.Instance.ThePlayerController;
			// Player input is cut and the controller state cleared, so no held button carries into
			// the scripted sequence.
			randy.PLAYERCONTROLLED = false;
			randy.IObj.ResetController();
			StartCoroutine("AcomodaPlayer");
			GUISCollection.Instance.ShowDisplay();
		}
	}


	IEnumerator AcomodaPlayer()
	{
		// Polls each physics step until the character is grounded, so the snap and facing are
		// never applied mid-air.
		while(true)
		{
			yield return new WaitForFixedUpdate();
			if(randy.isGrounded)
			{
				Vector3 newPos = randy.transform.position;
				newPos.x = transform.position.x;
				randy.transform.position = newPos;
				randy.direction = (float)DireccionInicial;
				break;
			}
		}
		// One-second pause, then the enemy triggers and the first series start together.
		yield return new WaitForSeconds (1f);

		foreach(var grupoTrampas in listaTriggerEnemigo)
		{
			grupoTrampas.processNextSerie();
		}

		processNextSerie();
	}

	void processNextSerie()
	{
		// Stopping both coroutines first ensures only the new series' timer and action run.
		StopCoroutine("procesando");
		StopCoroutine("tiempoSerie");
		// With Acciones empty this branch is taken on the first call, so the sequence ends as soon
		// as the linked triggers finish.
		if (nextSerie >= Acciones.Count) {
			StartCoroutine("waitForFinish");
		} else 
		{
			currentSerie = Acciones [nextSerie];
			nextSerie++;
			// The timer starts before the first action, so segundosAccion counts from the series
			// start; e.g. segundosAccion 3 with actions totalling 2 s moves on at about 3 s, and
			// with actions totalling 5 s moves on once they finish.
			StartCoroutine("tiempoSerie");
			nextAction = 0;
			Debug.Log ("TOTAL EN LA SERIE : " + currentSerie.acciones.Count);
			procesandoAccionesEnSerie = true;
			processNextAction ();
		}
	}


	IEnumerator waitForFinish()
	{
		bool exit = true;
		// Clears any input left by the last action while waiting.
		randy.IObj.ResetController();
		while(true)
		{
			exit = true;

			// Every linked trigger must report AccionesCompletadas; an empty list exits at once.
			foreach(var grupoTrampas in listaTriggerEnemigo)
			{
				if(!grupoTrampas.AccionesCompletadas)
				{
					exit = false;
				}
			}

			if(exit)
			{
				break;
			}

			yield return new WaitForFixedUpdate();
		}

		GUISCollection.Instance.HideDisplay();
		// The lines after this still run because the coroutine has no further yield, so a
		// reactivated trigger can play the whole sequence again.
		gameObject.SetActive(false);
		nextAction = 0;
		nextSerie = 0;
		triggerActivo = false;
	}

	IEnumerator tiempoSerie()
	{
		float seconds = 0f;
		while(true)
		{
			// Sums Time.deltaTime once per physics step until segundosAccion is reached; zero or a
			// negative value passes at once.
			if(seconds >= currentSerie.segundosAccion)
			{
				break;
			}
			yield return new WaitForFixedUpdate();
			seconds += Time.deltaTime;
		}

		while(procesandoAccionesEnSerie)
		{
			yield return new WaitForFixedUpdate();
		}

		processNextSerie();
	}

	void processNextAction()
	{
		// Past the last action the series is marked done; an empty action list is marked done
		// immediately.
		if(nextAction >= currentSerie.acciones.Count)
		{
			procesandoAccionesEnSerie = false;
			return;
		}

		if (currentSerie.acciones.Count > nextAction) {
			currentAction = currentSerie.acciones [nextAction];
			nextAction++;
			StartCoroutine ("procesando");
		}
	}

	/// <summary>
	/// Runs one action in phases: wait SecondsDelayForStart, send the input, hold for
	/// SecondsForAction, optionally wait for landing, then chain to the next action.
	/// </summary>
	IEnumerator procesando()
	{
		float seconds = 0f;
		while(true)
		{
			if(seconds >= currentAction.SecondsDelayForStart)
			{
				break;
			}
			yield return new WaitForFixedUpdate();
			seconds += Time.deltaTime;
		}

		// The input is sent once; the hold below only delays the next action and neither resends
		// nor releases it.
		sendToInput(currentAction.ActionType, currentAction.SecondsForAction, currentAction.DireccionParaAccion, currentAction.WonkieID);

		seconds = 0f;
		while(true)
		{
			if(seconds >= currentAction.SecondsForAction)
			{
				break;
			}
			yield return new WaitForFixedUpdate();
			seconds += Time.deltaTime;
		}

		// With StopsOnGrounded the next action waits until the character is grounded, with no time
		// limit.
		if(currentAction.StopsOnGrounded)
		{
			while(true)
			{
				if(randy.isGrounded)
				{
					break;
				}
				yield return new WaitForFixedUpdate();
			}
		}

		processNextAction();
	}

	/// <summary>
	/// Turns one scripted action into calls on the character's input object. direccionAccion is
	/// resolved to a heading first; HaciaRandall and any other unmatched value keep the default
	/// HeadingRight.
	/// </summary>
	void sendToInput (InputAction ActionType, float seconds = 0, ActionHeading direccionAccion = ActionHeading.HaciaRandall, int wonkieID = 0)
	{
		HeadingState direccion = HeadingState.HeadingRight;
		switch (direccionAccion) {
		case ActionHeading.Derecha:
			direccion = HeadingState.HeadingRight;
			break;
		case ActionHeading.Izquierda:
			direccion = HeadingState.HeadingLeft;
			break;
		// Reads the character's facing: direction 1 gives right, any other value left.
		case ActionHeading.DireccionActual:
			direccion = HeadingState.HeadingLeft;
			if (randy.direction == 1) {
				direccion = HeadingState.HeadingRight;
			}
			break;
		// Reverse of DireccionActual: direction 1 gives left, anything else right.
		case ActionHeading.DireccionOpuesta:
			direccion = HeadingState.HeadingRight;
			if (randy.direction == 1) {
				direccion = HeadingState.HeadingLeft;
			}
			break;
		default:
			break;
		}

		InputControlObject IControl = randy.IObj;
		float tiempoBase = 0f;
		// Walk stays held only for a walk variant and BackWalk only for BackWalk; any other action
		// releases them first, so two walk modes never overlap.
		if(ActionType != InputAction.Walk && ActionType != InputAction.WalkLeft && ActionType != InputAction.WalkRight)
		{
			IControl.SetButtonStatus(InputAction.Walk, false, HeadingState.HeadingZero);
		}
		if(ActionType != InputAction.BackWalk)
		{
			IControl.SetButtonStatus(InputAction.BackWalk, false, HeadingState.HeadingZero);
		}
		switch (ActionType) {
		case InputAction.BothAxisStop:
			IControl.SetAxisValue(HeadingState.HeadingZero);
			IControl.SetVerticalAxisValue(UpDownState.ZERO);
			break;
		case InputAction.MoveUpLeft:
			IControl.SetVerticalAxisValue(UpDownState.UP);
			IControl.SetAxisValue(HeadingState.HeadingLeft);
			break;
		case InputAction.MoveUpRight:
			IControl.SetVerticalAxisValue(UpDownState.UP);
			IControl.SetAxisValue(HeadingState.HeadingRight);
			break;
		case InputAction.MoveDownLeft:
			IControl.SetVerticalAxisValue(UpDownState.DOWN);
			IControl.SetAxisValue(HeadingState.HeadingLeft);
			break;
		case InputAction.MoveDownRight:
			IControl.SetVerticalAxisValue(UpDownState.DOWN);
			IControl.SetAxisValue(HeadingState.HeadingRight);
			break;
		case InputAction.VerticalAxisDown:
			IControl.SetVerticalAxisValue(UpDownState.DOWN);
			break;
		case InputAction.VerticalAxisUp:
			IControl.SetVerticalAxisValue(UpDownState.UP);
			break;
		case InputAction.VerticalAxisStop:
			IControl.SetVerticalAxisValue(UpDownState.ZERO);
			break;
		case InputAction.NoButton:
			IControl.SetAxisValue (HeadingState.HeadingZero);
			break;
		case InputAction.AxisMovementLeft:
			IControl.SetAxisValue (HeadingState.HeadingLeft);
			break;
		case InputAction.AxisMovementRight:
			IControl.SetAxisValue (HeadingState.HeadingRight);
			break;
		case InputAction.AxisMovementStop:
			IControl.SetAxisValue (HeadingState.HeadingZero);
			break;
		case InputAction.AxisMovement:
			IControl.SetAxisValue (direccion);
			break;
		case InputAction.Walk:
			IControl.SetButtonStatus (InputAction.Walk, true, direccion);
			break;
		case InputAction.WalkLeft:
			IControl.SetButtonStatus (InputAction.Walk, true, HeadingState.HeadingLeft);
			break;
		case InputAction.WalkRight:
			IControl.SetButtonStatus (InputAction.Walk, true, HeadingState.HeadingRight);
			break;
		case InputAction.BackWalk:
			// BackWalk is held toward the side opposite the resolved heading; e.g. heading left
			// gives a right-held BackWalk.
			if(direccion == HeadingState.HeadingLeft)
			{
				IControl.SetButtonStatus (InputAction.BackWalk, true, HeadingState.HeadingRight);
			} else
			{
				IControl.SetButtonStatus (InputAction.BackWalk, true, HeadingState.HeadingLeft);
			}
			break;
		case InputAction.Wonkie:
			// Both axes are zeroed so the character stands still while the wonkie shows for the
			// given seconds.
			IControl.SetAxisValue(HeadingState.HeadingZero);
			IControl.SetVerticalAxisValue(UpDownState.ZERO);
			randy.showWonkie(seconds, 0, wonkieID);
			break;
		default:
			// Any other action is a timed button press counted in frames at 60 per second; e.g.
			// 0.5 s gives 30 frames, and the cast truncates 0.51 s to 30.
			int frameCount = (int)(seconds * 60);
			IControl.SetButtonDown (ActionType, frameCount, HeadingState.HeadingZero, UpDownState.ZERO);
			break;
		}
	}
}

[System.Serializable]
public class AccionMovimientoRandy
{
	public InputAction ActionType;
	public int WonkieID;
	public bool StartCountingOnMaxSpeed;
	public float SecondsDelayForStart;
	public bool StopsOnGrounded;
	public ActionHeading DireccionParaAccion = ActionHeading.HaciaRandall;
	/// <summary>
	/// Also how long procesando waits before the next action; at the default 0.5 s a button press
	/// lasts 30 frames.
	/// </summary>
	public float SecondsForAction = 0.5f;
}

[System.Serializable]
public class SerieAcciones
{
	public List<AccionMovimientoRandy> acciones;
	/// <summary>
	/// Minimum length of the series in seconds, counted by tiempoSerie from the series start.
	/// </summary>
	public float segundosAccion;
}
