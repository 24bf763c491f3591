using UnityEngine;

public class Nomas : MonoBehaviour {
	
	
	void Start ()
	{
		// Subscribed in Start, so dialogue events raised before this object starts are not seen.
		Dialoguer.events.onStarted += onStarted2;
		Dialoguer.events.onEnded += onEnded2;
		Dialoguer.events.onTextPhase += onTextPhase2;
	}
	
	// You can write logic here for when the dialogue is started.
	public void onStarted2 ()
	{
	}
	
	// This logic here will run when the dialogue concludes.
	public void onEnded2 ()
	{
	}
	
	// Logic for when the system fetches text from a data source.
	public void onTextPhase2 (DialoguerTextData data)
	{
	}

}
