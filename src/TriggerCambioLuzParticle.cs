/*
 * When a collider named RandallCC enters, every listed object and each of its descendants gets the
 * new particle emission rate and light colour. GetComponentsInChildren includes the object itself,
 * so each root is set twice with the same values.
 */
using UnityEngine;

public class TriggerCambioLuzParticle : MonoBehaviour {

	public float emisionRate;
	public Color nuevoColorLuz;
	public Transform[] objetos;

	void Start () {
	}

	void OnTriggerEnter(Collider col)
	{
		// Matched by object name, so any collider with exactly this name triggers the change.
		if (col.name == "RandallCC") {
			foreach(Transform objeto in objetos) {
				if(objeto.GetComponent<ParticleSystem>())
				{
					objeto.GetComponent<ParticleSystem>().emissionRate = emisionRate;
				}
				if(objeto.GetComponent<Light>())
				{
					objeto.GetComponent<Light>().color = nuevoColorLuz;
				}
				Transform[] childs = objeto.GetComponentsInChildren<Transform>();
				foreach (Transform child in childs) {
					if (child.GetComponent<ParticleSystem> ()) {
						child.GetComponent<ParticleSystem> ().emissionRate = emisionRate;}
					if (child.GetComponent<Light> ()) {
						child.GetComponent<Light> ().color = nuevoColorLuz;
					}	
				}

			}
				
		}
	}
}
