/*
 * Keeps this object, such as an audio listener holder, at the position of the object named Main
 * Camera every frame.
 */
using UnityEngine;

public class MasterAudioPersistPositionCamera : MonoBehaviour
{
	/// <summary>
	/// Stays null until Start finds the camera object.
	/// </summary>
	private Transform mainCamera = null;
	
	void Start ()
	{
		mainCamera = GameObject.Find("Main Camera").transform;
	}
	void Update()
	{
		if(mainCamera != null)
			this.transform.position = mainCamera.transform.position;
	}
}
