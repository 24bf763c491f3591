/*
 * Reports the player's hurt box entering this trigger to the enemy's behaviour unless the player
 * is in spider form, then disables itself, so it reports once until reactivated.
 */
using UnityEngine;

public class PerceptionRebotanteEnemy : MonoBehaviour {
	BehaviorControlRebotanteEnemy bot;
	public string TagToReact = "hurtBoxRandall";
	// Use this for initialization
	void Start () {
		// The behaviour is looked up two levels up the hierarchy.
		bot = transform.parent.parent.GetComponent<BehaviorControlRebotanteEnemy>();
	}
	void OnTriggerEnter(Collider hit){
		evalua (hit);
	}
	private void evalua(Collider hit){
		if(hit.gameObject == GameController.Instance.randallController.myHurtBox && !GameController.Instance.randallController.randyIsSpider){
			bot.RandallDetectedProximity = true;
			gameObject.SetActive(false);
		}
	}
}
