using UnityEngine;

/// <summary>
/// Has no fields or logic; both lifecycle methods are empty.
/// </summary>
public class Luz2DEmisor : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
