/*
 * When a collider named "PlatCollider" enters this trigger, passes false to
 * Physics.IgnoreCollision to re-enable collisions between randall and each of col1 to col8. It
 * does the same between platCollider and each of those eight colliders.
 */
using UnityEngine;

public class UpCollider : MonoBehaviour {
	public CharacterController randall;
	public Collider col1, col2, col3, col4, col5, col6, col7, col8, platCollider;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	void OnTriggerEnter (Collider col)
	{
		// Logs on every trigger entry, whatever the collider is.
		print("doiwn collidr");
		// The match is by GameObject name only, not by tag or component.
		if (col.gameObject.name == "PlatCollider")
		{
			Physics.IgnoreCollision(randall, col1, false);
			Physics.IgnoreCollision(randall, col2, false);
			Physics.IgnoreCollision(randall, col3, false);
			Physics.IgnoreCollision(randall, col4, false);
			Physics.IgnoreCollision(randall, col5, false);
			Physics.IgnoreCollision(randall, col6, false);
			Physics.IgnoreCollision(randall, col7, false);
			Physics.IgnoreCollision(randall, col8, false);
			Physics.IgnoreCollision(platCollider, col1, false);
			Physics.IgnoreCollision(platCollider, col2, false);
			Physics.IgnoreCollision(platCollider, col3, false);
			Physics.IgnoreCollision(platCollider, col4, false);
			Physics.IgnoreCollision(platCollider, col5, false);
			Physics.IgnoreCollision(platCollider, col6, false);
			Physics.IgnoreCollision(platCollider, col7, false);
			Physics.IgnoreCollision(platCollider, col8, false);
		}

	}
	void OnCollisionEnter (Collision col)
	{
		print("y");
	}

}
