/*
 * Counts entries of PlatCollider into this trigger. On the entry that makes the count equal
 * TouchTodestroy, it destroys the parent platform.
 */
using UnityEngine;

public class PlatformStepCounter : MonoBehaviour {

	public int TouchTodestroy;
	private int touchCounter;
	private PlatformActivation platformActivation;
	// Use this for initialization
	void Start () {
		platformActivation = transform.parent.GetComponent<PlatformActivation>();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	
	void OnTriggerEnter(Collider col)
	{
		if(col.gameObject.name == "PlatCollider")
		{
			touchCounter +=1;
			
			if(touchCounter == TouchTodestroy)
			{
				
				// Unparenting first keeps the rider from being destroyed along with the platform.
				transform.parent.FindChild("RandallContainer").transform.parent = null;
				Destroy(transform.parent.gameObject);
			}
				
		}
	}
	
	void OnTriggerExit(Collider col)
	{
		
		if(col.gameObject.name == "PlatCollider")
		{
		}
	}
}
