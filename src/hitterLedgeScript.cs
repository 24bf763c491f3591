/*
 * Classifies a ledge the character touches. OnTriggerEnter clears the ray flags and the
 * controller's grab type on every contact. It then accepts only a collider named "Ledge" whose
 * x-scale sign matches the controller's directionRandy, and only while no ledge is held. An
 * accepted ledge is stored in Ledge, probed by drawRaysLedges and handed to the controller's ledge
 * method. onceTrigger releases it after 0.1 seconds so it can trigger again. drawRaysLedges casts
 * five rays around the ledge and turns the hits into tipoLedge, ledgeGrabType and puedeSubir.
 */
using UnityEngine;
using System.Collections;
using System;

public class hitterLedgeScript : MonoBehaviour {

	public GameObject   _randallCC;
	public randallCharacterController _randallControl;
	
	public bool			rayActive			= false;
	
	private Collider    Ledge 				= null;
	private float 		timeRays			= 10f;
	public bool			rayHitUp 			= false;
	public bool			rayHitAngular 		= false;
	public bool			rayHitBottom		= false;
	public bool			rayHitDw		    = false;
	public bool			rayCanJump			= false;

	private float		dirLedge			= 0;
	
	
	public bool			puedeSubir			= false;
	
	private Collider	thisCollider;
	private float		direction			= 0;
	
	private void Awake() {}
	
	private void Start() {
		thisCollider		= GetComponent<Collider>();
		Ledge				= null;
	}
	
	private void Update() {}
	
	void OnTriggerEnter(Collider other) {
		//collider es el que detecta
		direction			= _randallControl.directionRandy;
		// A ledge with x scale exactly 0 leaves dirLedge at its previous value, so the direction
		// test below then uses the last ledge's side.
		if(other.transform.localScale.x > 0) {
			dirLedge		= 1;
		}
		if(other.transform.localScale.x < 0) {
			dirLedge		= -1;
		}
		rayHitUp			= false; 
		rayHitAngular		= false;
		rayHitBottom		= false;
		rayCanJump			= false;
		rayHitDw		    = false;
		rayActive			= false;
		_randallControl.ledgeGrabType	= 0;

		// direction and dirLedge are compared as exact floats, so only a direction of exactly 1 or
		// -1 can match; Ledge == null blocks a second ledge until onceTrigger clears it.
		if(other.name == "Ledge" && direction == dirLedge && Ledge == null) {
			puedeSubir			= false;
			Ledge				= other;
			drawRaysLedges();
			_randallControl.ledge(Ledge);
			StartCoroutine(onceTrigger(0.1f));
		}
	}
	
	/// <summary>
	/// Clears the ray flags only; Ledge and puedeSubir keep their values.
	/// </summary>
	void OnTriggerExit(Collider other) {
		//collider es el que detecta
		rayHitUp			= false; 
		rayHitAngular		= false;
		rayHitBottom		= false;
		rayCanJump			= false;
		rayHitDw		    = false;
		rayActive			= false;
	}
	
	private IEnumerator ledgeGrab(float tiempo) {
		var newTime						= Time.time + tiempo;
		while (Time.time < newTime)	{
			yield return 0;
		}
	}
	
	private IEnumerator onceTrigger(float tiempo) {
		var newTime						= Time.time + tiempo;
		while (Time.time < newTime)	{
			yield return 0;	
		}
		Ledge							= null;
	}

	/// <summary>
	/// Needs at least six characters, so a name of exactly "Chunk" returns false while "Chunk1"
	/// returns true.
	/// </summary>
	private bool IsChunk(string otherName)
	{
		if(otherName.Length < 6)
		{
			return false;
		}

		if(otherName.Substring(0, 5).Equals("Chunk"))
		{
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Reads Ledge and direction, so it must only run after OnTriggerEnter has set both.
	/// </summary>
	public void drawRaysLedges() {
		//ray Pared debajo de LEDGE
		var distance					= 0.2f;
		var from						= Ledge.transform.position;
		from.y							= Ledge.transform.position.y - 3;
		from.z							= Ledge.transform.position.z + 0.3f;
		from.x							= Ledge.transform.position.x - 0.2f * direction;
		var hit							= new RaycastHit();
		var dir							= new Vector3(direction * 1, 0, 0);
		Ray		rayNormal				= new Ray(from, dir);
		if(Physics.Raycast(rayNormal, out hit, distance))
		{
			if(hit.collider.name == "Pared" || hit.collider.name == "ParedNo")
			{
				rayHitDw				= true;
				_randallControl.ledgeGrabType = 1;
			}
		}
		//ray LEDGE arriba
		distance						= 4.5f;
		from							= Ledge.transform.position;
		from.y							= Ledge.transform.position.y + 0.2f;
		from.z							= Ledge.transform.position.z + 0.3f;
		var hit1						= new RaycastHit();
		var dir1						= Vector3.up;
		Ray		rayNormal1				= new Ray(from, dir1);
		if(Physics.Raycast(rayNormal1, out hit1, distance))
		{
			if(hit1.collider.name == "Pared" || hit1.collider.name == "Piso")
			{ 
				rayHitUp				= true;
			}
		}

		Vector3 dirCabezazo				= Vector3.zero;

		// Uses the controller's direction rather than directionRandy; any value other than 1 tilts
		// the ray left.
		if(_randallControl.direction == 1)
		{
			dirCabezazo					= new Vector3(0.5f, 1, 0f);
		}
		else
		{
			dirCabezazo					= new Vector3(-0.5f, 1, 0f);
		}
		//ray LEDGE arriba diagonal
		distance						= 4.5f;
		from							= Ledge.transform.position;
		from.y							= Ledge.transform.position.y + 0.2f;
		from.z							= Ledge.transform.position.z + 0.3f;
		var hit2						= new RaycastHit();
		Ray		rayNormal2				= new Ray(from, dirCabezazo);
		if(Physics.Raycast(rayNormal2, out hit2, distance * 1.3f))
		{
			if(hit2.collider.name == "Pared" || hit2.collider.name == "Piso")
			{ 
				rayHitAngular				= true;
			}
		}


		//ray self platform
		distance						= 0.1f;
		// This local shadows the field, and a field value of 0 is treated as -1.
		float dirLedge					= 0;
		if(this.dirLedge > 0) {
			dirLedge					= 1;
		}
		else {
			dirLedge					= -1;
		}
		
		var direcGrav					= Vector3.down;
		from							= Ledge.transform.position;
		if(dirLedge > 0)
		{
			from.x						= Ledge.transform.position.x + 0.44f;
		}
		else
		{
			from.x						= Ledge.transform.position.x - 0.44f;
		}
		// Starting 0.15 above and casting 0.1 down, the ray only reaches to 0.05 above the ledge,
		// 0.44 out on the ledge's side.
		from.y							= Ledge.transform.position.y + 0.15f;
		from.z							= Ledge.transform.position.z + 0.3f;
		var hitBottom					= new RaycastHit();
		Ray		rayNormalSelf			= new Ray(from, direcGrav);
		if(Physics.Raycast(rayNormalSelf, out hitBottom, distance))
		{
			if(hitBottom.collider.name == "Piso" || IsChunk(hitBottom.collider.name))
			{ 
				rayHitBottom			= true;
			}
		}
		//ray jump up
		from							= Ledge.transform.position;
		distance						= 1f;
		from.y							= Ledge.transform.position.y + 0.2f;
		from.z							= Ledge.transform.position.z + 0.3f;
		var hitJump						= new RaycastHit();
		Ray		rayNormalJump			= new Ray(from, Vector3.up);
		if(Physics.Raycast(rayNormalJump, out hitJump, distance))
		{
			if(hitJump.collider.tag != "Randall")
			{ 
				rayCanJump				= true;
			}
		}

		// The four conditions cover every combination of the two flags, so exactly one tipoLedge
		// is written.
		if(rayHitBottom && rayHitDw)
		{
			_randallControl.tipoLedge 	= "cornerLedge";
		}

		if(!rayHitBottom && rayHitDw)
		{
			_randallControl.tipoLedge 	= "wallLedge";
		}

		if(rayHitBottom && !rayHitDw)
		{
			_randallControl.tipoLedge 	= "platformLedge";
		}

		if(!rayHitBottom && !rayHitDw)
		{
			_randallControl.tipoLedge 	= "soloLedge";
		}

		// Climbing is allowed only when both upward rays are clear and floor was found beside the
		// ledge.
		if(rayHitUp == false && rayHitAngular == false && rayHitBottom == true) {
			puedeSubir			= true;
		} else {
			puedeSubir			= false;
		}
	}
}
