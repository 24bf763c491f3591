using UnityEngine;

public class Moneda : MonoBehaviour {
	public Animator animThis;
	public float valorRemuneracion = 20;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnTriggerEnter(Collider other) {
		// Matched by object name, not by tag.
		if (other.gameObject.name == "hurtBox_a") {
			Debug.Log("colision moneda-----");
			// Disabled first so a second contact cannot pay the reward again.
			GetComponent<Collider>().enabled = false;
			animThis.SetBool("colision",true);
			RemuneracionesEvent.Instance.ShowRemuneracion(valorRemuneracion);
		}
	}
}
