/*
 * Turns on every GameObject listed in objetos when this component wakes.
 */
using UnityEngine;

public class ActivoAlStart : MonoBehaviour {

	public GameObject [] objetos;

	public ActivoAlStart(){
	}

	// Use this for initialization
	void Awake () {
		foreach(GameObject objeto in objetos){
			objeto.SetActive(true);
		}
	}

}
