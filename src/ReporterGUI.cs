/*
 * Each GUI pass hands drawing to the Reporter component cached on this object.
 */
using UnityEngine;

public class ReporterGUI : MonoBehaviour {
	private Reporter reporter;
	// Use this for initialization
	void Awake () {
		reporter = gameObject.GetComponent<Reporter> ();
	}


	void OnGUI () {
		reporter.OnGUIDraw ();
	}
}
