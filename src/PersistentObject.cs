/*
 * Keeps this GameObject alive across scene loads from the moment it wakes.
 */
using UnityEngine;

public class PersistentObject : MonoBehaviour {
	
	void Awake () {
		DontDestroyOnLoad (transform.gameObject);
	}
	
}
