using UnityEngine;

public class MirrorPosition : MonoBehaviour {
	
	public Transform objectToMirror;
	private Transform thisTransform;
	
	// Use this for initialization
	void Start () 
	{
		thisTransform = this.transform;
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Copies only the world position, every frame; rotation and scale are left alone.
		thisTransform.position = objectToMirror.position;
	}
}
