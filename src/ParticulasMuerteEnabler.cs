/*
 * Each time the component is enabled, it waits secondsDelay seconds and then activates objeto.
 */
using UnityEngine;
using System.Collections;

public class ParticulasMuerteEnabler : MonoBehaviour {
	public GameObject objeto;
	public float secondsDelay;
	
	void OnEnable() {
		StartCoroutine("initObject");
	}

	private IEnumerator initObject() {
		yield return new WaitForSeconds(secondsDelay);
		objeto.SetActive(true);
	}
}
