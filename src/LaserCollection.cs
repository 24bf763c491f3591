/*
 * A Rayo that forwards its calls to a list of child Rayo objects and uses a per-index isEnabled
 * mask. Prepare and turn-on calls reach only enabled children, while ApagaRayo turns off every
 * child. The Enable, Disable and Switch methods only edit the mask, so their change shows on the
 * next prepare or turn-on call.
 */
using UnityEngine;
using System.Collections.Generic;


public class LaserCollection : Rayo
{
	public List<Rayo> rayos;
	public List<bool> isEnabled;
	
	public bool startOff;

	// Use this for initialization
	void Start () 
	{
		// An empty mask is filled with one true per child. A mask set in the inspector needs
		// exactly as many entries as rayos, because each loop indexes one list by the other's
		// count.
		if(isEnabled.Count==0)
		{
			for(int i = 0; i < rayos.Count; i++)
			{
				isEnabled.Add(true);
			}
		}
		
		if(startOff)
		{
			ApagaRayo();
		}
		else
		{
			for(int i = 0; i < isEnabled.Count; i++)
			{
				if(!isEnabled[i])
				{
					rayos[i].ApagaRayo();
				}
			}
		}
	}
	
	override public void ApagaRayo()
	{
		for(int i = 0; i < rayos.Count; i++)
		{
			rayos[i].ApagaRayo();
		}
	}
	
	override public void PreparaRayo()
	{
		for(int i = 0; i < rayos.Count; i++)
		{
			if(isEnabled[i])
			{
				rayos[i].PreparaRayo();
			}
		}
	}
	
	override public void PrendeRayo()
	{
		for(int i = 0; i < rayos.Count; i++)
		{
			if(isEnabled[i])
			{
				rayos[i].PrendeRayo();
			}
		}
	}
	
	/// <summary>
	/// Disabling a laser that is already lit leaves it lit until the next ApagaRayo.
	/// </summary>
	public void EnableLaser(int laserToEnable)
	{
		isEnabled[laserToEnable] = true;
	}
	
	public void EnableLaser(List<int> lasersToEnable)
	{
		foreach(int i in lasersToEnable)
		{
			isEnabled[i] = true;
		}
	}

	public void DisableLaser(int laserToDisable)
	{
		isEnabled[laserToDisable] = false;
	}
	
	public void DisableLaser(List<int> lasersToDisable)
	{
		foreach(int i in lasersToDisable)
		{
			isEnabled[i] = false;
		}
	}
	
	public void SwitchLaser(int laserToSwitch)
	{
		isEnabled[laserToSwitch] = !isEnabled[laserToSwitch];
	}
	
	public void SwitchLaser(List<int> lasersToSwitch)
	{
		foreach(int i in lasersToSwitch)
		{
			isEnabled[i] = !isEnabled[i];
		}
	}
}
