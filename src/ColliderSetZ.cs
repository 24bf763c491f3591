/*
 * Flattens this object's world position onto z = 0 when it wakes, keeping x and y.
 */
using UnityEngine;

public class ColliderSetZ : MonoBehaviour {


	// Use this for initialization
	void Awake () {
	
		Vector3 currentPos = transform.position;

		currentPos.z = 0;

		transform.position = currentPos;
	}
	

}
