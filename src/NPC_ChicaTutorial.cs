/*
 * Shows a frightened animation while an encounter is active and switches to idle once none is.
 */
using UnityEngine;
using System.Collections;

public class NPC_ChicaTutorial : MonoBehaviour {

	private const string PlayIdleAnimKey = "PlayIdleAnim";
	private const string IdleAnimKey = "IdleAnim";
	private const string PlaySpookedKey = "PlaySpooked";
	private bool Spooked;
	
	private Animator animator;

	void OnDisable() {
		Spooked = true;
		PlayIdleAnim();
		StopCoroutine("validateEncounter");
	}

	void OnEnable()
	{
		animator = transform.GetComponent<Animator>();
		Spooked = true;
		PlaySpookedAnim();
		StartCoroutine("validateEncounter");
	}

	/// <summary>
	/// Polls every 0.2 s and ends the first time no encounter object is current, so the spooked
	/// pose set on enable stays until any running encounter ends.
	/// </summary>
	IEnumerator validateEncounter(){
		while (true) {
			yield return new WaitForSeconds(0.2f);
			if(EncounterController.Instance.currentEncounterObject == null && Spooked){
				Spooked = false;
				PlayIdleAnim();
				break;
			}
		}
	}
	public void PlayIdleAnim()
	{
		animator.SetBool(PlayIdleAnimKey, true);
		animator.SetBool(PlaySpookedKey, false);
		animator.SetFloat(IdleAnimKey, 0);
	}

	public void PlaySpookedAnim()
	{
		animator.SetBool(PlayIdleAnimKey, false);
		animator.SetBool(PlaySpookedKey, true);
		animator.SetFloat(IdleAnimKey, 0);
	}

}
