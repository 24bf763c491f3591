using UnityEngine;

/// <summary>
/// Has no behaviour; DataFiles and _x are only set in the inspector.
/// </summary>
public class react1 : MonoBehaviour {
	public TextAsset[] DataFiles;
	public float _x=10;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
