/*
 * Shows a GUISCollection display while the player's hurt box is inside this trigger and hides it
 * when the hurt box leaves, ignoring the player while randyIsSpider is true. Start also schedules
 * playmovie after 2 seconds.
 */
using UnityEngine;

public class pruebaconpared : MonoBehaviour 
{
	public CinematicScreenControllerPS4 c;

	// Use this for initialization
	void Start () 
	{
		Invoke("playmovie",2f);
	}

	public void playmovie()
	{
		
	}

	void OnTriggerEnter (Collider col) 
	{
		// Only the exact hurt-box object counts, so other colliders on the player have no effect.
		if (col.gameObject == EncounterController.Instance.ThePlayerController.myHurtBox && !EncounterController.Instance.ThePlayerController.randyIsSpider) {
			GUISCollection.Instance.ShowDisplay ();
		}
	}

	void OnTriggerExit (Collider col) 
	{
		if (col.gameObject == EncounterController.Instance.ThePlayerController.myHurtBox && !EncounterController.Instance.ThePlayerController.randyIsSpider) {
			GUISCollection.Instance.HideDisplay ();
		}
	}
}
