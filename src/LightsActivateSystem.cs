/*
 * Holds the lights that LightsTrigger indexes, plus a trigger list and count; a static helper
 * creates a GameObject carrying this component.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class LightsActivateSystem : MonoBehaviour {
	public GameObject[] LucesList;
	public List<GameObject> TrigerList = new List<GameObject>();
	public int TrigerCount;
	static void InstantateLightsActivateSystem () {
		GameObject lightsActivateSystem = new GameObject("Lights Activate System");
		lightsActivateSystem.AddComponent<LightsActivateSystem>();
	}
}
