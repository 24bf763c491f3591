/*
 * When an object named HitterCamera_Zooms enters this trigger, the parent's sprites are
 * recoloured.
 */
using UnityEngine;

public class CambioColorTrigger : MonoBehaviour 
{

	void Start () 
	{
		
	}
	
	void FixedUpdate () 
	{
	}
	
	void OnTriggerEnter(Collider other) 
	{			
		if(other.gameObject.name == "HitterCamera_Zooms")
		{
			// The parent must carry a CambioColor component.
			transform.parent.gameObject.GetComponent<CambioColor>().ACambiarColor();
		}
	}
}
