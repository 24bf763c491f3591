/*
 * Keeps references to the character controller and a set of collision fields; its only behaviour
 * is resetting direction to 0 whenever a collider leaves the trigger.
 */
using UnityEngine;

public class hitterWallScript : MonoBehaviour {
	
	public GameObject   _randallCC;
	public randallCharacterController _randallControl;

	public bool			rayActive		= false;
	
	private Collider thisCollider;
	
	private float   direction		= 0;
	private bool    colision		= false;
	private bool    colisionUp		= false;
	private bool    colisionDw		= false;
	private bool    onceCollision	= false;
	private string	colisionNameUp	= string.Empty;
	private string	colisionNameDw	= string.Empty;
	
	void Start () {
	}
	
	void OnTriggerStay(Collider other) {
	}
	
	void OnTriggerExit(Collider other) {
		//collider es el que detecta
		direction    = 0;
		
	}
}
