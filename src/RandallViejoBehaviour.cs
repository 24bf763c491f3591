/*
 * Drives an old-Randall boss. Once the encounter wakes it, it wanders by raycasting for walls.
 * After a random delay it shields itself, teleports to a grid point, and either summons the next
 * enemy wave or, when more than four enemies exist, runs one of three attack variants, then rests
 * and wanders again. Coroutines start each other by name and hand off through boolean flags
 * (activatingShield, teleporting, summoningEnemies, atacando) that the waiting coroutine polls
 * every fixed step. A separate watcher plays a scripted death sequence once the life gauge drops
 * into a low band.
 */
using System;
using System.Collections;
using DarkTonic.MasterAudio;
using UnityEngine;

/// <summary>
/// Per-side cooldown flags for the wandering raycasts: true means a wall hit on that side may still
/// trigger a turn; all four start true.
/// </summary>
[Serializable]
public class RayFlagsCollection
{
	private bool leftSide = true;
	private bool upSide = true;
	private bool rightSide = true;
	private bool downSide = true;

	public bool Left {
		get
		{
			return leftSide;
		}
		set
		{
			leftSide = value;
		}
	}

	public bool Up {
		get
		{
			return upSide;
		}
		set
		{
			upSide = value;
		}
	}

	public bool Right {
		get
		{
			return rightSide;
		}
		set
		{
			rightSide = value;
		}
	}

	public bool Down {
		get
		{
			return downSide;
		}
		set
		{
			downSide = value;
		}
	}
}

public class RandallViejoBehaviour : MonoBehaviour
{
	/// <summary>
	/// Sound and wonkie ids below are passed unchanged to MasterAudio and sendToInput.
	/// </summary>
	private const string SOUND_SIERRA = "laser_loop_sierra_";

	private const string SONIDO_STAND = "1-BOSS-viejosilla_standLevel2";

	private const string SONIDO_ESCUDO = "1-BOSS-viejosilla_escudo";

	private const string SONIDO_ESFERA_ENERGIA = "2-BOSS-viejosilla_esferaenergia";

	private const string SONIDO_INVOCACIONES = "2-BOSS-viejosilla_invocaenemigos2_Sencillo";

	private const string SONIDO_TELEKINESIS = "5-BOSS-viejosilla_telequinesis ";

	private const string SONIDO_CANSADO = "5-BOSS-viejosilla_standcansado";

	private const string SONIDO_POSESION = "3-BOSS-viejosilla_posesion";

	private const int WONKIE_ESCUDO = 1;

	private const int WONKIE_ESFERA_ENERGIA = 2;

	private const int WONKIE_INVOCACION = 3;

	private const int WONKIE_TELEKINESIS = 4;

	private const int WONKIE_CANSADO = 5;

	private const string VERTICAL = "vertical";

	private const string HORIZONTAL = "horizontal";

	/// <summary>
	/// Axis values written to the body's input object; IZQUIERDA/ABAJO and DERECHA/ARRIBA share -1
	/// and 1 because they apply to different axes.
	/// </summary>
	private const int NO = 0;

	private const int IZQUIERDA = -1;

	private const int DERECHA = 1;

	private const int ABAJO = -1;

	private const int ARRIBA = 1;

	/// <summary>
	/// Sentinel outside -1..1 meaning "leave this axis as it is"; startMoving skips writing an axis
	/// that receives it.
	/// </summary>
	private const int MISMA_DIRECCION = 2;

	public GameObject senialeticaViejoMareado;

	private EnemyControllerBasico enemyController;

	/// <summary>
	/// Created in Start, which Unity runs after OnEnable; empezarComportamiento first waits 0.3 s,
	/// so movingAround reads it only after it exists.
	/// </summary>
	private RayFlagsCollection flagCollection;

	/// <summary>
	/// Not cleared by reset, so the 1→2→3 attack cycle carries over when the component is disabled
	/// and re-enabled.
	/// </summary>
	private Ataques ataqueActual;

	private GameObject sierraIzquierda;

	private GameObject sierraDerecha;

	public GameObject fxEscudoViejoRandall;

	private TeleportGrid myTeleportGrid;

	private bool activatingShield;

	private bool dyingPosition;

	private bool teleporting;

	private bool atacando;

	public StunBallRadius stunBall;

	public bool stunFinished;

	private int currentWaveId;

	public EncounterWaveObject[] enemyWaves;

	private bool summoningEnemies;

	public float timeMovingBeforeAttack = 5f;

	/// <summary>
	/// Offset from the player used by calculateDesiredPos; x also sets the leftward ray length (x +
	/// 2).
	/// </summary>
	public Vector3 idealDistanceToAttack = new Vector3(13f, 8f, 0f);

	/// <summary>
	/// Seconds a side stays blocked after triggering a turn, enforced by deactivateSide.
	/// </summary>
	private float minTimeToChangeDir = 2.5f;

	public float restingTime = 4f;

	public string projectileName = "CarceleroBomb";

	public float tiempoDeEfectosEnRandall = 5f;

	/// <summary>
	/// Duration of each saw tween, also used as the delay before the saw sound is stopped.
	/// </summary>
	private float tiempoSierras = 1f;

	private void Start()
	{
		flagCollection = new RayFlagsCollection();
		ataqueActual = Ataques.Ataque1;
	}

	private void OnEnable()
	{
		enemyController = GetComponent<EnemyControllerBasico>();
		// A negative x scale mirrors the animation so the boss faces the other way; reset applies
		// the same scale.
		if (enemyController.bodyController)
		{
			enemyController.bodyController.anim.transform.localScale = new Vector3(-1f, 1f, 1f);
		}
		StartCoroutine(empezarComportamiento());
	}

	/// <summary>
	/// Returns shared state to idle: shield off, saws hidden, stun ball reset, wave index back to
	/// 0, flags cleared, player colour restored, dizzy sign hidden.
	/// </summary>
	private void reset()
	{
		setShield(false);
		finishAttack2();
		currentWaveId = 0;
		teleporting = false;
		enemyController.bodyController.anim.transform.localScale = new Vector3(-1f, 1f, 1f);
		summoningEnemies = false;
		atacando = false;
		stunFinished = false;
		EncounterController.Instance.ThePlayerController.gameObject.GetComponent<ReactionManager>().ResetColor();
		senialeticaViejoMareado.SetActive(false);
	}

	private void OnDisable()
	{
		// Every behaviour loop is a coroutine, so stopping them all ends movement, attack and
		// death watching before reset clears their flags.
		StopAllCoroutines();
		reset();
	}

	/// <summary>
	/// Scripted death: freezes the player and the other enemies, teleports the boss to the grid
	/// centre, then kills the remaining enemies one at a time until only one is left, then plays
	/// the final explosion.
	/// </summary>
	private IEnumerator dyingProcess()
	{
		myTeleportGrid.KillAllLaser();
		EncounterController.Instance.currentEncounterObject.SetAllEnemiesIdle(null);
		EncounterController.Instance.ThePlayerController.PLAYERCONTROLLED = false;
		EncounterController.Instance.ThePlayerController.myHurtBox.SetActive(false);
		EncounterController.Instance.ThePlayerController.IObj.ResetController();
		// Makes teleportToAttackPos aim at the grid's own position and keeps the shield effect
		// hidden on arrival.
		dyingPosition = true;
		StartCoroutine("teleportToAttackPos");
		yield return new WaitForSeconds(2f);
		enemyController.bodyController.anim.SetTrigger("OldRandallDead");
		// First pass kills every controlled enemy except this boss class at once.
		for (int i = 0; i < EncounterController.Instance.ControlledEnemyCollection.Count; i++)
		{
			EnemyStateControllerBase enemy = EncounterController.Instance.ControlledEnemyCollection[i].GetComponent<EnemyStateControllerBase>();
			if (enemy.MyClass != EnemyClass.EnemigoRandallViejo)
			{
				enemy.Die();
			}
		}
		// Each time the fixed-step counter reaches 1.2 s, the shake plays, a sound plays and the
		// first non-boss enemy in enemyCollection dies. With three such enemies left this takes
		// about 3.6 s.
		float secondsInterno = 0f;
		while (true)
		{
			if (secondsInterno >= 1.2f)
			{
				secondsInterno = 0f;
				EncounterController.Instance.DoTheShake(ShakeIntensity.Hard);
				MasterAudio.PlaySound("explosion-final", 1f);
				for (int j = 0; j < EncounterController.Instance.enemyCollection.Count; j++)
				{
					EnemyStateControllerBase enemy = EncounterController.Instance.enemyCollection[j].GetComponent<EnemyStateControllerBase>();
					if (enemy.MyClass != EnemyClass.EnemigoRandallViejo)
					{
						enemy.Die();
						break;
					}
				}
			}
			// Ends when one entry remains in enemyCollection; the loop has no other exit.
			if (EncounterController.Instance.enemyCollection.Count == 1)
			{
				break;
			}
			yield return new WaitForFixedUpdate();
			secondsInterno += Time.fixedDeltaTime;
		}
		myTeleportGrid.explosionFinalControl.SetActive(true);
		myTeleportGrid.animacionFinal.SetTrigger("TheEnd");
		// 16 rounds with 0.2 s gaps give about 3.2 s of explosions, followed by a 1.5 s pause
		// before DieSpecial.
		int ciclos = 0;
		while (true)
		{
			if (ciclos >= 16)
			{
				break;
			}
			ciclos++;
			MasterAudio.PlaySound("explosion-final", 1f);
			EncounterController.Instance.DoTheShake(ShakeIntensity.Hard);
			yield return new WaitForSeconds(0.2f);
		}
		yield return new WaitForSeconds(1.5f);
		enemyController.DieSpecial();
		yield return null;
	}

	/// <summary>
	/// Polls the life gauge each fixed step. A value in (-10, 13], for example 12, cancels every
	/// other coroutine and starts dyingProcess; a value of 14 or of -10 keeps waiting.
	/// </summary>
	private IEnumerator checkForDeath()
	{
		while (true)
		{
			if (enemyController.bodyController.LifeGauge.CurrentValue > -10f && enemyController.bodyController.LifeGauge.CurrentValue <= 13f)
			{
				// StopAllCoroutines also stops movement and attack loops, so reset is needed to
				// undo the shield, saws and stun ball they may have left active.
				StopAllCoroutines();
				reset();
				StartCoroutine("dyingProcess");
				break;
			}
			yield return new WaitForFixedUpdate();
		}
	}

	/// <summary>
	/// Waits until the controller is enabled and has left the SENSORIAL_CONCIENTIOUS state, then
	/// looks up scene objects by name and starts wandering and the attack timer.
	/// </summary>
	private IEnumerator empezarComportamiento()
	{
		yield return new WaitForSeconds(0.3f);
		while (!enemyController.isActiveAndEnabled)
		{
			yield return new WaitForFixedUpdate();
		}
		while (enemyController.generalState == AwarenessLevel.SENSORIAL_CONCIENTIOUS)
		{
			yield return new WaitForFixedUpdate();
		}
		StartCoroutine("checkForDeath");
		myTeleportGrid = GameObject.Find("EnemigoViejoGridTeleport").GetComponent<TeleportGrid>();
		myTeleportGrid.KillAllLaser();
		enemyController.SetGeneralState(AwarenessLevel.Communicating);
		sierraIzquierda = GameObject.Find("ViejoSawLeft");
		if (sierraIzquierda)
		{
			// The saw objects stored are their "Sphere" children; when a saw root is missing the
			// field stays null and mostrarSierras/ocultarSierras do nothing.
			sierraIzquierda = sierraIzquierda.transform.FindChild("Sphere").gameObject;
		}
		sierraDerecha = GameObject.Find("ViejoSawRight");
		if (sierraDerecha)
		{
			sierraDerecha = sierraDerecha.transform.FindChild("Sphere").gameObject;
		}
		startMoving(NO, IZQUIERDA);
		StartCoroutine("startCountingForAttack");
	}

	/// <summary>
	/// Sets the given axes, plays the stand sound and starts a new movingAround pass; movingAround
	/// calls this again when it ends, so wandering is a chain of short passes.
	/// </summary>
	public void startMoving(int verticalDir = MISMA_DIRECCION, int horizontalDir = MISMA_DIRECCION)
	{
		if (verticalDir != MISMA_DIRECCION)
		{
			moveToVerticalDir(verticalDir);
		}
		if (horizontalDir != MISMA_DIRECCION)
		{
			moveToHorizontalDir(horizontalDir);
		}
		MasterAudio.PlaySound(SONIDO_STAND);
		StartCoroutine("movingAround");
	}

	/// <summary>
	/// One wandering pass of at most timeMoving seconds. Rays check left, right, up and down in
	/// that order, and the first wall tagged "Construccion" on a side whose flag is still true
	/// picks the next direction. Without a hit, the vertical axis stops after 1 s and the
	/// horizontal one is kept.
	/// </summary>
	private IEnumerator movingAround()
	{
		float leftDist = 10f;
		float upDist = 20f;
		float rightDist = 10f;
		float downDist = 20f;
		float timeMoving = 1f;
		float timeMovingCounter = 0f;
		int verticalDir = 0;
		int horizontalDir = 0;
		LayerMask mask = -201327621;
		while (true)
		{
			Vector3 actualPos = enemyController.bodyController.transform.position;
			RaycastHit hitleft;
			RaycastHit hit;
			RaycastHit hitdown;
			// Wall on the left: head right, with a random vertical direction unless a wall above
			// forces down or a wall below forces up. The flag stops this side from firing again
			// for minTimeToChangeDir.
			if (Physics.Raycast(actualPos, Vector3.left, out hitleft, leftDist, mask) && hitleft.collider.tag.Equals("Construccion") && flagCollection.Left)
			{
				flagCollection.Left = false;
				StartCoroutine("deactivateSide", RayDirection.left);
				verticalDir = getRandomDir();
				horizontalDir = DERECHA;
				if (Physics.Raycast(actualPos, Vector3.up, out hit, upDist, mask) && hit.collider.tag.Equals("Construccion"))
				{
					verticalDir = ABAJO;
					break;
				}
				if (Physics.Raycast(actualPos, Vector3.down, out hitdown, downDist, mask) && hitdown.collider.tag.Equals("Construccion"))
				{
					verticalDir = ARRIBA;
					break;
				}
				break;
			}
			RaycastHit hitright;
			if (Physics.Raycast(actualPos, Vector3.right, out hitright, rightDist, mask) && hitright.collider.tag.Equals("Construccion") && flagCollection.Right)
			{
				flagCollection.Right = false;
				StartCoroutine("deactivateSide", RayDirection.right);
				verticalDir = getRandomDir();
				horizontalDir = IZQUIERDA;
				if (Physics.Raycast(actualPos, Vector3.up, out hit, upDist, mask) && hit.collider.tag.Equals("Construccion"))
				{
					verticalDir = ABAJO;
					break;
				}
				if (Physics.Raycast(actualPos, Vector3.down, out hitdown, downDist, mask) && hitdown.collider.tag.Equals("Construccion"))
				{
					verticalDir = ARRIBA;
					break;
				}
				break;
			}
			// Up and down hits only reverse the vertical axis and keep the horizontal one via
			// MISMA_DIRECCION.
			if (Physics.Raycast(actualPos, Vector3.up, out hit, upDist, mask) && hit.collider.tag.Equals("Construccion") && flagCollection.Up)
			{
				flagCollection.Up = false;
				StartCoroutine("deactivateSide", RayDirection.up);
				verticalDir = ABAJO;
				horizontalDir = MISMA_DIRECCION;
				break;
			}
			if (Physics.Raycast(actualPos, Vector3.down, out hit, downDist, mask) && hit.collider.tag.Equals("Construccion") && flagCollection.Down)
			{
				flagCollection.Down = false;
				StartCoroutine("deactivateSide", RayDirection.down);
				verticalDir = ARRIBA;
				horizontalDir = MISMA_DIRECCION;
				break;
			}
			if (timeMovingCounter >= timeMoving)
			{
				verticalDir = NO;
				horizontalDir = MISMA_DIRECCION;
				break;
			}
			yield return new WaitForFixedUpdate();
			timeMovingCounter += Time.fixedDeltaTime;
		}
		// Runs after every break, so the next pass starts with the chosen axes.
		startMoving(verticalDir, horizontalDir);
	}

	public void moveToDirection(int verticalDir, int horizontalDir)
	{
		moveToVerticalDir(verticalDir);
		moveToHorizontalDir(horizontalDir);
	}

	public void stopMovement()
	{
		moveToVerticalDir(0);
		moveToHorizontalDir(0);
	}

	public void moveToVerticalDir(int verticalDir)
	{
		enemyController.bodyController.IObj.VerticalAxisValue = verticalDir;
	}

	public void moveToHorizontalDir(int horizontalDir)
	{
		enemyController.bodyController.IObj.HorizontalAxisValue = horizontalDir;
	}

	/// <summary>
	/// Reseeds from the whole-second time, so calls within the same second return the same value.
	/// Integer Random.Range excludes its upper bound, so this yields -1 or 0.
	/// </summary>
	public int getRandomDir()
	{
		UnityEngine.Random.seed = (int)Time.time;
		return UnityEngine.Random.Range(-1, 1);
	}

	/// <summary>
	/// Reads the current axis value truncated to int: -1 gives 1, 1 gives -1, 0 gives getRandomDir,
	/// and any other value gives 0. A value of 0.5 truncates to 0 and takes the random branch.
	/// </summary>
	public int getOpositeDir(string axis)
	{
		int result = 0;
		int v = (!axis.Equals(VERTICAL)) ? (int)enemyController.bodyController.IObj.HorizontalAxisValue : (int)enemyController.bodyController.IObj.VerticalAxisValue;
		switch (v)
		{
		case 0:
			result = getRandomDir();
			break;
		case -1:
			result = 1;
			break;
		case 1:
			result = -1;
			break;
		default:
			result = 0;
			break;
		}
		return result;
	}

	/// <summary>
	/// After minTimeToChangeDir seconds, sets the side's flag back to true through deactivateFlag,
	/// so that side can steer again.
	/// </summary>
	private IEnumerator deactivateSide(RayDirection dir)
	{
		float seconds = 0f;
		while (true)
		{
			if (seconds >= minTimeToChangeDir)
			{
				deactivateFlag(dir);
				break;
			}
			yield return new WaitForFixedUpdate();
			seconds += Time.fixedDeltaTime;
		}
	}

	public void deactivateFlag(RayDirection dir)
	{
		switch (dir)
		{
		case RayDirection.left:
			flagCollection.Left = true;
			break;
		case RayDirection.up:
			flagCollection.Up = true;
			break;
		case RayDirection.right:
			flagCollection.Right = true;
			break;
		case RayDirection.down:
			flagCollection.Down = true;
			break;
		}
	}

	/// <summary>
	/// Waits timeMovingBeforeAttack seconds, then raises attackProbability by one each fixed step
	/// and attacks once it reaches a 1..99 roll. The first check uses 0 and cannot pass; a roll of
	/// 40 passes about 40 steps later.
	/// </summary>
	private IEnumerator startCountingForAttack()
	{
		float seconds = 0f;
		int attackProbability = 0;
		while (true)
		{
			if (seconds >= timeMovingBeforeAttack)
			{
				// Reseeding every step from whole seconds repeats the same roll within a second.
				UnityEngine.Random.seed = (int)Time.time;
				if (attackProbability >= UnityEngine.Random.Range(1, 100))
				{
					StartCoroutine("startAttacking");
					break;
				}
				attackProbability++;
			}
			yield return new WaitForFixedUpdate();
			seconds += Time.fixedDeltaTime;
		}
	}

	/// <summary>
	/// Full attack cycle: shield, stop wandering, teleport, summon or attack, show the dizzy sign,
	/// drop the shield, rest, then resume wandering and restart the attack timer. Each wait loop
	/// polls a flag cleared by the coroutine it started.
	/// </summary>
	private IEnumerator startAttacking()
	{
		StartCoroutine("activateShield");
		while (activatingShield)
		{
			yield return new WaitForFixedUpdate();
		}
		// Stopping by name works because movingAround is always started by name.
		StopCoroutine("movingAround");
		stopMovement();
		yield return new WaitForSeconds(1f);
		StartCoroutine("teleportToAttackPos");
		while (teleporting)
		{
			yield return new WaitForFixedUpdate();
		}
		MasterAudio.PlaySound(SONIDO_INVOCACIONES);
		// The 0.4 s pause before summoning lets the summon wonkie play first.
		enemyController.sendToInput(InputAction.Wonkie, 1f, false, ActionHeading.HaciaRandall, WONKIE_INVOCACION);
		yield return new WaitForSeconds(0.4f);
		summoningEnemies = true;
		StartCoroutine("startSummoningEnemies");
		while (summoningEnemies)
		{
			yield return new WaitForFixedUpdate();
		}
		yield return new WaitForSeconds(0.2f);
		senialeticaViejoMareado.SetActive(true);
		// Waiting on the coroutine directly ensures the shield is off before the rest phase.
		yield return StartCoroutine(deactivateShield());
		yield return new WaitForSeconds(0.3f);
		MasterAudio.PlaySound(SONIDO_CANSADO);
		enemyController.bodyController.showWonkie(-1f, 0f, WONKIE_CANSADO);
		float seconds = 0f;
		// For restingTime seconds the vertical-down input is sent every step; afterwards both axes
		// stop and the wonkie is cancelled.
		while (true)
		{
			if (seconds >= restingTime)
			{
				enemyController.sendToInput(InputAction.BothAxisStop, 0f, false, ActionHeading.HaciaRandall, 0);
				enemyController.bodyController.cancelWonkie();
				break;
			}
			enemyController.sendToInput(InputAction.VerticalAxisDown, 0f, false, ActionHeading.HaciaRandall, 0);
			yield return new WaitForFixedUpdate();
			seconds += Time.fixedDeltaTime;
		}
		senialeticaViejoMareado.SetActive(false);
		startMoving(NO, IZQUIERDA);
		StartCoroutine("startCountingForAttack");
	}

	/// <summary>
	/// Clears activatingShield only after the 0.5 s wonkie, which is what startAttacking waits on.
	/// </summary>
	private IEnumerator activateShield()
	{
		activatingShield = true;
		MasterAudio.PlaySound(SONIDO_ESCUDO);
		enemyController.sendToInput(InputAction.Wonkie, 1f, false, ActionHeading.HaciaRandall, WONKIE_ESCUDO);
		yield return new WaitForSeconds(0.5f);
		setShield(true);
		activatingShield = false;
	}

	private IEnumerator deactivateShield()
	{
		MasterAudio.PlaySound(SONIDO_CANSADO);
		enemyController.sendToInput(InputAction.Wonkie, 2f, false, ActionHeading.HaciaRandall, WONKIE_CANSADO);
		yield return new WaitForSeconds(0.2f);
		setShield(false);
	}

	/// <summary>
	/// Shield on disables the hurt box and sets invincibility; off reverses both.
	/// </summary>
	public void setShield(bool value)
	{
		fxEscudoViejoRandall.SetActive(value);
		enemyController.bodyController.myHurtBox.SetActive(!value);
		enemyController.bodyController.IsInvencible = value;
	}

	/// <summary>
	/// Teleport of about 1.5 s: effect at the start point, hide by zero scale, effect at the
	/// target, move, then restore the saved scale. teleporting stays true throughout.
	/// </summary>
	private IEnumerator teleportToAttackPos()
	{
		teleporting = true;
		GameObject efecto = Singleton<PoolFXManager>.Instance.GetPooledObject("EfectoTeleporterEnemigos");
		efecto.transform.position = enemyController.body.transform.position;
		efecto.SetActive(true);
		Vector3 desiredPos;
		if (dyingPosition)
		{
			desiredPos = myTeleportGrid.transform.position;
		}
		else
		{
			desiredPos = myTeleportGrid.getGridPosition();
		}
		enemyController.sendToInput(InputAction.Wonkie, 1f, false, ActionHeading.HaciaRandall, 17);
		yield return new WaitForSeconds(0.5f);
		// The scale is saved here because it may be mirrored (-1 on x); restoring it keeps the
		// facing.
		Vector3 originalScale = enemyController.bodyController.anim.transform.localScale;
		enemyController.bodyController.anim.transform.localScale = Vector3.zero;
		fxEscudoViejoRandall.SetActive(false);
		yield return new WaitForSeconds(0.5f);
		GameObject efecto2 = Singleton<PoolFXManager>.Instance.GetPooledObject("EfectoTeleporterEnemigos");
		efecto2.transform.position = desiredPos;
		efecto2.SetActive(true);
		yield return new WaitForSeconds(0.4f);
		enemyController.bodyController.transform.position = desiredPos;
		yield return new WaitForSeconds(0.1f);
		enemyController.bodyController.anim.transform.localScale = originalScale;
		if (!dyingPosition)
		{
			fxEscudoViejoRandall.SetActive(true);
		}
		teleporting = false;
	}

	/// <summary>
	/// Target is the "RandallCC" object's position plus idealDistanceToAttack. When nothing is
	/// above it within 100 and a wall lies within x + 2 to its left, x is mirrored to the far side.
	/// With the defaults and that object at (0,0,0), (13,8,0) becomes (-13,8,0).
	/// </summary>
	public Vector3 calculateDesiredPos()
	{
		Vector3 leftPos = GameObject.Find("RandallCC").transform.position;
		Vector3 vector = leftPos + idealDistanceToAttack;
		LayerMask mask = -201327621;
		float distance = 100f;
		RaycastHit hit;
		if (!Physics.Raycast(vector, Vector3.up, distance, mask) && Physics.Raycast(vector, Vector3.left, out hit, (int)idealDistanceToAttack.x + 2, mask) && hit.collider.tag.Equals("Construccion"))
		{
			float newPosX = leftPos.x - idealDistanceToAttack.x;
			vector = new Vector3(newPosX, vector.y, vector.z);
		}
		return vector;
	}

	/// <summary>
	/// Cycles the stored attack 1→2→3→1 from the value passed in.
	/// </summary>
	public void setNextAttack(Ataques ataque)
	{
		switch (ataque)
		{
		case Ataques.Ataque1:
			ataqueActual = Ataques.Ataque2;
			break;
		case Ataques.Ataque2:
			ataqueActual = Ataques.Ataque3;
			break;
		case Ataques.Ataque3:
			ataqueActual = Ataques.Ataque1;
			break;
		}
	}

	/// <summary>
	/// Every case starts the same ataque1 coroutine; the variant is chosen inside it from
	/// ataqueActual rather than from this parameter.
	/// </summary>
	public void Attack(Ataques ataque)
	{
		atacando = true;
		switch (ataque)
		{
		case Ataques.Ataque1:
			StartCoroutine("ataque1");
			break;
		case Ataques.Ataque2:
			StartCoroutine("ataque1");
			break;
		case Ataques.Ataque3:
			StartCoroutine("ataque1");
			break;
		}
	}

	/// <summary>
	/// Fires grid lasers 0, 1 and 2 three seconds apart.
	/// </summary>
	private IEnumerator mostrarLaser()
	{
		myTeleportGrid.StartLaser(0);
		yield return new WaitForSeconds(3f);
		myTeleportGrid.StartLaser(1);
		yield return new WaitForSeconds(3f);
		myTeleportGrid.StartLaser(2);
		yield return new WaitForSeconds(3f);
	}

	/// <summary>
	/// Five energy-ball rounds of 0.4 s plus 1.6 s, about 10 s in total. Variant 2 also blocks the
	/// player through ReactionManager. Variant 3 also shows the saws and lasers and hides the saws
	/// at the end. Clearing atacando releases startSummoningEnemies.
	/// </summary>
	private IEnumerator ataque1()
	{
		if (ataqueActual == Ataques.Ataque2)
		{
			EncounterController.Instance.ThePlayerController.gameObject.GetComponent<ReactionManager>().BlockRandall(true);
		}
		if (ataqueActual == Ataques.Ataque3)
		{
			mostrarSierras();
			StartCoroutine("mostrarLaser");
		}
		MasterAudio.PlaySound(SONIDO_ESFERA_ENERGIA);
		for (int i = 0; i < 5; i++)
		{
			enemyController.sendToInput(InputAction.Wonkie, 1f, false, ActionHeading.HaciaRandall, WONKIE_ESFERA_ENERGIA);
			yield return new WaitForSeconds(0.4f);
			GameObject fxFaseS = Singleton<PoolFXManager>.Instance.GetPooledObject(projectileName);
			// The pool may return nothing, in which case that round spawns no projectile.
			if (fxFaseS)
			{
				fxFaseS.SetActive(true);
				fxFaseS.GetComponent<bombaCarcelero>().init(EncounterController.Instance.ThePlayerController.transform.position, enemyController.bodyController.transform.position);
			}
			yield return new WaitForSeconds(1.6f);
		}
		if (ataqueActual == Ataques.Ataque3)
		{
			ocultarSierras();
		}
		atacando = false;
	}

	public void ataque2Y3()
	{
		mostrarSierras();
		stunBall.gameObject.SetActive(true);
		StartCoroutine("detectaARandall");
	}

	/// <summary>
	/// Polls the stun ball until it reports Finished. On the first touch it starts telekinesis for
	/// variant 2, otherwise controlMental, plus the free-movement watcher. If the ball never
	/// touches, the attack is ended here.
	/// </summary>
	private IEnumerator detectaARandall()
	{
		bool pegoARandall = false;
		while (!stunBall.Finished)
		{
			if (stunBall.TouchRandall)
			{
				pegoARandall = true;
				if (ataqueActual == Ataques.Ataque2)
				{
					StartCoroutine("telekinesis");
				}
				else
				{
					StartCoroutine("controlMental");
				}
				StartCoroutine("detectRandallMovement");
				break;
			}
			yield return new WaitForFixedUpdate();
		}
		if (!pegoARandall)
		{
			finishAttack2();
		}
	}

	public void mostrarSierras()
	{
		if (sierraIzquierda && sierraDerecha)
		{
			MasterAudio.PlaySound(SOUND_SIERRA);
			iTween.MoveBy(sierraIzquierda, new Vector3(4f, 0f, 0f), tiempoSierras);
			iTween.MoveBy(sierraDerecha, new Vector3(4f, 0f, 0f), tiempoSierras);
		}
	}

	public void InvokeSierraOutSound()
	{
		MasterAudio.StopAllSoundsOfTransform(base.transform);
	}

	public void ocultarSierras()
	{
		if (sierraIzquierda && sierraDerecha)
		{
			Invoke("InvokeSierraOutSound", tiempoSierras);
			iTween.MoveBy(sierraIzquierda, new Vector3(-4f, 0f, 0f), tiempoSierras);
			iTween.MoveBy(sierraDerecha, new Vector3(-4f, 0f, 0f), tiempoSierras);
		}
	}

	/// <summary>
	/// Random.Range(0, 2) yields 0 or 1, mapped to -1 or 1 and written to the player's horizontal
	/// axis.
	/// </summary>
	public IEnumerator controlMental()
	{
		enemyController.sendToInput(InputAction.Wonkie, 1f, false, ActionHeading.HaciaRandall, 17);
		yield return new WaitForSeconds(0.5f);
		UnityEngine.Random.seed = (int)Time.time;
		int value = UnityEngine.Random.Range(0, 2);
		float dir = 0f;
		if (value > 0)
		{
			dir = 1f;
		}
		else
		{
			dir = -1f;
		}
		EncounterController.Instance.ThePlayerController.IObj.HorizontalAxisValue = dir;
	}

	/// <summary>
	/// Fires one energy ball after 1 s, then ends the attack 0.5 s later. detectRandallMovement
	/// stops this coroutine sooner if the player gets free, and each stops the other by name.
	/// </summary>
	public IEnumerator telekinesis()
	{
		global::UnityEngine.Debug.LogError("reproduciendo sonido: 5-BOSS-viejosilla_telequinesis ");
		MasterAudio.PlaySound(SONIDO_TELEKINESIS);
		enemyController.sendToInput(InputAction.Wonkie, 1f, false, ActionHeading.HaciaRandall, WONKIE_TELEKINESIS);
		yield return new WaitForSeconds(1f);
		energyBall();
		yield return new WaitForSeconds(0.5f);
		StopCoroutine("detectRandallMovement");
		finishAttack2();
	}

	/// <summary>
	/// Shared cleanup for the stun-ball attacks and reset: saws hidden, ball restarted and
	/// deactivated, atacando cleared.
	/// </summary>
	public void finishAttack2()
	{
		ocultarSierras();
		stunBall.restartBall();
		stunBall.gameObject.SetActive(false);
		atacando = false;
	}

	public IEnumerator detectRandallMovement()
	{
		while (true)
		{
			ReactionManager rm = EncounterController.Instance.ThePlayerController.GetComponent<ReactionManager>();
			if (rm.isRandallFree())
			{
				StopCoroutine("telekinesis");
				finishAttack2();
				break;
			}
			yield return new WaitForFixedUpdate();
		}
	}

	public void energyBall()
	{
		MasterAudio.PlaySound(SONIDO_ESFERA_ENERGIA);
		enemyController.sendToInput(InputAction.Wonkie, 1f, false, ActionHeading.HaciaRandall, WONKIE_ESFERA_ENERGIA);
		GameObject fxFaseS = Singleton<PoolFXManager>.Instance.GetPooledObject(projectileName);
		if (fxFaseS)
		{
			fxFaseS.SetActive(true);
			fxFaseS.GetComponent<bombaCarcelero>().init(EncounterController.Instance.ThePlayerController.transform.position, enemyController.bodyController.transform.position);
		}
	}

	/// <summary>
	/// With more than four enemies present it attacks instead of summoning and advances
	/// ataqueActual afterwards. Otherwise it spawns the current wave, each enemy 0.06 s apart at a
	/// grid position. Clearing summoningEnemies releases startAttacking.
	/// </summary>
	private IEnumerator startSummoningEnemies()
	{
		if (EncounterController.Instance.enemyCollection.Count > 4)
		{
			Attack(ataqueActual);
			while (atacando)
			{
				yield return new WaitForFixedUpdate();
			}
			setNextAttack(ataqueActual);
			summoningEnemies = false;
			yield break;
		}
		// The index wraps to 0 after the last wave; with 3 waves the order is 0,1,2,0. The spawn
		// point is written into the wave's own entries before each spawn.
		EncounterWaveObject currentWave = enemyWaves[currentWaveId];
		currentWaveId++;
		if (currentWaveId == enemyWaves.Length)
		{
			currentWaveId = 0;
		}
		int i = 0;
		while (i < currentWave.EnemyList.Count)
		{
			yield return new WaitForSeconds(0.06f);
			bool canSummon = true;
			if (canSummon)
			{
				currentWave.EnemyList[i].SpawnPoint = myTeleportGrid.getGridPositionForEnemy();
				summonEnemy(currentWave.EnemyList[i]);
			}
			i++;
		}
		summoningEnemies = false;
	}

	public void summonEnemy(EnemyInWaveObject enemy, bool waveCalledOnce = false, int id = 0)
	{
		// Arguments are packed in this order because a coroutine started by name on
		// currentEncounterObject takes one object argument.
		object[] data = new object[3] { enemy, waveCalledOnce, id };
		EncounterController.Instance.currentEncounterObject.StartCoroutine("summonEnemy", data);
	}
}
