/*
 * Keeps a character's horizontal collision box from overlapping other boxes by sliding the
 * character, the other object, or both apart along x. Trigger callbacks route by the other
 * collider's name. Entry with "AreaEmpty" runs checkIntersects, which scans every
 * "AreaPlayerEmpty"-tagged box, records per-box push distances and flags, and hands each overlap
 * to interseccion. interseccion splits the push and starts the reposicionaA and reposicionaB
 * coroutines. While a box stays in contact, interseccionStay pins the character at
 * fixedPosCollision, and inTransition marks a running reposicionaA; AttackerCode must be assigned
 * before any callback, since every path reads it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class AreaLimite : MonoBehaviour {

	/// <summary>
	/// Push distance from the previous interseccion call, read by its sub-0.001 branch to nudge the
	/// other object.
	/// </summary>
	private float distanceMove;
	private float distanceMoveStay;
	private float initPosCollision;
	/// <summary>
	/// X position that interseccionStay holds the character at while overlapping; set by
	/// interseccion, reposicionaA, reset and regenerateFixedPos.
	/// </summary>
	public float fixedPosCollision;

	public bool hitLeft;
	public bool hitRight;

	/// <summary>
	/// Boxes that overlapped during the last checkIntersects scan.
	/// </summary>
	public List<GameObject> goIntersectadosTemp = new List<GameObject>();

	private bool offTemporal;
	public GameObject Attacker;
	public randallCharacterController AttackerCode;


	private GameObject otherObject;
	private bool CanIntersectObjectsRandall; 
	private bool CanIntersectObjectsEnemy; 

	private Color colorOrginial;


	public Collider coll;
	/// <summary>
	/// Time.time of the last "AreaEmpty" entry, so several entries in one step cause only one scan.
	/// </summary>
	private float timeToEnter;
	private float timeReposStaticArea = 1; //Much Quick Stops
	private float timeReposDynamicArea = 7;//More Time To Stop
	private float idOtherObject;


	private float velToMove;


	/// <summary>
	/// Negative of the shift a running reposicionaA applies to the character, and zero when none
	/// runs; interseccion reads it for the doFullMove share.
	/// </summary>
	private float distanceMoveAttacker;


	private Vector3 posZ;
	/// <summary>
	/// True while reposicionaA is moving the character; it blocks a new reposicionaA, the scan from
	/// inGround and the pin in interseccionStay.
	/// </summary>
	public bool inTransition;
	/// <summary>
	/// Offset another script may set during reposicionaA; the coroutine adds it to its target once
	/// and clears it.
	/// </summary>
	public float extra;

	void Start ()
	{
		colorOrginial = GetComponent<MeshRenderer> ().material.color;
	}

	public void reInit()
	{


	}

	/// <summary>
	/// Only for the controller named "RandallCC": local z is -5 while randyInPosesion is set and 1
	/// otherwise.
	/// </summary>
	void FixedUpdate()
	{
		if(AttackerCode.name == "RandallCC")
		{
			if(AttackerCode.randyInPosesion)
			{
				posZ = transform.localPosition;
				posZ.z = -5;
				transform.localPosition = posZ;
			}
			else
			{
				posZ = transform.localPosition;
				posZ.z = 1;
				transform.localPosition = posZ;
			}
		}
	}

	void OnTriggerEnter(Collider other) 
	{
		if (!this.enabled) return;
		if(other.name == "AreaEmpty")
		{
			// Several "AreaEmpty" boxes can enter in the same physics step, and comparing
			// Time.time runs the full scan once for all of them.
			if(Time.time!=timeToEnter)
			{
				checkIntersects();
			}
			timeToEnter = Time.time;
		}
		else if(other.name == "AreaReposPlayer")
		{
			interseccionAreaStaticEnter(other.gameObject);
		}


	}

	/// <summary>
	/// The rename lets OnTriggerExit on other instances recognise this box by the name "Area".
	/// </summary>
	void OnEnable()
	{
		name = "Area";
		tag = "Untagged";
	}


	/// <summary>
	/// Flags on every tagged box are reset first, then set for the overlapping ones, then each
	/// overlap is resolved in list order.
	/// </summary>
	public void checkIntersects()
	{
		GameObject [] AreaEmpty = GameObject.FindGameObjectsWithTag("AreaPlayerEmpty");

		Bounds a = gameObject.GetComponent<Collider>().bounds;


		GameObject areaPrincipal = null;
		List<GameObject> goIntersecactosLocal = new List<GameObject>();

		float distToMinimo = Mathf.Infinity;
		Vector3 currentPosition = transform.position;

		goIntersectadosTemp.Clear();



		foreach (GameObject  go in AreaEmpty) 
		{
			// Flags are cleared on every tagged box, not only on overlapping ones, so marks from
			// an earlier scan do not carry over.
			go.GetComponent<areaEmptyScript>().movesRandall = false;
			go.GetComponent<areaEmptyScript>().doFullMove = false;

			Bounds b = go.GetComponent<Collider>().bounds;
			if (a.Intersects(b))
			{
				Vector3 v =   go.transform.position - currentPosition;
				float distM = v.sqrMagnitude;

				// The nearest overlapping box by squared centre distance becomes the main box, the
				// only one allowed to move the character.
				if (distM < distToMinimo) 
				{
					areaPrincipal = go;
					distToMinimo = distM;
				}

				// Overlap depth plus a 0.001 margin, signed by which side this box is on. Example:
				// this box is 2 wide centred at 1.5 and the other is 2 wide at 0, giving (2+2)/2 -
				// 1.5 + 0.001 = 0.501; with the centres swapped the result is -0.501.
				if(a.center.x >= b.center.x)
				{
					go.GetComponent<areaEmptyScript>().distToMove = ((a.size.x + b.size.x) / 2) - (a.center.x - b.center.x) + 0.001f;
				}
				else
				{
					go.GetComponent<areaEmptyScript>().distToMove = (((a.size.x + b.size.x) / 2) - (b.center.x - a.center.x)  + 0.001f)*-1;
				}

				goIntersecactosLocal.Add(go); 
			} 

		}
		if(areaPrincipal!=null)
		{
			areaPrincipal.GetComponent<areaEmptyScript>().movesRandall = true;
		}

		goIntersectadosTemp = goIntersecactosLocal;

		for(int i = 0; i < goIntersecactosLocal.Count; i++)
		{
			bool primeraBandera = true;
			float distanceMoveA = 0;
			// A box whose push sign is opposite to the main box's gets doFullMove and this box's
			// starting material colour.
			if(areaPrincipal!=null)
			{
				//si no tienen el mismo sentido
				if(areaPrincipal.GetComponent<areaEmptyScript>().distToMove > 0 && goIntersecactosLocal[i].GetComponent<areaEmptyScript>().distToMove<0)
				{

					goIntersecactosLocal[i].GetComponent<areaEmptyScript>().doFullMove = true;
					goIntersecactosLocal[i].GetComponent<MeshRenderer>().material.color = colorOrginial;
				}
				//si no tienen el mismo sentido
				else if(areaPrincipal.GetComponent<areaEmptyScript>().distToMove<0 && goIntersecactosLocal[i].GetComponent<areaEmptyScript>().distToMove>0)
				{
					goIntersecactosLocal[i].GetComponent<areaEmptyScript>().doFullMove = true;
					goIntersecactosLocal[i].GetComponent<MeshRenderer>().material.color = colorOrginial;
				}

			}
			distanceMoveA = goIntersecactosLocal[i].GetComponent<areaEmptyScript>().distToMove;

			// Boxes other than the main one pass false, so interseccion moves only them and not
			// the character.
			if(!goIntersecactosLocal[i].GetComponent<areaEmptyScript>().movesRandall)
			{
				primeraBandera = false; // solamente se moveria B
			}
			interseccion(goIntersecactosLocal[i],primeraBandera,true,distanceMoveA);


		}


	
	}

	/// <summary>
	/// Lets other scripts run the full resolution with the other object allowed to move, plus an
	/// optional precomputed distance where 0 means compute it.
	/// </summary>
	public void intersectionExterna(GameObject go, bool moveA, float distance = 0 )
	{
		interseccion (go,moveA,true,distance);
	}

	/// <summary>
	/// On entry into an "AreaReposPlayer" box, the character alone slides the whole overlap over
	/// timeReposStaticArea frames, and hitLeft/hitRight record the side.
	/// </summary>
	void interseccionAreaStaticEnter(GameObject objB)
	{
		float distanceMoveObject = 0;
		Bounds a = gameObject.GetComponent<Collider>().bounds;
		Bounds b = objB.GetComponent<Collider>().bounds;
		if (a.Intersects(b))
		{
			if (a.center.x >= b.center.x) 
			{
				distanceMoveObject = ((a.size.x + b.size.x) / 2) - (a.center.x - b.center.x) + 0.001f;
				hitLeft = true; 
				hitRight = false;


			} 
			else 
			{
				distanceMoveObject = ((((a.size.x + b.size.x) / 2) - (b.center.x - a.center.x))+0.001f)*-1;
				hitLeft = false; 
				hitRight = true;
			}
		}


		if(distanceMoveObject!=0)
		{
			bool canReposicionaA = true;

			// While falling and airborne with horizontal velocity of the same sign as the push,
			// the character is not moved.
			if(AttackerCode.velocity.y<0 && !AttackerCode.isGrounded)
			{
				if((AttackerCode.velocity.x>0 && distanceMoveObject > 0) || (AttackerCode.velocity.x<0 && distanceMoveObject < 0) )
				{
					canReposicionaA = false;
				}
			}

			if(canReposicionaA)
			{
				float d = 1;
				object [] parms = new object [] { d, distanceMoveObject, timeReposStaticArea };
				StartCoroutine("reposicionaA", parms);
			}
		}
		





	}

	/// <summary>
	/// Unlike the entry handler, this moves the character the full overlap at once and zeroes its
	/// speeds instead of starting a coroutine.
	/// </summary>
	void interseccionAreaStaticStay(GameObject objB)
	{
		float distanceMoveObject = 0;
		Bounds a = gameObject.GetComponent<Collider>().bounds;
		Bounds b = objB.GetComponent<Collider>().bounds;
		if (a.Intersects(b))
		{
			if (a.center.x >= b.center.x) 
			{
				distanceMoveObject = ((a.size.x + b.size.x) / 2) - (a.center.x - b.center.x) + 0.001f;
			} 
			else 
			{
				distanceMoveObject = ((((a.size.x + b.size.x) / 2) - (b.center.x - a.center.x))+0.001f)*-1;
			}
		}


		if(distanceMoveObject!=0)
		{
			bool canReposicionaA = true;

			if(AttackerCode.velocity.y<0 && !AttackerCode.isGrounded)
			{
				if((AttackerCode.velocity.x>0 && distanceMoveObject > 0) || (AttackerCode.velocity.x<0 && distanceMoveObject < 0) )
				{
					canReposicionaA = false;
				}
			}

			if(canReposicionaA)
			{
				float posNext = (AttackerCode.controller.transform.position.x + distanceMoveObject);

				AttackerCode.velocity.x = 0;
				AttackerCode.SpeedX = 0;
				AttackerCode.SpeedXGolpes = 0;

				AttackerCode.controller.transform.position =  new Vector3( posNext,AttackerCode.controller.transform.position.y,AttackerCode.controller.transform.position.z);
			}



		}
	}

	/// <summary>
	/// Resolves one overlap between this box (A, the character) and objB by choosing how much of
	/// the signed push each side takes and starting their coroutines. Every early exit sets
	/// fixedPosCollision to the current x so the pin in interseccionStay leaves the character where
	/// it is.
	/// </summary>
	void interseccion(GameObject objB, bool canReposicionaA = true, bool canReposicionaB = true, float distanceMoveObject = 0, bool full = false) {  

		if(AttackerCode.jumpParkour)
		{
			fixedPosCollision = AttackerCode.controller.transform.position.x;
			return;
		}
		if(AttackerCode.inGrabOfChango)
		{
			fixedPosCollision = AttackerCode.controller.transform.position.x;
			return;
		}
		if(objB.GetComponent<areaEmptyScript>()!=null && objB.GetComponent<areaEmptyScript>().cc!=null && objB.GetComponent<areaEmptyScript>().cc.inGrabOfChango)
		{
			fixedPosCollision = AttackerCode.controller.transform.position.x;
			return;
		}

		// When both sides are airborne, nothing is resolved.
		if(!AttackerCode.isGrounded)
		{
			if(objB.GetComponent<areaEmptyScript>()!=null && objB.GetComponent<areaEmptyScript>().cc!=null && !objB.GetComponent<areaEmptyScript>().cc.isGrounded)
			{
				fixedPosCollision = AttackerCode.controller.transform.position.x;
				return;
			}
		}

		Bounds a = gameObject.GetComponent<Collider>().bounds;
		Bounds b = objB.GetComponent<Collider>().bounds;

		if(distanceMoveObject==0)
		{
			if(a.center.x >= b.center.x)
			{
				distanceMoveObject = ((a.size.x + b.size.x) / 2) - (a.center.x - b.center.x) + 0.001f;
				hitLeft = true; hitRight=false;
			}
			else
			{
				distanceMoveObject = (((a.size.x + b.size.x) / 2) - (b.center.x - a.center.x)  + 0.001f)*-1;
				hitLeft = false; hitRight=true;
			}
		}

		float Porcentage = (distanceMoveObject / ((a.size.x + b.size.x)*0.5f)) *10*Time.fixedDeltaTime;
		otherObject = objB;

		if(AttackerCode.velocity.y<0 && !AttackerCode.isGrounded)
		{
			if((AttackerCode.velocity.x>0 && distanceMoveObject > 0) || (AttackerCode.velocity.x<0 && distanceMoveObject < 0) )
			{
				canReposicionaA = false;
			}
		}

		// If the overlap is no larger than the character's own step this fixed frame, the other
		// object stays put. Example: an overlap of 0.011 with velocity.x 3 and a 0.02 s step gives
		// 0.010 <= 0.06, so B is not moved.
		if((Mathf.Abs(distanceMoveObject)-0.001f) <= Mathf.Abs(AttackerCode.velocity.x*Time.fixedDeltaTime))
		{
			canReposicionaB = false;
		}

		if(canReposicionaB && canReposicionaA)
		{
			// When both are grounded and the other character's own step covers the overlap, the
			// character stays put instead.
			if(AttackerCode.isGrounded && objB.GetComponent<areaEmptyScript>().cc && objB.GetComponent<areaEmptyScript>().cc.isGrounded)
			{

				if((Mathf.Abs(distanceMoveObject)-0.001f) <= Mathf.Abs(objB.GetComponent<areaEmptyScript>().cc.velocity.x*Time.fixedDeltaTime))
				{
					canReposicionaA = false;
				}
			}
		}

		if(Mathf.Abs(distanceMoveObject) > 0.001f)
		{
			// The default split is half each, and a blocked side hands its share to the other.
			float objectivePercentA = 0.5f;
			float objectivePercentB = 0.5f;

			if(!canReposicionaA && canReposicionaB)
			{
				objectivePercentA = 0;
				objectivePercentB = 1;
			}
			if(canReposicionaA && !canReposicionaB)
			{
				objectivePercentA = 1;
				objectivePercentB = 0;
			}

			if(AttackerCode.canParkour)
			{
				objectivePercentA = 0;
				objectivePercentB = 1;
				canReposicionaA = false;
			}

			// doFullMove scales B's share by the character's pending shift. Example: a pending
			// shift of -0.2 and a distance of -0.3 give 1 + (-0.2 / -0.3), about 1.67.
			if(objB.GetComponent<areaEmptyScript>()!=null && objB.GetComponent<areaEmptyScript>().doFullMove)
			{
				objectivePercentB = 1+(distanceMoveAttacker/distanceMoveObject);
				canReposicionaB = true;
			}

			// B's wall flags combined with the push sign override the split: some cases freeze the
			// character and give B the scaled share, others give both the full distance.
			if(canReposicionaA && canReposicionaB && objB.GetComponent<areaEmptyScript>()!=null)
			{
				if(objB.GetComponent<areaEmptyScript>().overlapingWallRight && distanceMoveObject >0)
				{
					canReposicionaA = false;
					objectivePercentA = 0;
					objectivePercentB = (1+(distanceMoveAttacker/distanceMoveObject));
				}
				if(objB.GetComponent<areaEmptyScript>().overlapingWallLeft && distanceMoveObject < 0)
				{
					canReposicionaA = false;
					objectivePercentA = 0;
					objectivePercentB = (1+(distanceMoveAttacker/distanceMoveObject));
				}
				if(canReposicionaA)
				{
					if(objB.GetComponent<areaEmptyScript>().overlapingWallRight && distanceMoveObject <0)
					{
						objectivePercentA = 1;
						objectivePercentB = 1;
					}
					if(objB.GetComponent<areaEmptyScript>().overlapingWallLeft && distanceMoveObject > 0)
					{
						objectivePercentA = 1;
						objectivePercentB = 1;
					}
				}
			}
			// A blocked character is re-enabled at half share when B's wall flag pairs with the
			// opposite push sign.
			if(!canReposicionaA)
			{
				if(objB.GetComponent<areaEmptyScript>().overlapingWallRight && distanceMoveObject < 0)
				{
					objectivePercentA = 0.5f;
					objectivePercentB = 1;
					canReposicionaA = true;
				}
				if(objB.GetComponent<areaEmptyScript>().overlapingWallLeft && distanceMoveObject > 0)
				{
					objectivePercentA = 0.5f;
					objectivePercentB = 1;
					canReposicionaA = true;
				}
			}

			// fixedPosCollision becomes the x where the character will end up, which
			// interseccionStay later pins to.
			fixedPosCollision = AttackerCode.controller.transform.position.x;
			if(canReposicionaA)
			{
				fixedPosCollision = AttackerCode.controller.transform.position.x + (distanceMoveObject *objectivePercentA);
			}

			// A running reposicionaA is not restarted; only fixedPosCollision changes.
			if(canReposicionaA && !inTransition)
			{
				object [] parm = new object [] { objectivePercentA, distanceMoveObject,timeReposDynamicArea };
				StartCoroutine("reposicionaA",parm);
			}
			if(canReposicionaB && objB.GetComponent<areaEmptyScript>()!=null)
			{
				// The third value handed to reposicionaB is this box's local x scale, not a frame
				// count.
				object [] parm2 = new object [] { objectivePercentB, distanceMoveObject,transform.localScale.x };
				objB.GetComponent<areaEmptyScript>().StartCoroutine("reposicionaB",parm2);
			}
		}
		else if(Mathf.Abs(distanceMoveObject) > 0 && Mathf.Abs(distanceMoveObject)<=0.001f)
		{
			// Overlaps of at most 0.001 are not animated; the other object is shifted by the
			// previous call's distance instead.
			Vector3 posFixPosB = objB.transform.position;
			posFixPosB.x = posFixPosB.x - distanceMove;
			objB.transform.position = posFixPosB;
		}

		distanceMove = distanceMoveObject;
	}
	/// <summary>
	/// Called on landing, and scans only when no reposicionaA is running.
	/// </summary>
	public void inGround()
	{
		if(!inTransition)
		{
			checkIntersects();
		}
	}



	/// <summary>
	/// Stops this object's reposicionaA and rebases the pin on the current x.
	/// </summary>
	public void reset()
	{
		StopCoroutine("reposicionaA"); 
		inTransition = false;
		distanceMoveAttacker = 0;
		fixedPosCollision = AttackerCode.controller.transform.position.x;
		goIntersectadosTemp.Clear();



	}
	/// <summary>
	/// Interpolates x over tEnd = fixedDeltaTime * (|distance| / scale.x) * frames. Example: 0.5,
	/// 1, 7 at 0.02 s gives 0.07 s, about 4 steps. Once t reaches 1, x is set to valChange and
	/// the loop ends.
	/// </summary>
	IEnumerator reposicionaA(object [] parms)
	{
		float Percent = (float)parms[0];
		float distanceMoveA = (float)parms[1];

		float tStart = 0;
		float frames = (float)parms[2]; 
		float tEnd = Time.fixedDeltaTime * ((Mathf.Abs(distanceMoveA) / transform.localScale.x) * frames);

		float valStart = AttackerCode.controller.transform.position.x;


		float valChange = (AttackerCode.controller.transform.position.x + (distanceMoveA*Percent));
		Vector3 newPosition = AttackerCode.controller.transform.position;

		// Stored negated, so a move from 3 to 3.25 gives -0.25, which interseccion reads while
		// this coroutine runs.
		distanceMoveAttacker = valStart - valChange;

		extra = 0;
		inTransition = true;
		// The loop exits only when x equals valChange exactly, which the _time >= 1 clamp
		// guarantees.
		while(Mathf.Abs(newPosition.x - valChange) > 0)
		{
			if(extra!=0)
			{
				valChange = valChange+extra;
				extra = 0;
				regenerateFixedPos(valChange);
			}
			float _time = tStart / tEnd;
			newPosition.x = Mathf.Lerp(valStart, valChange, _time);
			if(_time >= 1) newPosition.x = valChange;
			// Y is re-read each step so vertical movement carries on during the slide.
			newPosition.y = AttackerCode.controller.transform.position.y; 
			AttackerCode.controller.transform.position = newPosition;

			tStart = tStart+Time.fixedDeltaTime;
			yield return new WaitForFixedUpdate();
		}
		// On arrival the pin moves to the target and horizontal speeds are zeroed, so the
		// character does not drift back into the overlap.
		fixedPosCollision = valChange;
		AttackerCode.velocity.x = 0;
		AttackerCode.SpeedX = 0;
		AttackerCode.SpeedXGolpes = 0;
		inTransition = false;
		distanceMoveAttacker = 0;

	}
	void OnTriggerStay(Collider other) 
	{
		if (!this.enabled) return;
		if(other.name == "AreaEmpty")
		{
			interseccionStay(this.gameObject,other.gameObject);
		}
		else if(other.name == "AreaReposPlayer")
		{
			interseccionAreaStaticStay(other.gameObject);
		}
		else if(other.name == "Pared" || other.name == "ParedNo" && AttackerCode.isGrounded)
		{
			Bounds a = GetComponent<Collider>().bounds;
			Bounds b = other.GetComponent<Collider>().bounds;
			if (a.Intersects(b) && AttackerCode.isGrounded)
			{
				float distanceToMove = 0;
				if(a.center.x >= b.center.x)
				{
					distanceToMove = ((a.size.x + b.size.x) / 2) - (a.center.x - b.center.x) + 0.001f;
				}
				else
				{
					distanceToMove = (((a.size.x + b.size.x) / 2) - (b.center.x - a.center.x)  + 0.001f)*-1;
				}
				AttackerCode.controller.transform.position =  new Vector3( AttackerCode.controller.transform.position.x + distanceToMove,AttackerCode.controller.transform.position.y,AttackerCode.controller.transform.position.z);
			}
		}
	} 
	void OnTriggerExit(Collider other)
	{
		// Leaving any area box clears both side flags.
		if (other.name == "Area" || other.name == "AreaEmpty" || other.name == "AreaReposPlayer") 
		{
			hitLeft = false;
			hitRight = false;
		}
	}


	/// <summary>
	/// Clears the side flags and halts a running reposicionaA without zeroing speeds or moving the
	/// pin.
	/// </summary>
	public void exitObligado()
	{
		hitLeft = false;
		hitRight = false;
		if(inTransition)
		{
			StopCoroutine("reposicionaA");
			inTransition = false;
		}
	}
	/// <summary>
	/// Moves the pin target, and with stopVelocity also zeroes horizontal speeds.
	/// </summary>
	public void regenerateFixedPos(float pos,bool stopVelocity=false)
	{
		if(stopVelocity)
		{
			AttackerCode.velocity.x = 0;
			AttackerCode.SpeedX = 0;
			AttackerCode.SpeedXGolpes = 0;
		}
		fixedPosCollision = pos;
	}
	/// <summary>
	/// Runs each step while touching an "AreaEmpty". After the same early exits as interseccion, it
	/// holds the character at fixedPosCollision unless it is moving out of the overlap.
	/// </summary>
	void interseccionStay(GameObject objA, GameObject objB)
	{
		if(AttackerCode.jumpParkour)
		{
			fixedPosCollision = AttackerCode.controller.transform.position.x;
			return;
		}
		if(AttackerCode.inGrabOfChango)
		{
			fixedPosCollision = AttackerCode.controller.transform.position.x;
			return;
		}
		if(objB.GetComponent<areaEmptyScript>()!=null && objB.GetComponent<areaEmptyScript>().cc!=null && objB.GetComponent<areaEmptyScript>().cc.inGrabOfChango)
		{
			fixedPosCollision = AttackerCode.controller.transform.position.x;
			return;
		}

		if(!AttackerCode.isGrounded)
		{
			if(objB.GetComponent<areaEmptyScript>()!=null && objB.GetComponent<areaEmptyScript>().cc!=null && !objB.GetComponent<areaEmptyScript>().cc.isGrounded)
			{
				fixedPosCollision = AttackerCode.controller.transform.position.x;
				return;
			}
		}

		Bounds a = objA.GetComponent<Collider>().bounds;
		Bounds b = objB.GetComponent<Collider>().bounds;
		if (a.Intersects(b))
		{
			// The margin is subtracted here, so this distance is 0.002 smaller in size than the
			// one interseccion computes.
			if (a.center.x >= b.center.x)
			{
				distanceMoveStay = ((a.size.x + b.size.x) / 2) - (a.center.x - b.center.x) - 0.001f;
			}
			else
			{
				distanceMoveStay = (((a.size.x + b.size.x) / 2) - (b.center.x - a.center.x) - 0.001f)*-1;
			}


			bool chocandoPero = true;
			// Facing and moving in the push's sign means leaving the overlap, so no pin is
			// applied. Example: a distance of -0.3 with direction -1 and velocity.x -2 leaves the
			// character free.
			if(AttackerCode.direction<0 && AttackerCode.velocity.x < 0 && distanceMoveStay<0)
			{
				chocandoPero = false;
			}
			else if(AttackerCode.direction >0 && AttackerCode.velocity.x > 0 && distanceMoveStay > 0)
			{
				chocandoPero = false;
			}

			// While reposicionaA runs, the coroutine owns the position, so pinning is skipped.
			if(chocandoPero && !inTransition )
			{
				AttackerCode.velocity.x = 0;
				AttackerCode.SpeedX = 0;
				AttackerCode.SpeedXGolpes = 0;
				AttackerCode.controller.transform.position =  new Vector3( fixedPosCollision,AttackerCode.controller.transform.position.y,AttackerCode.controller.transform.position.z);
			}

		}


	}
}
