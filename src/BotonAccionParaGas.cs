/*
 * Runs a button that, when the player jabs inside its trigger, stops every gas in GasCollection
 * for SecondsCoolDown seconds and then restarts them. The player must not be in spider form.
 * Pressing calls SetStatus(true), which disarms the button, shows luzOn, hides the prompt and
 * starts doCoolDown. doCoolDown re-arms the button SecondsCoolDown + 1.5 s later. Unlike
 * BotonAccion, this button starts armed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BotonAccionParaGas : MonoBehaviour
{
	public float 			SecondsCoolDown = 3.0f;
	private bool 			_canActivate = true;
	public GameObject		luzOn;
	public GameObject 		luzOff;
	public GameObject		inputSprite;
	public List<GasController> GasCollection = new List<GasController>();
	
	void Start ()
	{
		// The prompt is visible and SetStatus(false) arms the button with luzOff shown.
		inputSprite.SetActive (true);
		SetStatus (false);
	}

	void OnTriggerEnter (Collider col)
	{
		if (col.gameObject == EncounterController.Instance.ThePlayerController.myHurtBox) {
			if(!EncounterController.Instance.ThePlayerController.randyIsSpider) {
				StartCoroutine("randallInside");
			}
		}
	}
	
	void OnTriggerExit (Collider col)
	{
		if (col.gameObject == EncounterController.Instance.ThePlayerController.myHurtBox) {
			StopCoroutine("randallInside");
		}
	}
	
	IEnumerator randallInside ()
	{
		while (true) {
			// Only the jab press and the armed flag are checked; whether the player is on the
			// ground is not.
			if (RandallInputManager.Instance.CharacterActions.Jab.WasPressed && _canActivate) {
				SetStatus (true);
				// The gas cycle runs as its own coroutine, so the break below does not cut it
				// short.
				StartCoroutine("ActivaObjeto");
				break;
			}
			
			yield return new WaitForFixedUpdate ();
		}
	}
	
	public void SetStatus (bool active)
	{
		if (active) {
			_canActivate = false;
			luzOff.SetActive (false);
			luzOn.SetActive (true);
			inputSprite.SetActive (false);
		} else {
			_canActivate = true;
			luzOff.SetActive (true);
			luzOn.SetActive (false);
			inputSprite.SetActive (true);
		}

		// The cooldown only starts when the button is disarmed by a press, not when it is
		// re-armed.
		if (active) {
			StartCoroutine ("doCoolDown");
		}
	}

	IEnumerator doCoolDown ()
	{
		// With SecondsCoolDown at 3, the gas restarts after 3 s and the button re-arms after 4.5
		// s. The gas is therefore back on for 1.5 s before another press can count.
		yield return new WaitForSeconds (SecondsCoolDown + 1.5f);
		SetStatus (false);
	}
	
	IEnumerator ActivaObjeto() 
	{
		_canActivate = false;

		// Every gas in the list is stopped, in list order, before the shared wait.
		for (int i = 0; i < GasCollection.Count; i++) {
			GasCollection[i].StopGas();
		}

		yield return new WaitForSeconds(SecondsCoolDown);

		for (int i = 0; i < GasCollection.Count; i++) {
			GasCollection[i].InitGas();
		}

		yield return null;
	}		

	
}
