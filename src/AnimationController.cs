/*
 * Caches its Animator on Start; Stop then freezes animation by disabling it.
 */
using UnityEngine;

public class AnimationController : MonoBehaviour 
{
	private Animator anim;
	public bool que;

	void Start () 
	{
		anim = GetComponent<Animator>();
	}	

	public void Stop()
	{
		// Works only after Start has cached the Animator.
		anim.enabled = false;
	}
}
