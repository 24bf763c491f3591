using UnityEngine;

public class RoofSensor : MonoBehaviour {
	/// <summary>
	/// Static, so every RoofSensor shares one flag, and the latest enter or exit from any sensor
	/// wins.
	/// </summary>
	public static bool isRoofDetected;

	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void FixedUpdate () {

	}

	void OnTriggerEnter(Collider other){
		if (other.tag == "Roof") {
			isRoofDetected = true;
		}
	}

	void OnTriggerExit(Collider other){
		if (other.tag == "Roof") {
			isRoofDetected = false;
		}
	}
}
