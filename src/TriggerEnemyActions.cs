/*
 * Scripts the encounter's first enemy when the player's hurt box enters: each configured input
 * action is sent to it in order, TimeBetweenActions seconds apart, then the enemy is set back to
 * Idle and this trigger deactivates. Two seconds after Start, the trigger disables itself if
 * ActiveReference is inactive in the hierarchy.
 */
using UnityEngine;
using System.Collections;

public class TriggerEnemyActions : MonoBehaviour {
	public InputAction[] acciones;
	public ActionHeading direccionAcciones;
	public GameObject ActiveReference;
	public float TimeBetweenActions = 2f;

	void Start()
	{
		Invoke ("verifyReference", 2);
	}

	public void verifyReference()
	{
		if(!ActiveReference.activeInHierarchy)
		{
			gameObject.SetActive(false);
		}
	}

	void OnTriggerEnter(Collider col)
	{
		if(col.gameObject == EncounterController.Instance.ThePlayerController.myHurtBox && !EncounterController.Instance.ThePlayerController.randyIsSpider)
		{
			StartCoroutine(SetActions());
		}
	}

	public IEnumerator SetActions()
	{
		for(int i = 0; i < acciones.Length; i++)
		{
			// The enemy count is checked on every step, so once the collection is empty actions
			// are skipped while the waits still happen.
			if(EncounterController.Instance.enemyCollection.Count > 0)
			{
				EncounterController.Instance.enemyCollection[0].GetComponent<EnemyStateControllerBase>().sendToInput(acciones[i], 0.1f, false, direccionAcciones, 0);
			}			
			yield return new WaitForSeconds(TimeBetweenActions);
		}

		if(EncounterController.Instance.enemyCollection.Count > 0)
		{
			EncounterController.Instance.enemyCollection[0].GetComponent<EnemyStateControllerBase>().SetGeneralState(AwarenessLevel.Idle);
		}
		// Deactivating ends the trigger, so the script plays at most once.
		gameObject.SetActive(false);
	}
}
