/*
 * Runs a boss summoning cycle through coroutines started by name. After the behaviour is enabled,
 * Init waits until the controller reports EnemyActive. Each round then switches the controller to
 * Communicating, raises a shield, sends the special input and hands enemies to the current
 * encounter's summonEnemy coroutine, one more per round up to three. startCooldownCount begins the
 * next round once its conditions hold, and checkReaction aborts a round when the controller enters
 * Reacting.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Random = UnityEngine.Random;

public class MinoSummoningBehaviour : MonoBehaviour
{
	public GameObject fxEscudoViejoRandall;
	public EnemyInWaveObject[] enemigosAInvocar;
	public float summoningCooldown = 5F;
	private int nextEnemyList;
	
	
	private EnemyControllerBasico enemyController;
	private List<SpawnPointObject> spawnPoints;

	void Start()
	{
		enemyController = GetComponent<EnemyControllerBasico>();
	}
	
	void OnEnable ()
	{
		StartCoroutine("Init");
	}
	
	public IEnumerator Init()
	{
		float seconds = 0F;
		nextEnemyList = 0;
		
		// This pause lets Start assign enemyController, because on first activation Start runs
		// after OnEnable.
		yield return new WaitForSeconds(0.2F);
		
		while (enemyController.generalState != AwarenessLevel.EnemyActive) {
			yield return new WaitForFixedUpdate();
			seconds += Time.fixedDeltaTime;
		}
		
		yield return new WaitForFixedUpdate();
		
		setBehaviourSystem(false);
		StartCoroutine("startSummoningEnemies");
	}
	
	public void setShield(bool value)
	{
		fxEscudoViejoRandall.SetActive(value);
		enemyController.bodyController.myHurtBox.SetActive(!value);
		enemyController.bodyController.IsInvencible = value;
	}
	
	public IEnumerator startSummoningEnemies()
	{	
		setShield(true);
		
		// Clamps the count so a round summons at most three. The loop below runs nextEnemyList + 1
		// times, so rounds give 1, 2, then 3 enemies from enemigosAInvocar, each only when a spawn
		// point exists at its index.
		if (nextEnemyList >= 3) {
			nextEnemyList = 2;
		}
		
		spawnPoints = EncounterController.Instance.currentEncounterObject.SpawnPointCollection;
		StartCoroutine("checkReaction");
		launchRocket();
		
		float seconds = 0F;
		while (seconds <= 0.5F) {
			yield return new WaitForFixedUpdate();
			seconds += Time.fixedDeltaTime;
		}
		
		for (int i = 0; i < (nextEnemyList + 1); ++i) {
			if (spawnPoints.Count > i) {
				summonEnemy(enemigosAInvocar[i], i);
			}
		}
		
		seconds = 0F;
		while (seconds <= 1.5F) {
			yield return new WaitForFixedUpdate();
			seconds += Time.fixedDeltaTime;
		}
		
		// Reached only when the round is not aborted. stopSummoning ends this coroutine first, so
		// an interrupted round repeats the same count.
		nextEnemyList++;
		
		setShield(false);
		setBehaviourSystem(true);
		StartCoroutine("startCooldownCount");
	}
	
	public void summonEnemy(EnemyInWaveObject enemy, int summonCount, bool waveCalledOnce = false, int id = 0)
	{
		// Falls back to the first spawn point when the index is past the list. The chosen
		// transform is written into the shared EnemyInWaveObject, and the three values are packed
		// into one array because StartCoroutine by name passes a single argument.
		if (spawnPoints.Count > summonCount) {
			enemy.SpawnPoint = spawnPoints[summonCount].transform;
		}
		else {
			enemy.SpawnPoint = spawnPoints[0].transform;
		}
		
		object[] parameters = new object[] {enemy, waveCalledOnce, id};
		EncounterController.Instance.currentEncounterObject.StartCoroutine("summonEnemy", parameters);
	}
	
	public void launchRocket()
	{
		enemyController.sendToInput(InputAction.SpecialButton, 2F, false, ActionHeading.HaciaRandall);
	}
	
	public IEnumerator checkReaction()
	{
		// The loop has no other exit, so it keeps polling after the round finishes. The first
		// Reacting state then runs stopSummoning, which also restarts any running cooldown from
		// zero.
		while(true) {
			if (enemyController.generalState == AwarenessLevel.Reacting) {
				stopSummoning();
				break;
			}
			yield return new WaitForFixedUpdate();
		}
	}
	
	public IEnumerator startCooldownCount()
	{
		float seconds = 0F;
		
		while (true) {
			// All checks must pass in the same fixed step. Seconds keeps growing meanwhile, so
			// once the cooldown has passed, the round starts at the first step where the other
			// checks hold.
			if (seconds >= summoningCooldown && enemyController.bodyController.isGrounded 
			    && !enemyController.bodyController.reactionActive
				&& enemyController.bodyController.FASE == string.Empty 
				&& EncounterController.Instance.enemyCollection.Count <= 1) {
				setBehaviourSystem(false);
				while (true) {
					if (enemyController.bodyController.isGrounded) {
						break;
					}
					yield return new WaitForFixedUpdate();
				}
				StartCoroutine("startSummoningEnemies");
				break;
			}
			
			yield return new WaitForFixedUpdate();
			seconds += Time.fixedDeltaTime;
		}
	}
	
	public void stopSummoning()
	{
		// Stops every coroutine on this behaviour, including the running round and the
		// checkReaction that called this method.
		StopAllCoroutines();
		setShield(false);
		EncounterController.Instance.currentEncounterObject.StopCoroutine("summonEnemy");
		setBehaviourSystem(true);
		StartCoroutine("startCooldownCount");
	}
	
	public void setBehaviourSystem(bool action)
	{
		// Both branches cancel any current golpe before the state change. Communicating is held
		// for the whole summoning round.
		if (action) {
			enemyController.bodyController.cancelAnyGolpe();
			enemyController.SetGeneralState(AwarenessLevel.EnemyActive);
		}
		else {
			enemyController.bodyController.cancelAnyGolpe();
			enemyController.SetGeneralState(AwarenessLevel.Communicating);
		}
	}
}
