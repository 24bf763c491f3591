/*
 * Forces its own game object active on wake and logs a marker.
 */
using UnityEngine;

public class ActivateToStart : MonoBehaviour {

	void Awake()
	{
		gameObject.SetActive(true);
		Debug.Log("activando---------------------");
	}
}
