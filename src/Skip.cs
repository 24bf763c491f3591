/*
 * Loads the MainMenu scene asynchronously 0.2 seconds after this component starts.
 */
using UnityEngine;
using System.Collections;

public class Skip : MonoBehaviour {
	// Use this for initialization
	void Start () {
		StartCoroutine("unloadLevel",0.2f);
	}
	IEnumerator unloadLevel(float seconds){
		yield return new WaitForSeconds(seconds);
		Application.LoadLevelAsync("MainMenu");
	}
}
