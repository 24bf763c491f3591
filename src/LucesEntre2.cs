/*
 * On Awake, halves the intensity of lights found by walking down from each root Transform in the
 * scene.
 */
using UnityEngine;
using System.Collections.Generic;

public class LucesEntre2 : MonoBehaviour {

	void Awake(){
		Debug.Log ("cambio luces");
		List<Transform> allObject = new List<Transform>(FindObjectsOfType<Transform>());
		foreach(Transform o in allObject){
			if(o.parent == null){
				BusquedaHijos(o);
			}
		}
	}
	void BusquedaHijos(Transform papa){

			
			foreach (Transform hijo in papa)
			{
				// A lit object's children aren't searched, so lights below it keep their
				// intensity.
				if(hijo.GetComponent<Light>()){
					hijo.GetComponent<Light>().intensity = hijo.GetComponent<Light>().intensity/2;
				}else{
					BusquedaHijos(hijo);
				}
			}

		
	}

}
