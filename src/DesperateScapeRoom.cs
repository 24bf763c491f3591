/*
 * Moves an opening along a list of crushers two at a time. StartRoom starts the index at 2. Every
 * timeUntilNextCrusher seconds the coroutine closes the previous pair and opens the next pair.
 * RestartRoom leaves the first pair open and the rest closed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DesperateScapeRoom : MonoBehaviour {

	public List<CrusherHazzard> crushers;
	
	public float timeUntilNextCrusher;
	
	private int currentCrusher;
	
	void Start () {

		StartRoom();
	}
	
	public void StartRoom()
	{
		currentCrusher = 2;
		
		StartCoroutine("MainUpdate");
	}
	
	public void RestartRoom()
	{
		crushers[0].SetOpen();
		crushers[1].SetOpen();
		
		for(int i = 2; i < crushers.Count; i++)
		{
			crushers[i].SetClosed();
		}
		
		StopCoroutine("MainUpdate");
	}
	
	
	IEnumerator MainUpdate()
	{
		// With 6 crushers the loop runs at index 2 and 4 and ends with crushers 4 and 5 open. With
		// 5 crushers it stops after index 2, so crusher 4 is never opened.
		while(currentCrusher<crushers.Count-1)
		{
			yield return new WaitForSeconds(timeUntilNextCrusher);
			
			crushers[currentCrusher-2].CloseCrusher();
			crushers[currentCrusher-1].CloseCrusher();
			
			crushers[currentCrusher].OpenCrusher();
			crushers[currentCrusher+1].OpenCrusher();
			
			currentCrusher += 2;
		}
	}
}
