/*
 * Disabling the Animator freezes it at its current pose until AnimationStart enables it again.
 */
using UnityEngine;

public class StopAnimatorController : MonoBehaviour 
{
	private Animator anim;

	void Start () 
	{
		anim = GetComponent<Animator>();
	}
	public void OnAnimationEnd () 
	{
		anim.enabled = false;
	}
	public void AnimationStart () 
	{
		anim.enabled = true;
	}

}
