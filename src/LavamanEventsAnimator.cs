/*
 * Shows or hides the lava character's skinned body and its fire objects together, then notifies
 * the LavamanBehaviour found on a parent. FixedUpdate shows the body again once the body
 * controller is grounded with an animation that is not "dash", null or empty while the body is
 * hidden.
 */
using System.Collections.Generic;
using UnityEngine;

public class LavamanEventsAnimator : MonoBehaviour {

	public List<GameObject> AnimacionesFuego;
	public SkinnedMeshRenderer Skinned; // pieza sustituida al shader, necesaria para el emmision

	private LavamanBehaviour lavamanBehavoir;

	public void Start () {
		lavamanBehavoir = GetComponentInParent<LavamanBehaviour>();
	}

	private void FixedUpdate()
	{
		if (lavamanBehavoir != null && lavamanBehavoir.myBodyController.ANIM != null && 
			lavamanBehavoir.myBodyController.ANIM != "dash" && lavamanBehavoir.myBodyController.ANIM != string.Empty &&
			!lavamanBehavoir.IsShowingBody && lavamanBehavoir.myBodyController.isGrounded)
		{
			ShowBody();
		}
	}

	void LavamanFireStatus(bool active)
	{
		for(var i = 0; i < lavamanBehavoir.ListaFuegos.Count; i++)
		{
			lavamanBehavoir.ListaFuegos[i].SetActive(active);
		}
	}

	public void ShowBody()
	{
		Skinned.enabled = true;		
		LavamanFireStatus(true);
		lavamanBehavoir.OnShowBody();
	}

	public void HideBody()
	{
		Skinned.enabled = false;
		LavamanFireStatus(false);
		lavamanBehavoir.OnHideBody();
	}
}
