/*
 * Trigger on a room's edge that reports the player crossing it to the parent Room. The trigger's
 * own name picks the direction: RoomI left, RoomD right, RoomP down only while falling, RoomT up
 * only while rising and only on exit. Entry passes true and exit false, and both entry and exit
 * turn off horizontal camera following.
 */
using UnityEngine;

public class RoomPared : MonoBehaviour {
	private GameObject 		camara;
	private CameraSmoothFollow2D 	camClass;
	public bool AllowAutomaticResize = true;

	private Room _room;
	private int enteredFrom;

	#region Start optimization

	// Use this for initialization
	void Start () {
		camara = GameObject.Find("Main Camera");
		camClass = camara.GetComponent<CameraSmoothFollow2D>();

		_room = transform.parent.GetComponent<Room>();
	}

	#endregion

	#region Trigger methods


	#region OnTriggerEnter

	void OnTriggerEnter(Collider other) {
		// Accepts colliders named RandallCC or Area, or any other RandallCC-tagged object that is
		// a player-controlled enemy.
		if(other.gameObject.name == "RandallCC" || other.gameObject.name == "Area") {
			camClass.cameraFollowX = false;
			// The controller is searched upward because the Area collider can sit below it.
			EjecutaEstado(other.GetComponentInParent<randallCharacterController>(), true);
		} else if(other.tag == "RandallCC" && other.name != "RandallCC"){
			randallCharacterController rCC = other.GetComponent<randallCharacterController>();
			
			if(rCC.PLAYERCONTROLLED && rCC.ThisIsAnEnemy) {
				camClass.cameraFollowX = false;
				EjecutaEstado(rCC, true);
			}

		}
	}

	#endregion

	#region OnTriggerExit

	void OnTriggerExit(Collider other) {
		if(other.gameObject.name == "RandallCC" || other.gameObject.name == "Area") {
			// The vertical check runs first, then the horizontal one, both reporting an exit.
			EjecutaEstadoY(other.GetComponentInParent<randallCharacterController>(), false);	
		} else if(other.tag == "RandallCC" && other.name != "RandallCC"){
			randallCharacterController rCC = other.GetComponent<randallCharacterController>();
			
			if(rCC.PLAYERCONTROLLED && rCC.ThisIsAnEnemy) {
				EjecutaEstadoY(rCC, false);
			}

		}

		if(other.gameObject.name == "RandallCC" || other.gameObject.name == "Area") {
			camClass.cameraFollowX = false;
			EjecutaEstado(other.GetComponentInParent<randallCharacterController>(), false);
		} else if(other.tag == "RandallCC" && other.name != "RandallCC"){
			randallCharacterController rCC = other.GetComponent<randallCharacterController>();
			
			if(rCC.PLAYERCONTROLLED && rCC.ThisIsAnEnemy) {
				camClass.cameraFollowX = false;
				EjecutaEstado(rCC, false);
			}

		}


	}

	#endregion


	void EjecutaEstado(randallCharacterController someRandallCC, bool entroAlCuarto) {
		if(transform.name == "RoomI") {
			_room.ChangeRoom("left", entroAlCuarto);
		}else if(transform.name == "RoomD") {
			_room.ChangeRoom("right", entroAlCuarto);
		}else if(someRandallCC.velocity.y < 0 && transform.name == "RoomP") {
			_room.ChangeRoom("down", entroAlCuarto);
		}
	}

	void EjecutaEstadoY(randallCharacterController someRandallCC, bool entroAlCuarto) {
		// The top trigger reports only while the character moves upward.
		if(someRandallCC.velocity.y > 0 && transform.name == "RoomT") {
			_room.ChangeRoom("up", entroAlCuarto);
		}
	}

	#endregion

}
