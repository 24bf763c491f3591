/*
 * Drives a platform floor in one of two modes. If the platform is not destructible by touch, the
 * floor switches off and on forever, starting after delayTime; the Pared child turns red when the
 * floor is off and green when it is on. If it is destructible by touch, touches reported by
 * sensors are counted, and a countdown to hiding the floor starts at TouchLimit. Leaving the
 * platform during the countdown cancels it.
 */
using UnityEngine;
using System.Collections;

public class PlatformActivation : MonoBehaviour {
	
	
	public float delayTime;
	
	
	//Controls the floor visibility..s
	public GameObject PlatformFloor;
	
	public float ActivatedTime = 1;
	public float deactivatedTime = 1;
	
	public float TimeToDestroy = 3;
	
	public bool IsDestructibleByTouch;
	public int TouchLimit;
	
	public bool trigerActivateMove;
	private int touchCounter;
	
	
	//Computes if some playerss is on the object..
	private bool randallOnPlatform;
	
	
	
	
	// Use this for initialization
	void Start () 
	{
		// The timed on/off cycle starts only for platforms that are not destructible by touch, so
		// Start never runs the two modes together.
		if(IsDestructibleByTouch != true)
		{
			StartCoroutine(ActivateAndDeactivate());
		}
	}
	
	void Update()
	{
	}
	
	public void PlayerTouched(){
		if(transform.parent.GetComponent<MovingPlatform>() && trigerActivateMove)
		{
			transform.parent.GetComponent<MovingPlatform>().encendido = true;
		}
		
		if(IsDestructibleByTouch == true)
		{
			randallOnPlatform = true;
			touchCounter++;
			// The countdown starts on the touch that brings the count to TouchLimit. Stopping any
			// running countdown before starting keeps only one active.
			if(touchCounter == TouchLimit)
			{
				StopCoroutine("CountToDestruction");
				StartCoroutine("CountToDestruction");	
			}
		}
		
	}
	
	
	public void PlayerLeaved()
	{
		if(IsDestructibleByTouch == true)
		{
			if(randallOnPlatform == true)
			{
				randallOnPlatform = false;
				// Leaving before TimeToDestroy has passed cancels destruction. The touch count is
				// kept.
				StopCoroutine("CountToDestruction");
			}
		}
	}
	//Cuenta hasta la destruccion....
	IEnumerator CountToDestruction()
	{
		
					
		yield return new WaitForSeconds(TimeToDestroy);	
	
		if(transform.FindChild("RandallContainer") != null)
		{
			transform.FindChild("RandallContainer").transform.parent = null;
		}
		PlatformFloor.SetActive(false);
		transform.FindChild("Pared").gameObject.GetComponent<MeshRenderer>().material.color = Color.red;
	}
	
	IEnumerator ActivateAndDeactivate()
	{
		yield return new WaitForSeconds(delayTime);
		
		while(true)
		{
			yield return new WaitForSeconds(ActivatedTime);
			// With deactivatedTime at 0 the off phase is skipped. For example, with ActivatedTime
			// at 1 the floor is simply re-enabled every second.
			if(deactivatedTime != 0)
			{
				PlatformFloor.SetActive(false);
				transform.FindChild("Pared").gameObject.GetComponent<MeshRenderer>().material.color = Color.red;
				
				//Libera el hijo antes de que se desactive
				if(transform.FindChild("RandallContainer") != null)
				{
					transform.FindChild("RandallContainer").transform.parent = null;
				}
		
				yield return new WaitForSeconds(deactivatedTime);
			}
			
			PlatformFloor.SetActive(true);
			transform.FindChild("Pared").gameObject.GetComponent<MeshRenderer>().material.color = Color.green;
			
		}
		
	}
	
	
	
}
