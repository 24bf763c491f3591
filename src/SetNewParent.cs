/*
 * Each time it is enabled, it moves under EncounterController's transform and resets its local
 * scale to 1. When flagged and a Lavaman controller exists, it also starts that controller's fire
 * pillar.
 */
using UnityEngine;

public class SetNewParent : MonoBehaviour
{
	public bool			usedOnLavamanFirePillar;

	void OnEnable ()
	{
		transform.parent = EncounterController.Instance.transform;
		Vector3 myScale = new Vector3 (1.0f, 1.0f, 1.0f);
		transform.localScale = myScale;

		if (usedOnLavamanFirePillar && EncounterLavamanController.Instance) {
			EncounterLavamanController.Instance.StartFirePillar();
		}
	}
}
