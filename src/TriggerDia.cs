/*
 * When a collider named HitterCamera_Zooms enters, toggles the colour fade on conClase's
 * CambioColorTodo, so each entry reverses the previous one.
 */
using UnityEngine;

public class TriggerDia : MonoBehaviour {

	public GameObject conClase;

	void Start () {
	}
	
	void FixedUpdate () {
	}
	
	void OnTriggerEnter(Collider other)
	{
		if (other.gameObject.gameObject.name == "HitterCamera_Zooms") {
			Debug.Log ("colisiono con kambio de color");
			conClase.GetComponent<CambioColorTodo>().ACambiarColor();
		}
	}
}
