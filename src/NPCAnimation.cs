/*
 * Plays a random idle animation on an NPC after a quiet period, and holds the dialogue animation
 * while talking.
 */
using UnityEngine;

public class NPCAnimation : MonoBehaviour {

	private const string PlayIdleAnimKey = "PlayIdleAnim";
	private const string IdleAnimKey = "IdleAnim";
	private const string PlayDialogueKey = "PlayDialogue";

	public int MaxIdleAnim = 2;
	public float TimeToIdleAnim = 180;

	private Animator animator;
	private float timeToStartIdle;
	private float timeToClearIdle = -1;
	private bool isPlayingDialogue;

	// Use this for initialization
	void Start () {
		animator = transform.GetComponent<Animator>();
	}
	
	// Update is called once per frame
	void Update () {
		if (isPlayingDialogue) {
			return;
		}

		// Two phases share Update. While timeToClearIdle is positive, an idle clip runs for a 2.5
		// s countdown and then the wait timer restarts; otherwise the wait builds up until
		// TimeToIdleAnim seconds, 180 by default.
		if (timeToClearIdle > 0.0f) {
			// clear idle after
			timeToClearIdle -= Time.deltaTime;
			if (timeToClearIdle <= 0.0f) {
				animator.SetBool(PlayIdleAnimKey, false);
				timeToStartIdle = 0;
			}
		} else {
			// check for new idle state
			timeToStartIdle += Time.deltaTime;
			if (timeToStartIdle > TimeToIdleAnim) {
				PlayIdleAnim();
			}
		}
	}

	public void PlayIdleAnim()
	{
		// The upper bound is exclusive for integers, so MaxIdleAnim 2 yields index 0 or 1.
		int idleIndex = Random.Range(0, MaxIdleAnim);
		animator.SetBool(PlayIdleAnimKey, true);
		animator.SetFloat(IdleAnimKey, idleIndex);
		timeToClearIdle = 2.5f;
	}

	public void StartDialogue() 
	{
		timeToClearIdle = -1;
		isPlayingDialogue = true;
		animator.SetBool(PlayDialogueKey, true);
		animator.SetBool(PlayIdleAnimKey, false);
	}

	public void StopDialogue()
	{
		timeToStartIdle = 0;
		animator.SetBool(PlayDialogueKey, false);
		isPlayingDialogue = false;
	}
}
