/*
 * Trigger on a child of a ShortcutController that reports contact with colliders tagged TagToReact
 * to the parent. In attack mode it keeps RandallInRangeForAttack in step with presence. Otherwise
 * it sets RandallOutOfJumpRange once, based on EnteringControl, and disables itself.
 */
using UnityEngine;

public class ShortcutAttackRange : MonoBehaviour 
{
	private ShortcutController Shortcut;

	public string TagToReact = "hurtBoxRandall";

	public bool ControlOverAttack = true;
	public bool EnteringControl;

	// Use this for initialization
	void Start () 
	{
		// The parent must carry a ShortcutController, or the trigger callbacks below dereference
		// null.
		Shortcut = transform.parent.gameObject.GetComponent<ShortcutController>();
	}

	void OnTriggerEnter(Collider col)
	{
		if(col.tag == TagToReact)
		{
			if(ControlOverAttack)
			{
				Shortcut.RandallInRangeForAttack = true;
			}
			else
			{
				if(EnteringControl)
				{
					Shortcut.RandallOutOfJumpRange = false;
				}
				else
				{
					Shortcut.RandallOutOfJumpRange = true;
				}

				// Disabling makes this a one-shot trigger; ResetShortcut reactivates the objects
				// it holds as AttackRangeTrigger and ExitJumpTrigger.
				gameObject.SetActive(false);
			}
		}
	}

	void OnTriggerStay(Collider col)
	{
		if(col.tag == TagToReact)
		{
			if(ControlOverAttack)
			{
				Shortcut.RandallInRangeForAttack = true;
			}
		}
	}

	void OnTriggerExit(Collider col)
	{
		if(col.tag == TagToReact)
		{			
			if(ControlOverAttack)
			{
				Shortcut.RandallInRangeForAttack = false;
			}
		}
	}
}
