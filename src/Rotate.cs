using UnityEngine;

public class Rotate : MonoBehaviour {

	private Vector3 angle;

	// Use this for initialization
	void Start () {
		// X and Z are read once here and written back unchanged every frame.
		angle = this.transform.eulerAngles;
	}
	
	// Update is called once per frame
	void Update () {
		// Turns 100 degrees per second about Y whatever the frame rate; a 0.02 s frame adds 2
		// degrees.
		angle.y += Time.deltaTime * 100;
		this.transform.eulerAngles = angle;
		
	}
}
