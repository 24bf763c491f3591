/*
 * Plays a death animation whenever enabled. After more than startFrames fixed steps it triggers
 * the loop. Then for loopCycles cycles it feeds a counter from 0 to loopFrames into
 * animationFrame, one increment per four fixed steps, and finally triggers the end.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class WardenDeathAnim : MonoBehaviour
{

	public Animator anim;
	public float startFrames;
	public int loopCycles;
	public float loopFrames;

	private void OnEnable()
	{
		StartCoroutine("animate");
	}

	IEnumerator animate()
	{

		float frames = 0;

		while (true)
		{

			if (frames > startFrames)
			{
				anim.SetTrigger("LoopAnimation");
				break;
			}

			yield return new WaitForFixedUpdate();
			frames++;
		}

		for (var i = 0; i < loopCycles; i++)
		{

			frames = 0;

			while (true)
			{

				if (frames > loopFrames)
					break;

				anim.SetFloat("animationFrame", frames);

				yield return new WaitForFixedUpdate();
				yield return new WaitForFixedUpdate();
				yield return new WaitForFixedUpdate();
				yield return new WaitForFixedUpdate();
				frames++;
			}

			yield return null;

		}

		anim.SetTrigger("EndAnimation");
	}

}
