/*
 * A trigger parents the player to the platform, which is the sensor's grandparent, while
 * PlatCollider is inside it. It reports arrivals and departures to the PlatformActivation on that
 * grandparent and shows or hides an instruction object. hasHijo and deshasHijo do the same
 * parenting when called directly.
 */
using UnityEngine;

public class PlatformSensor : MonoBehaviour {
	private PlatformActivation platformActivation;
	GameObject randall;
	
	public GameObject instructionsOff;
	public GameObject instructionsOn;
	// Use this for initialization
	bool statusRandall;
	void Start () {
		if(instructionsOn != null)
		{
			instructionsOn.SetActive(false);
		}
		// The sensor sits two levels below the PlatformActivation. If none is found there,
		// reporting is off but parenting still happens.
		platformActivation = transform.parent.parent.GetComponent<PlatformActivation>();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnTriggerEnter(Collider col)
	{
		if(col.gameObject.name == "PlatCollider")
		{
			
			// The grandparent of PlatCollider is taken as the player root. Parenting it here
			// makes it ride along.
			col.transform.parent.parent.parent = transform.parent.parent;
			if(platformActivation != null)
			{
				if(instructionsOn != null)
				{
					instructionsOn.SetActive(true);
				}
				platformActivation.PlayerTouched();
			}
		}
	}
	
	
	
	public void hasHijo(GameObject randall)
	{
		if(platformActivation != null)
		{
			// A touch counts only if the player is not already riding this platform, so repeated
			// calls are not counted twice.
			if(randall.transform.parent != transform.parent.parent)
			{
				platformActivation.PlayerTouched();
			}
		}
		statusRandall = true;
		this.randall = randall;
		randall.transform.parent = transform.parent.parent;
		
		
		
		
	}
	public void deshasHijo()
	{
		randall.transform.parent = null;
		if(platformActivation != null)
		{	
			// statusRandall stops PlayerLeaved from firing unless hasHijo attached the player
			// first.
			if(statusRandall == true)
			{
				platformActivation.PlayerLeaved();
			}
		}
		statusRandall = false;
		
	}
	
	void OnTriggerExit(Collider col)
	{
		
		if(col.gameObject.name == "PlatCollider")
		{
			col.transform.parent.parent.parent = null;
			if(platformActivation != null)
			{
				platformActivation.PlayerLeaved();
				if(instructionsOn != null)
				{
					instructionsOn.SetActive(false);
				}
			}
		}
	}
}
