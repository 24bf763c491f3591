/*
 * Fires the triggerMover trigger on its assigned animator when ActivateShortcut is called.
 */
using UnityEngine;

public class ShortcutAnimationController : MonoBehaviour 
{
	public Animator anim;

	public void ActivateShortcut()
	{
		anim.SetTrigger("triggerMover");
	}
}
