/*
 * When the object named RandallCC enters, passes elMesneaje to MisionsManager and has it display
 * the message.
 */
using UnityEngine;
public class MisionsTrigger : MonoBehaviour {
	public string elMesneaje;
	// Use this for initialization
	void Start () {
	
	}
	

	void OnTriggerEnter (Collider col)
	{
		
		if (col.name == "RandallCC") {
		
			MisionsManager.Instance.MsjeMision = elMesneaje;
			MisionsManager.Instance.ChangeText ();
			
		}
	}
	
}
