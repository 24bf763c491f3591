using UnityEngine;

public class TriggerCompuerta : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	void OnTriggerEnter (Collider col) {
		// Matches the player by object name, so renaming RandallCC breaks the match.
		if(col.transform.name == "RandallCC"){
		}
	}

}
