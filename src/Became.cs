using UnityEngine;
using System.Collections.Generic;

public class Became : MonoBehaviour {

	private readonly List<Behaviour> paused = new List<Behaviour>();

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Disables the object's other behaviours once no camera renders it.
	/// </summary>
	void OnBecameInvisible(){
		foreach (Behaviour b in GetComponents<Behaviour>()) {
			if (b != this && b.enabled) { b.enabled = false; paused.Add(b); }
		}
	}

	void OnBecameVisible(){
		foreach (Behaviour b in paused) {
			if (b != null) b.enabled = true;
		}
		paused.Clear();
	}
}
