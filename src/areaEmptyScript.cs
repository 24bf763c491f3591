/*
 * Keeps a character's area, or this object itself without a controller, from overlapping objects
 * named Area and walls. FixedUpdate clears the wall flags and, when grounded or without a
 * controller, casts short rays left and right for solid Pared objects. Trigger contacts with Area
 * measure the x overlap of the bounds. When the character is moving and not sliding, they zero its
 * speeds and snap it clear. reposicionaB slides the object over several steps and reads the wall
 * flags to cancel. On a cancel it pushes opposing areas and the AreaLimite back. inTransition
 * marks a slide in progress and blocks snapping meanwhile.
 */
using UnityEngine;
using System.Collections;

public class areaEmptyScript : MonoBehaviour {
	public randallCharacterController cc;
	public bool overlapingWall = false;
	public bool overlapingWallLeft = false;
	public bool overlapingWallRight = false;
	public float distanceCol = 0f;
	public bool movesRandall =  false;
	public float distToMove = 0f;
	public bool inTransition = false;
	public bool doFullMove = false;
	private float fixedPosCollision = 0f;
	private float timeToEnter = 0f;
	public string CajaNum = string.Empty;
	private bool hitLeft = false;
	private bool hitRight = false;
	
	/// <summary>
	/// An airborne character keeps all wall flags false for this step.
	/// </summary>
	void FixedUpdate () {
		overlapingWall = false;
		overlapingWallLeft = false;
		overlapingWallRight = false;
		if(cc != null){
			if(cc.isGrounded){
				check();
			}
		}else{
			check();
		}
	}
	//--------------------
	void OnTriggerEnter(Collider other) {
		if(!this.enabled){return;}
		if (other.name == "Area") { 
			// Stops a second entry with the same Time.time from being handled twice.
			if(Time.time != timeToEnter ){
				interseccion(other.gameObject,true,true,0f,false);
		   	 }
		   	timeToEnter = Time.time;
		}
	}
	
	void OnTriggerStay(Collider other) {
		if(!this.enabled){return;}
		if (other.name == "Area") {
		  interseccionStay(other.gameObject);
		}
	}
	
	/// <summary>
	/// Each activation names the object AreaEmpty and tags it AreaPlayerEmpty.
	/// </summary>
	void OnEnable(){
  		this.name = "AreaEmpty";
		this.tag = "AreaPlayerEmpty";
  }
	
	/// <summary>
	/// Same overlap push as interseccion, repeated every stay step, but hitLeft and hitRight are
	/// not updated.
	/// </summary>
	private void interseccionStay(GameObject objB){
		if(cc != null){
			if(cc.inGrabOfChango){return;}
		}
		if(objB.GetComponent<AreaLimite>()){
			if(objB.GetComponent<AreaLimite>().AttackerCode.inGrabOfChango){return;}
		}
		
		Bounds boundsA = GetComponent<Collider>().bounds;
		Bounds boundsB = objB.GetComponent<Collider>().bounds;
		
		float distanceMoveObject = 0f;
			// Overlap plus 0.001: centres 2 and 1 with widths 2 and 2 give (2+2)/2 - 1 + 0.001 =
			// 1.001 to the right; the sign flips when this object is left of the other.
			if(boundsA.center.x >= boundsB.center.x){
				distanceMoveObject = (boundsA.size.x + boundsB.size.x)/2 - (boundsA.center.x - boundsB.center.x) + (0.001f);
			}else{
				distanceMoveObject = ((boundsA.size.x + boundsB.size.x)/2 - (boundsB.center.x - boundsA.center.x) + (0.001f)) * -1;
			}
		if(cc != null){
			fixedPosCollision = cc.controller.transform.position.x + distanceMoveObject;
			if(!inTransition){
				// A stationary character is not moved, even when overlapping.
				if(cc.velocity.x != 0){
					cc.velocity.x = 0;
					cc.SpeedX = 0;
					cc.SpeedXGolpes = 0;
					cc.controller.transform.position = new Vector3(fixedPosCollision,cc.controller.transform.position.y,cc.controller.transform.position.z);
				}
			}
		}
	}
	
	private void interseccion(GameObject objB, bool canReposicionaA = true, bool canReposicionaB = true, float distanceMoveObject = 0, bool full = false){
		if(cc != null){
			if(cc.inGrabOfChango){return;}
		}
		if(objB.GetComponent<AreaLimite>()){
			if(objB.GetComponent<AreaLimite>().AttackerCode.inGrabOfChango){return;}
		}
		
		Bounds boundsA = GetComponent<Collider>().bounds;
		Bounds boundsB = objB.GetComponent<Collider>().bounds;
		
		// A nonzero distance argument is used as given and leaves hitLeft and hitRight unchanged.
		if(distanceMoveObject == 0){
			if(boundsA.center.x >= boundsB.center.x){
				distanceMoveObject = (boundsA.size.x + boundsB.size.x)/2 - (boundsA.center.x - boundsB.center.x) + (0.001f);
				hitLeft = true;
				hitRight = false;
			}else{
				distanceMoveObject = ((boundsA.size.x + boundsB.size.x)/2 - (boundsB.center.x - boundsA.center.x) + (0.001f)) * -1;
				hitLeft = false;
				hitRight = true;
			}
		}
		if(cc != null){
			fixedPosCollision = cc.controller.transform.position.x + distanceMoveObject;
			if(!inTransition){
				if(cc.velocity.x != 0){
					cc.velocity.x = 0;
					cc.SpeedX = 0;
					cc.SpeedXGolpes = 0;
					cc.controller.transform.position = new Vector3(fixedPosCollision,cc.controller.transform.position.y,cc.controller.transform.position.z);
				}
			}
		}
	}
	
	/// <summary>
	/// Takes one object array: parms[0] is the share of the move, parms[1] the distance and
	/// parms[2] a divisor for duration. With distance 2, share 0.5 and start x 5, the target is 4.
	/// With divisor 7 and a 0.02 step, tEnd is 0.02 * 2 / 7 * 7 = 0.04.
	/// </summary>
	public IEnumerator reposicionaB(object[] parms){
		float Percent = (float)parms[0];
		float distanceMoveA = (float)parms[1];
		float tStart = 0f;
		float tEnd = Time.fixedDeltaTime * (Mathf.Abs(distanceMoveA)/(float)parms[2] * 7);
		
		float valStart = this.transform.position.x;
		float valChange = this.transform.position.x - (distanceMoveA * Percent);
		
		Vector3 pos = this.transform.position;
		if(cc != null){
			valStart = cc.controller.transform.position.x;
			valChange = cc.controller.transform.position.x - (distanceMoveA * Percent);
			pos = cc.controller.transform.position;
		}
		
		
		inTransition = true;
		bool canceltransition = false;
		// A negative distance moves right and a positive one moves left, so a wall on that side
		// cancels the slide.
		if(overlapingWallRight && distanceMoveA < 0){
			canceltransition = true;
		}
		float extra = 0f;
		// Once the time reaches 1, the step is set to the target itself, which ends the loop.
		while(Mathf.Abs(pos.x- valChange)  > 0f && !canceltransition){
			float _time = (tStart / tEnd); 
			if(cc != null){
			// Being grabbed ends the slide at once and clears inTransition.
			if(cc.inGrabOfChango){
				canceltransition = true;
				inTransition = false;
				yield break;
			}}
			if(overlapingWallRight && distanceMoveA < 0){
				canceltransition = true;
			}
			
			if(overlapingWallLeft && distanceMoveA > 0){
				canceltransition = true;
			}
			if(canceltransition){
				// On cancel, extra is the overlap with Area plus a 0.2 margin, or 0 if they do not
				// intersect.
				GameObject goArea = GameObject.Find("Area");
				if(goArea != null){
					Bounds boundsA = goArea.GetComponent<Collider>().bounds;
					Bounds boundsC = GetComponent<Collider>().bounds;
					if (boundsA.Intersects(boundsC)){
						if(boundsA.center.x >= boundsC.center.x){
							extra = (boundsA.size.x + boundsC.size.x)/2 - (boundsA.center.x - boundsC.center.x) + (0.2f);
						}else{
							extra = ((boundsA.size.x + boundsC.size.x)/2 - (boundsC.center.x - boundsA.center.x) + (0.2f)) * -1;
						}
					}

					inTransition = false;
					int counts = 0;
					// Other sliding areas touching Area whose doubled-plus overlap, times 2.2,
					// points against this slide are stopped and pushed through
					// intersectionExterna.
					foreach (GameObject go in goArea.GetComponent<AreaLimite>().goIntersectadosTemp){
						if(go.GetComponent<areaEmptyScript>().inTransition && go != this.gameObject){
							float distanceMoveStay = 0f;
							Bounds boundsB = go.GetComponent<Collider>().bounds;
							if (boundsA.Intersects(boundsB)){
								if(boundsA.center.x >= boundsB.center.x){
									distanceMoveStay = (boundsA.size.x + boundsB.size.x)/2 - (boundsA.center.x - boundsB.center.x) + (0.0001f);
								}else{
									distanceMoveStay = ((boundsA.size.x + boundsB.size.x)/2 - (boundsB.center.x - boundsA.center.x) + (0.0001f)) * -1;
								}
							}
							distanceMoveStay = distanceMoveStay*2.2f;
							if( (distanceMoveA > 0 && distanceMoveStay < 0) || (distanceMoveA < 0 && distanceMoveStay > 0) ){
								go.GetComponent<areaEmptyScript>().StopCoroutine("reposicionaB");
								go.GetComponent<areaEmptyScript>().movesRandall = false;
								goArea.GetComponent<AreaLimite>().intersectionExterna(go,false,distanceMoveStay);
								counts++;
							}
						}
					}
					// With extra 0.3, factor 0.5 gives 0.15, or 0.45 when doFullMove pushed
					// another area. If AreaLimite is not sliding, factor 1 gives 0.3, and its
					// fixed position is regenerated from the attacker's x plus that value.
					float factor = 0.5f;
					if(doFullMove && counts > 0){
						factor = 1.5f;
					}
					if(!goArea.GetComponent<AreaLimite>().inTransition){
						factor = 1f;
						goArea.GetComponent<AreaLimite>().regenerateFixedPos(goArea.GetComponent<AreaLimite>().AttackerCode.controller.transform.position.x + (extra*factor),true);
					}
					goArea.GetComponent<AreaLimite>().extra = extra*factor;
				}
			}
			if(!canceltransition){
				// After a cancel, x stays at the previous step's value.
				pos.x = _time >= 1f ? valChange : Mathf.Lerp(valStart, valChange, _time);
			}

			if(cc != null){
				// Only x is driven; y is reread each step so vertical motion from elsewhere is
				// kept.
				pos.y = cc.controller.transform.position.y;
				cc.controller.transform.position = pos;
			}else{
				pos.y = this.transform.position.y;
				this.transform.position = pos;
			}
			tStart += Time.fixedDeltaTime;
			yield return new WaitForFixedUpdate();
		}
		inTransition = false;
	}
	
	
	//--------
	//--------BUSCA COLISIONES A LA DERECHA E IZQUIERDA DE MI
	private void check(){
		Vector3 dir = Vector3.left;
		Vector3 ori = transform.position;
		ori.z = -0.25f;
		float distance = transform.localScale.x * 0.5f;
		RaycastHit hit;
		Ray ray = new Ray(ori,Vector3.left);
		if(Physics.Raycast(ray,out hit,distance) && hit.collider.isTrigger == false && hit.transform.gameObject.name.StartsWith("Pared")){
			overlapingWall = true;
			overlapingWallLeft = true;
			distanceCol = distance - hit.distance;
		}
		
		//----------
		RaycastHit hit2;
		Ray ray2 = new Ray(ori,Vector3.right);
		if(Physics.Raycast(ray2,out hit2,distance) && hit2.collider.isTrigger == false  && hit2.transform.gameObject.name.StartsWith("Pared")){
			overlapingWall = true;
			overlapingWallRight = true;
			distanceCol = distance -hit2.distance;
		}
	}
}
