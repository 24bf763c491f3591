using UnityEngine;


/// <summary>
/// Both methods are empty, so animation events that call them do nothing.
/// </summary>
public class soundsStatesAnimations : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	//-----sonido individual de animaciones
	public void playSound(string name){
	}

	public void NewEvent(string sound)
	{
	}
}
