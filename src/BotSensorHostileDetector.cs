/*
 * Each physics step during an encounter, looks for another active enemy of a listed class, facing
 * the same way, whose body overlaps this sensor, and sets HostileInRange on its own bot. The first
 * such enemy is remembered and marked HostileInRangeInmune. While it is held, no new search runs,
 * and its immunity lifts once it stops overlapping. A bot that is immune skips detection.
 * Disabling or destroying the component clears the flags on both bots.
 */
using System.Collections.Generic;
using UnityEngine;

public class BotSensorHostileDetector : MonoBehaviour 
{
	public EnemyStateControllerBase botController;
	public List<EnemyClass> DetectarEnemigosDeTipo;

	private bool ExitMessageSent;
	private GameObject DetectedEnemyObject;
	private List<GameObject> DetectedObjects;
	private GameObject objetoDetectado = null;
	private bool sensorActive;
	private EnemyStateControllerBase botHostileInmune = null;

	void OnDisable()
	{
		ClearSensor();
	}

	void OnDestroy()
	{
		ClearSensor();
	}

	/// <summary>
	/// Resets both flags on the owning bot and on the held bot; botController must already be
	/// assigned.
	/// </summary>
	void ClearSensor()
	{
		botController.BehaviourComponent.HostileInRangeInmune = false;
		botController.BehaviourComponent.HostileInRange = false;
		if (botHostileInmune != null)
		{
			botHostileInmune.BehaviourComponent.HostileInRangeInmune = false;
			botHostileInmune.BehaviourComponent.HostileInRange = false;
		}
		botHostileInmune = null;
	}

	void FixedUpdate()
	{
		// A currentEncounter of -1 is treated as no encounter.
		if (EncounterController.Instance.currentEncounter == -1 || botController.BehaviourComponent.HostileInRangeInmune)
		{
			return;
		}

		// While a target is held, the own HostileInRange keeps its last value; after the target
		// leaves, the next step's search recomputes it.
		if (botHostileInmune != null)
		{
			if (!IsCollidingAgainst(botHostileInmune))
			{
				botHostileInmune.BehaviourComponent.HostileInRangeInmune = false;
				botHostileInmune = null;
			}
		}
		else
		{
			EnemyStateControllerBase other = null;
			EnemyStateControllerBase tempInmune = null;
			bool collision = false;

			// Stops at the first match, so the order of the enemy list decides which enemy becomes
			// immune; enemies that are already immune are skipped.
			for (int i = 0; i < EncounterController.Instance.enemyCollection.Count && !collision; i++) {
				other = EncounterController.Instance.enemyCollection[i].GetComponent<EnemyStateControllerBase>();
				if (!other.BehaviourComponent.HostileInRangeInmune && IsCollidingAgainst(other)) { 
					collision = true;
					tempInmune = other;
				}
			}
				
			botController.BehaviourComponent.HostileInRange = collision;
			if (collision) 
			{
				botHostileInmune = tempInmune;
				// Clearing the target's HostileInRange together with its immunity makes a detector
				// on that bot return early on later steps.
				botHostileInmune.BehaviourComponent.HostileInRangeInmune = true;
				botHostileInmune.BehaviourComponent.HostileInRange = false;
			}
		}
	}

	bool IsCollidingAgainst(EnemyStateControllerBase botCompare)
	{
		// Cheap state and facing checks come first; comparing body objects keeps the bot from
		// matching itself.
		if (botCompare.generalState != AwarenessLevel.EnemyActive || botCompare.bodyController.direction != botController.bodyController.direction)
			return false;
		
		GameObject otherBot = botCompare.bodyController.gameObject;

		if (otherBot == botController.bodyController.gameObject)
			return false;
		
		if (IsValidClass(botCompare.MyClass) && EncounterController.Instance.ObjectsColliding(gameObject, otherBot))
			return true;
		
		return false;
	}

	bool IsValidClass(EnemyClass enemyClass)
	{
		bool compareClass = false;

		// An empty DetectarEnemigosDeTipo makes every class invalid.
		for (int i = 0; i < DetectarEnemigosDeTipo.Count && !compareClass; i++) {
			EnemyClass tempValidClass = DetectarEnemigosDeTipo [i];
			if (tempValidClass == enemyClass) {
				compareClass = true;
			}
		}

		return compareClass;
	}
}
