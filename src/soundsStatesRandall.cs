using UnityEngine;

/// <summary>
/// playSound is empty here, so name and stopAll have no effect.
/// </summary>
public class soundsStatesRandall : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	//-----sonido individual de animaciones
	public void playSound(string name, bool stopAll){
	}
}
