/*
 * When a collider named PlatCollider touches this trigger, turns off collisions between the
 * character controller randall and colliders col1 to col8, and between platCollider and the same
 * eight. Physics.IgnoreCollision does the ignoring, and nothing here turns the pairs back on, so a
 * repeat entry only repeats the same calls.
 */
using UnityEngine;

public class DownCollider : MonoBehaviour {
	public CharacterController randall;
	public Collider col1;
	public Collider col2;
	public Collider col3;
	public Collider col4;
	public Collider col5;
	public Collider col6;
	public Collider col7;
	public Collider col8;
	public Collider platCollider;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	void OnTriggerEnter(Collider col){
		print("doiwn collidr");
		// Matching is by exact GameObject name, so a renamed platform object skips this branch.
		if (col.gameObject.name == "PlatCollider") {
			Physics.IgnoreCollision(randall, col1);
			Physics.IgnoreCollision(randall, col2);
			Physics.IgnoreCollision(randall, col3);
			Physics.IgnoreCollision(randall, col4);
			Physics.IgnoreCollision(randall, col5);
			Physics.IgnoreCollision(randall, col6);
			Physics.IgnoreCollision(randall, col7);
			Physics.IgnoreCollision(randall, col8);
			Physics.IgnoreCollision(platCollider, col1);
			Physics.IgnoreCollision(platCollider, col2);
			Physics.IgnoreCollision(platCollider, col3);
			Physics.IgnoreCollision(platCollider, col4);
			Physics.IgnoreCollision(platCollider, col5);
			Physics.IgnoreCollision(platCollider, col6);
			Physics.IgnoreCollision(platCollider, col7);
			Physics.IgnoreCollision(platCollider, col8);

		}
	}
	void OnCollisionEnter(Collision col){
		print("y");
	}
}
