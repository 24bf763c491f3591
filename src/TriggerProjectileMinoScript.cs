/*
 * While isActive, sets hitio on trigger contact. A solid collider sets it directly. A trigger sets
 * it only if named hurtBox_a, and then the parent Rigidbody's x velocity is copied into
 * ReactionAlone.XVelocity for facing.
 */
using UnityEngine;

public class TriggerProjectileMinoScript : MonoBehaviour {
	public bool hitio;
	public bool isActive = false;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnTriggerEnter (Collider other) {
		if (isActive){
			if(other.isTrigger) {
				if (other.gameObject.name =="hurtBox_a") {
					if(gameObject.GetComponent<ReactionAlone>()){
						gameObject.GetComponent<ReactionAlone>().XVelocity = transform.parent.GetComponent<Rigidbody>().velocity.x;
					}
					hitio = true;
				}
			}else{
				hitio = true;
			}
		}
	}
}
