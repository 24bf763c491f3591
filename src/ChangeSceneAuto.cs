/*
 * Resets time scale to 1 so the three-second scaled wait can elapse, then travels to level 0.
 */
using UnityEngine;
using System.Collections;

public class ChangeSceneAuto : MonoBehaviour {
	// Use this for initialization
	void Start () {
		StartCoroutine( PlayGameAuto());
	}
	
	void PlayGame () {
		RandallGame.Instance.TravelToLevel(0, 0, 0);
	}

	IEnumerator PlayGameAuto() {
		Time.timeScale = 1f;
		yield return new WaitForSeconds(3f);
		RandallGame.Instance.TravelToLevel(0, 0, 0);
	}

}
