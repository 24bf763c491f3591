/*
 * Runs the Lavaman boss fight after InitAll is called. initActions stops the ceiling
 * flamethrowers, waits until EncounterController lists an enemy, caches that first enemy's
 * components and sets isActive. From then on, FixedUpdate starts three flag-guarded coroutines:
 * procesaFuegoTecho when the player grabs a ledge, MoveFire when the boss behaviour sets
 * CanMoveFire, and processPlatform when it sets CanLowerPlatform. The processing flags keep each
 * coroutine from overlapping itself and keep the ceiling fire from starting while either other
 * process runs. StartFirePillar, reached through the static Instance, shows a pillar effect for a
 * fixed time.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EncounterLavamanController : MonoBehaviour
{
	/// <summary>
	/// Delay after a ledge grab before the ceiling fire checks whether the player is still hanging.
	/// </summary>
	public float 				timeOnLedgeToStartFire;
	public float 				timeFireIsOn;
	/// <summary>
	/// True from the start of procesaFuegoTecho until it ends; it blocks another ceiling-fire run.
	/// </summary>
	private bool 				fuegoTechoEnProceso;
	public List<Lanzallamas> 	lanzallamasTecho;
	public List<TriggerPlataformaLavaman>		PlatformCollection;
	private GameObject 			_lavamanGO;
	private EnemyStateControllerBase botLavaman;
	private bossReactionController _reactionController;
	private LavamanBehaviour 	_lavamanBehaviour;
	private LavamanEventsAnimator 	_lavamanEventsAnimator;

	public GameObject 			FuegoLavaman;
	public float 				fuegoLavamanLowYPos;
	public float 				fuegoLavamanUpYPos;
	/// <summary>
	/// Number of physics steps taken by each rise and each fall of FuegoLavaman.
	/// </summary>
	public float 				FramesToMove;
	public float 				SecondsPause;
	public float 				SecondsDelayInit;
	/// <summary>
	/// Number of stations the assigned platform must visit before the vulnerable phase ends.
	/// </summary>
	public int 					StopAtStation = 2;
	public float 				SegundosParaIniciarSprinkler = 7f;
	public float 				SegundosSprinklerActivo = 4f;
	public GameObject 			fxFirePillarExtended;
	public float 				FirePillarActiveSeconds = 3f;
	private bool 				_firePillarStarted;
	/// <summary>
	/// FixedUpdate does nothing until initActions finishes, and it stops for good once the boss's
	/// life reaches zero.
	/// </summary>
	private bool 				isActive;
	private bool 				_processingPlatform;
	private bool 				_processingMovingFire;

	/// <summary>
	/// Set in Awake, so the most recently awakened controller is the one reached.
	/// </summary>
	public static EncounterLavamanController Instance;

	void Awake() {
		Instance = this;
	}

	#region Public Methods

	public void InitAll ()
	{
		StartCoroutine ("initActions");
	}

	#endregion

	IEnumerator initActions ()
	{
		// Waits 0.1 s before stopping the flames and clearing the process flags.
		yield return new WaitForSeconds (0.1f);
		fuegoTechoEnProceso = false;

		for (int i = 0; i < lanzallamasTecho.Count; i++) {
			lanzallamasTecho [i].StopFlame ();
		}

		_processingPlatform = false;
		_processingMovingFire = false;

		while (true) {
			// Polls until at least one enemy is listed, then waits one more physics step before
			// using it.
			if (EncounterController.Instance.enemyCollection.Count > 0) {
				yield return new WaitForFixedUpdate ();
				break;
			}

			yield return new WaitForFixedUpdate ();
		}

		// The boss is always taken as the first listed enemy.
		botLavaman = EncounterController.Instance.enemyCollection [0].GetComponent<EnemyStateControllerBase> ();
		_lavamanEventsAnimator = botLavaman.bodyController.anim.transform.GetComponent<LavamanEventsAnimator> ();
		// Restores the animator's scale to 1, which processPlatform sets to zero when the boss
		// ends a reaction with no life left.
		_lavamanEventsAnimator.transform.localScale = new Vector3 (1f, 1f, 1f);
		_lavamanBehaviour = botLavaman.GetComponent<LavamanBehaviour> ();
		_lavamanBehaviour.SensorScript.gameObject.SetActive (true);
		_reactionController = botLavaman.bodyController.GetComponent<bossReactionController> ();
		_lavamanGO = botLavaman.GetComponent<LavamanBehaviour> ().CentroLavaman.gameObject;

		isActive = true;
	}

	IEnumerator  MoveFire ()
	{
		yield return new WaitForSeconds (SecondsDelayInit);

		//Subiendo
		float frame = 0.0f;
		// Per-step offset. For example, positions 0 and 10 with FramesToMove 20 give 0.5 per step.
		float movSegment = (fuegoLavamanUpYPos - fuegoLavamanLowYPos) / FramesToMove;
		Vector3 pos = FuegoLavaman.transform.localPosition;

		while (true) {
			// On the last step the position snaps to the exact target, discarding any accumulated
			// float error.
			if (frame >= FramesToMove) {
				pos.y = fuegoLavamanUpYPos;
				FuegoLavaman.transform.localPosition = pos;
				break;
			}

			pos.y	+= movSegment;
			FuegoLavaman.transform.localPosition = pos;
 
			yield return new WaitForFixedUpdate ();
			++frame;
		}

		yield return new WaitForSeconds (SecondsPause);
		frame = 0.0f;
		// StopSuperBlast is set after the pause at the top, before the descent starts.
		_lavamanBehaviour.StopSuperBlast = true;

		//Bajando
		while (true) {
			if (frame >= FramesToMove) {
				pos.y = fuegoLavamanLowYPos;
				FuegoLavaman.transform.localPosition = pos;
				break;
			}
			
			pos.y	-= movSegment;
			FuegoLavaman.transform.localPosition = pos;
			
			yield return new WaitForFixedUpdate ();
			++frame;
		}

		// Clearing this allows both the next MoveFire and the ceiling fire to start again.
		_processingMovingFire = false;
	}

	private void LavamanFireStatus(bool active) {
		for (int i = 0; i < _lavamanBehaviour.ListaFuegos.Count; i++) {
			_lavamanBehaviour.ListaFuegos[i].SetActive(active);
		}
	}

	IEnumerator procesaFuegoTecho ()
	{
		// The ledge is checked only once, after the delay. If the player has let go, no flame
		// starts, but the flag is still cleared below.
		yield return new WaitForSeconds (timeOnLedgeToStartFire);
		
		if (EncounterController.Instance.ThePlayerController.ledgeGrabbed) {
			for (int i = 0; i < lanzallamasTecho.Count; i++) {
				lanzallamasTecho [i].StartFlame ();
			}
			
			yield return new WaitForSeconds (timeFireIsOn);
			
			for (int i = 0; i <lanzallamasTecho.Count; i++) {
				lanzallamasTecho [i].StopFlame ();
			}
			
		}
		
		fuegoTechoEnProceso = false;
	}

	void FixedUpdate ()
	{
		if (!isActive) {
			return;
		}

		// The ceiling fire starts only while neither the platform phase nor the moving fire is
		// running.
		if (!_processingPlatform && !_processingMovingFire && !fuegoTechoEnProceso && EncounterController.Instance.ThePlayerController.ledgeGrabbed) {
			fuegoTechoEnProceso = true;
			StartCoroutine ("procesaFuegoTecho");
		}

		// A life value in (-1000, 0] ends the fight logic: the sensor is turned off and
		// FixedUpdate goes inactive.
		if (botLavaman.LifeGauge.CurrentValue > -1000f && botLavaman.LifeGauge.CurrentValue <= 0f) {
			_lavamanBehaviour.SensorScript.gameObject.SetActive(false);
			isActive = false;
			return;
		}

		// CanMoveFire is consumed here, so one request starts exactly one movement.
		if ( _lavamanBehaviour.CanMoveFire && !_processingMovingFire) {
			_processingMovingFire = true;
			_lavamanBehaviour.CanMoveFire = false;
			StartCoroutine("MoveFire");
		}

		if (!_processingPlatform && _lavamanBehaviour.CanLowerPlatform) {
			_lavamanBehaviour.CanLowerPlatform = false;
			_processingPlatform = true;
			StartCoroutine("processPlatform");
		}
	}

	/// <summary>
	/// Vulnerable phase: the boss's fires go out and its sensor becomes hittable. The first listed
	/// platform trigger overlapping the boss centre is chosen, and its platform is switched on
	/// after SegundosParaIniciarSprinkler. From station 1 the fires return and hits stop counting.
	/// At StopAtStation the platform stops and the boss reacts. The phase ends in death or a return
	/// to EnemyActive.
	/// </summary>
	IEnumerator processPlatform ()
	{
		TriggerPlataformaLavaman trigger = null;
		LavamanFireStatus (false);
		botLavaman.bodyController.anim.SetTrigger ("LavamanVulnerable");
		_lavamanBehaviour.SensorScript.Activated = false;
		_lavamanBehaviour.SensorScript.CanBeHitted = true;

		// Platforms are checked in list order, and the first overlap wins.
		for (int i = 0; i < PlatformCollection.Count; i++) {
			if(EncounterController.Instance.ObjectsColliding(PlatformCollection[i].gameObject,_lavamanGO)) {
				trigger = PlatformCollection[i];
				break;
			}
		}

		bool fuegosActivos = false;
		yield return new WaitForSeconds (SegundosParaIniciarSprinkler);
		trigger.AssignedPlatform.encendido = true;

		while (true) {

			if(trigger.AssignedPlatform.TotalEstacionesVisitadas == 1 && !fuegosActivos) {
				fuegosActivos = true;
				_lavamanBehaviour.SensorScript.CanBeHitted = false;
				LavamanFireStatus (true);
			}

			// With StopAtStation at 2, station 1 restores the fires and station 2 ends the phase.
			if(trigger.AssignedPlatform.TotalEstacionesVisitadas == StopAtStation) {
				trigger.AssignedPlatform.encendido = false;
				_reactionController.ReactivateBoss = true;
				
				while (true) {

					// Waits for the boss reaction to finish; if the boss has no life left, its
					// animator is hidden by a zero scale.
					if(!_reactionController.DoingReaction) {
						if(botLavaman.bodyController.LifeGauge.CurrentValue <= 0f) {
							botLavaman.bodyController.anim.transform.localScale = Vector3.zero;
						}

						break;
					}
					yield return new WaitForFixedUpdate ();
				}

				_processingPlatform = false;

				break;
			}
			
			yield return new WaitForFixedUpdate ();

		}

		botLavaman.bodyController.anim.SetTrigger ("LavamanVulnerableOut");


		// A boss with no life left is killed here and the rest of the coroutine is skipped.
		if(botLavaman.LifeGauge.CurrentValue <= 0f) {
			botLavaman.CanDie = false;
			botLavaman.Die();
			yield break;
		}

		// After 0.75 s the sensor's coroutines stop, it becomes unhittable, and the boss returns
		// to EnemyActive.
		yield return new WaitForSeconds (0.75f);
		_lavamanBehaviour.SensorScript.ActivateInvisibility ();
		botLavaman.SetGeneralState (AwarenessLevel.EnemyActive);
		_lavamanBehaviour.flagAccion = false;
		_lavamanBehaviour.SensorScript.Activated = false;
	}

	public void StartFirePillar ()
	{
		// Calls are ignored while the pillar effect is showing.
		if (_firePillarStarted) {
			return;
		}

		StartCoroutine ("firePillarTimeOut");
	}

	IEnumerator firePillarTimeOut ()
	{
		// The pillar appears 0.7 s after the call and stays for FirePillarActiveSeconds.
		yield return new WaitForSeconds (0.7f);
		_firePillarStarted = true;
		fxFirePillarExtended.SetActive (true);
		yield return new WaitForSeconds (FirePillarActiveSeconds);
		fxFirePillarExtended.SetActive (false);
		_firePillarStarted = false;
	}
}
