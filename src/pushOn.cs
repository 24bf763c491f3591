using UnityEngine;

public class pushOn : MonoBehaviour {
	public GameObject _randallCC;
	public randallCharacterController _randallControl;
	
	public bool moveOn;

	// Use this for initialization
	void Start () {
		// Requires an object tagged "RandallCC" carrying a randallCharacterController.
		_randallCC = GameObject.FindGameObjectWithTag("RandallCC");
		_randallControl = _randallCC.GetComponent<randallCharacterController>();
	}
	
	// Update is called once per frame
	void Update () {

	}

	void FixedUpdate () {

	}
}
