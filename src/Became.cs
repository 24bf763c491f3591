using UnityEngine;

public class Became : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Deactivates the object once no camera renders it.
	/// </summary>
	void OnBecameInvisible(){
		gameObject.SetActive(false);
	}

	void OnBecameVisible(){
		gameObject.SetActive(true);
	}
}
