/*
 * Runs a button that the player presses by jabbing while standing on the ground inside its
 * trigger, when not in spider form. While the player's hurtbox is inside, a coroutine polls every
 * physics step. On the first valid press it raises the shared counter on ControlBotones, calls
 * that object's poster-light and light methods, and disarms itself. SetStatus decides whether a
 * press can count and which light object shows. Start leaves the button disarmed, so nothing
 * counts until SetStatus(true, ...) is called.
 */
using UnityEngine;
using System.Collections;

public class BotonAccion : MonoBehaviour
{

	public ControlBotones	centralControlBotones;
	private EnemyStateControllerBase botRecolector;
	public GameObject  		ojosRecolector;
	public GameObject		ObjetoActivable;
	public GameObject 		TriggerAreaRecolector;
	public float 			SecondsCoolDown = 3.0f;
	public float			SecondsActiveTrigger;
	private bool 			_canActivate = true;
	public GameObject		luzOn;
	public GameObject 		luzOff;
	public GameObject		neutral;
	public GameObject		inputSprite;
	private Vector3			_posOjos;

	void Start ()
	{
		// The input prompt starts hidden.
		inputSprite.SetActive (false);
		// Starts disarmed: luzOff is shown, luzOn is hidden and _canActivate is false.
		SetStatus (false, false);
	}

	void OnTriggerEnter (Collider col)
	{
		// Only the player's hurtbox counts; any other collider entering the trigger is ignored.
		if (col.gameObject == EncounterController.Instance.ThePlayerController.myHurtBox) {
			if(!EncounterController.Instance.ThePlayerController.randyIsSpider) {
				// Started by name so that OnTriggerExit can stop it by the same name.
				StartCoroutine("randallInside");
			}
		}
	}

	void OnTriggerExit (Collider col)
	{
		if (col.gameObject == EncounterController.Instance.ThePlayerController.myHurtBox) {
			// Leaving the trigger stops the polling, so a jab made outside the area never counts.
			StopCoroutine("randallInside");
		}
	}
	
	IEnumerator randallInside ()
	{
		while (true) {
			// All three must hold in the same physics step: grounded, jab pressed this frame and
			// button armed.
			if (EncounterController.Instance.ThePlayerController.isGrounded && RandallInputManager.Instance.CharacterActions.Jab.WasPressed && _canActivate) {
				// The counter is raised before the ControlBotones calls, so those calls run with
				// the new total.
				++centralControlBotones.TotalTriggersActive;
				centralControlBotones.setPosterLight();
				// Disarms and shows the off light, so a second jab cannot count until the button
				// is re-armed.
				SetStatus (false, false);
				centralControlBotones.ActivateLights();

				// Ends the coroutine, so at most one activation counts per stay in the trigger.
				break;
			}

			yield return new WaitForFixedUpdate ();
		}
	}

	/// <summary>
	/// With off true, both lights are hidden whatever active is; otherwise exactly one shows. For
	/// example, SetStatus(true) arms the button and shows luzOn.
	/// </summary>
	public void SetStatus (bool active, bool off = false)
	{
		_canActivate = active;

		if (off) {
			luzOff.SetActive (false);
			luzOn.SetActive (false);
		} else {
			luzOff.SetActive (!active);
			luzOn.SetActive (active);
		}
	}

	/// <summary>
	/// Shows ObjetoActivable for SecondsActiveTrigger seconds, counted in physics steps, then hides
	/// it and TriggerAreaRecolector and stops ValidaInterseccion. For example, 1 s with a
	/// fixedDeltaTime of 0.02 takes 50 steps.
	/// </summary>
	IEnumerator ActivaObjeto() 
	{
		_canActivate = false;
		ObjetoActivable.SetActive (true);
		float seconds = 0.0f;

		while (true) {
			if (seconds >= SecondsActiveTrigger) {
					StopCoroutine("ValidaInterseccion");
					ObjetoActivable.SetActive (false);
					TriggerAreaRecolector.SetActive (false);
				break;
			}
			
			yield return new WaitForFixedUpdate ();
			// Time is added after each wait, so every completed physics step adds exactly one
			// fixedDeltaTime.
			seconds += Time.fixedDeltaTime;
		}
	}		

	/// <summary>
	/// Each step moves ojosRecolector to 5.3 units above the bot's body. On the first overlap with
	/// TriggerAreaRecolector it turns the area off, cancels the bot's current hit, waits 0.2 s,
	/// starts the dash and ends.
	/// </summary>
	IEnumerator ValidaInterseccion() 
	{
		while (true) {
			_posOjos = botRecolector.body.transform.position;
			_posOjos.y += 5.3f;
			ojosRecolector.transform.position = _posOjos;
				
				if(EncounterController.Instance.ObjectsColliding(ojosRecolector,TriggerAreaRecolector))
				{
					TriggerAreaRecolector.SetActive(false);
					botRecolector.bodyController.cancelAnyGolpe();
					yield return new WaitForSeconds(0.2f);
					botRecolector.GetComponent<recolectorExtendedController>().StartDash();
					
					break;
				}
				
				yield return new WaitForFixedUpdate ();
		}
		
	}
}
