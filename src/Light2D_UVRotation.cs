using UnityEngine;

/// <summary>
/// Each frame adds speed times deltaTime to uvVariable, with no upper limit.
/// </summary>
[RequireComponent(typeof(Light2DEmitter))]
public class Light2D_UVRotation : MonoBehaviour {
	private Light2DEmitter emitter;
	public float speed=5.0f;
	// Use this for initialization
	void Start () {
		emitter = this.GetComponent<Light2DEmitter>();
	}
	
	// Update is called once per frame
	void Update () {
		// At speed 5 this advances uvVariable by 5 units per second.
		emitter.uvVariable+=Time.deltaTime*speed;
	}
}
