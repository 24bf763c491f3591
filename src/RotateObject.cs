/*
 * Spins the object about its z axis at speed degrees per second.
 */
using UnityEngine;

public class RotateObject : MonoBehaviour {
	public float speed=5.0f;
	void Update () {
		transform.Rotate(0,0,speed*Time.deltaTime);

	}

}
