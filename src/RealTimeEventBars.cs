/*
 * Drives a top bar and a bottom bar together. Any code can call the static ActivateBars, and the
 * next Update turns that request into one toggle, so several requests in a frame give a single
 * toggle. ActivateEffect forwards to both bars and flips barsActive, which tracks whether the bars
 * are shown.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class RealTimeEventBars : InteractableObject
{
	public InteractableObject topBar;
	public InteractableObject bottomBar;
	
	public static RealTimeEventBars RealTimeEventBarsInstance;
	
	static private bool activateBars;

	private bool barsActive;
    public bool IsRunning
    {
        get { return topBar.isRunning && bottomBar.isRunning; }
    }

	static public void ActivateBars()
	{
		activateBars = true;
	}
	
	// Use this for initialization
	void Awake () 
	{
		// Clearing the static flag here drops any request raised before this Awake.
		activateBars = false;
		barsActive = false;
		
		RealTimeEventBarsInstance = this;
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(activateBars)
		{
			activateBars = false;
			ActivateEffect();
		}
	}
	
	public override void ActivateEffect()
	{
		topBar.ActivateEffect();
		bottomBar.ActivateEffect();
		
		// barsActive true means this call removes the bars. The coroutine then polls each fixed
		// step until both bars stop running.
		if(barsActive)
		{
			// Empezo a quitar las barras
			StartCoroutine(WaitToFadeHUD());

		}
		
		barsActive = !barsActive;
	}

	IEnumerator WaitToFadeHUD()
	{
		while(topBar.isRunning || bottomBar.isRunning)
		{
			yield return new WaitForSeconds(1.0f*Time.fixedDeltaTime);
		}
	}
}
