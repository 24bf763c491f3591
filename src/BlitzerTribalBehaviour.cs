/*
 * Drives an enemy's wall climb from physics ticks. While the body is grounded, not reacting and
 * not mid-hit, it scans sideways for walls named "Pared". On a probability roll it runs to the
 * wall, jumps onto it, climbs briefly, leaps off, and jabs at the player if it passes level with
 * them. FixedUpdate starts and stops the coroutines by name, and the checking and climbing flags
 * keep each one from being started twice. checkReaction and the end of jumpWall both call
 * stopChecking, which halts every coroutine on the component and clears the flags so FixedUpdate
 * can begin again.
 */
using UnityEngine;
using System.Collections;

public class BlitzerTribalBehaviour : MonoBehaviour
{
	/// <summary>
	/// Percent chance of climbing per roll: a roll is an integer from 0 to 99 and a climb needs
	/// climbProbability &gt;= roll, so 30 passes on 31 of the 100 outcomes and 100 always passes.
	/// </summary>
	[Range(0,100)]public float climbProbability;
	/// <summary>
	/// Height added to the body position for the 12-unit sideways wall rays in checkNearWalls.
	/// </summary>
	public float checkWallsRayHeight = 10f;

	private EnemyControllerBasico enemyController;
	private bool MeetsConditions;
	private bool isNearAWall;
	private bool isReacting;
	private bool isClimbing;
	private bool checkingNearWall;
	private bool checkingReaction;
	/// <summary>
	/// Seconds that must pass between climb rolls, counted in fixed steps by checkNearWalls.
	/// </summary>
	private float cooldown = 1f;

	/// <summary>
	/// Hits kept from the latest sideways scans in checkNearWalls; climbWall reads their distance
	/// at once to time its run toward the chosen wall.
	/// </summary>
	private RaycastHit leftRay;
	private RaycastHit rightRay;

	#region Getters and Setters
	#region IsNearAWall
	public bool IsNearAWall {
		get {
			return this.isNearAWall;
		}
		set {
			isNearAWall = value;
		}
	}
	#endregion
	#endregion

	#region MonoBehaviors
	void Start ()
	{
		enemyController = GetComponent<EnemyControllerBasico>();
		MeetsConditions = false;
		isNearAWall = false;
		isReacting = false;
		checkingNearWall = false;
		checkingReaction = false;
		isClimbing = false;
	}
	void FixedUpdate(){
		// StartCoroutine runs checkNearWalls up to its first yield at once, so checkingNearWall is
		// already true by the next test and checkReaction starts in the same tick.
		if(meetsConditions()){
			if(!checkingNearWall)
				StartCoroutine("checkNearWalls");
			if(!checkingReaction && checkingNearWall)
				StartCoroutine("checkReaction");
		}else{
			// Once the grounded-and-idle conditions fail, the scans are stopped; string-named
			// StopCoroutine matches them because they were started by name.
			if(checkingNearWall){
				StopCoroutine("checkNearWalls");
				checkingNearWall = false;
			}
			if(checkingReaction){
				StopCoroutine("checkReaction");
				checkingReaction = false;
			}
			// An airborne body that its controller marks as able to parkour, and that is not
			// player controlled, goes straight into jumpWall, with direction 1 meaning derecha and
			// any other value izquierda.
			if(!isClimbing && enemyController.bodyController.canParkour
				&& !enemyController.bodyController.PLAYERCONTROLLED){
				isClimbing = true;
				if(enemyController.bodyController.direction == 1){
					StartCoroutine("jumpWall","derecha");
				}else{
					StartCoroutine("jumpWall","izquierda");
				}
			}
			// If the player takes control of the body mid-climb, the wall routine is halted and
			// the flag cleared so a later climb can start.
			if(enemyController.bodyController.PLAYERCONTROLLED && isClimbing){
				isClimbing = false;
				StopCoroutine(("jumpWall"));
			}
		}
	}
	#endregion
	#region Methods
	void CheckNearWalls(){
	}
	/// <summary>
	/// Polls every fixed step for a "Pared" collider within 12 units on either side. cdSeconds
	/// starts at 0, so no roll happens until cooldown has passed. A hit that passes the cooldown
	/// resets cdSeconds before the right side is tested, so at most one side rolls per pass, and
	/// the left side is tested first.
	/// </summary>
	public IEnumerator checkNearWalls(){
		checkingNearWall = true;
		Vector3 left = Vector3.left * 3f;
		Vector3 right = Vector3.right * 3f;
		float cdSeconds = 0f;
		while(true){
			Vector3 actualPos = this.enemyController.bodyController.transform.position + new Vector3(0,checkWallsRayHeight,0);
			if(Physics.Raycast(actualPos,Vector3.left,out leftRay,12)){
				if(leftRay.collider.gameObject.name == "Pared" && cdSeconds >= cooldown){
					cdSeconds = 0f;
					// The seed is the whole second of play time, so rolls made after reseeding
					// within the same second give the same value.
					Random.seed = (int)Time.time;
					int prob = Random.Range(0,100);
					if(!isClimbing && climbProbability >= prob){
						// Communicating is set before the climb; climbWall or jumpWall set
						// EnemyActive when the climb ends.
						enemyController.SetGeneralState(AwarenessLevel.Communicating);
						StartCoroutine("climbWall","izquierda");
					}
				}
			}
			if(Physics.Raycast(actualPos,Vector3.right,out rightRay,12)){
				if(rightRay.collider.gameObject.name == "Pared"  && cdSeconds >= cooldown){
					cdSeconds = 0f;
					Random.seed = (int)Time.time;
					int prob = Random.Range(0,100);
					if(!isClimbing && climbProbability >= prob){
						enemyController.SetGeneralState(AwarenessLevel.Communicating);
						StartCoroutine("climbWall","derecha");
					}
				}
			}
			yield return new WaitForFixedUpdate();
			cdSeconds += Time.fixedDeltaTime;
		}
	}
	/// <summary>
	/// arma rutina que lleva a una trepada y un wall jump
	/// </summary>
	/// <param name="direccion">izquierda o derecha</param>
	private IEnumerator climbWall(string direccion){
		isClimbing = true;
		float tiempo = 0f;
		if(direccion.Equals("izquierda")){
			// Run time is wall distance over the body's original top run speed: a wall 6 units
			// away at speed 12 gives 0.5 seconds of held movement input, and the loop below waits
			// that same time before jumping.
			tiempo = leftRay.distance / enemyController.bodyController.getMaxVelRunOriginal;
			this.enemyController.sendToInput(InputAction.AxisMovementLeft,tiempo,false,ActionHeading.Izquierda,0);
		}else{
			tiempo = rightRay.distance / enemyController.bodyController.getMaxVelRunOriginal;
			this.enemyController.sendToInput(InputAction.AxisMovementRight,tiempo,false,ActionHeading.Derecha,0);
		}
		float seconds = 0f;
		while(seconds <= tiempo){
			yield return new WaitForFixedUpdate();
			seconds += Time.fixedDeltaTime;
		}
		HeadingState hs;
		if(direccion.Equals("izquierda")){
			hs = HeadingState.HeadingLeft;
		}else{
			hs = HeadingState.HeadingRight;
		}
		
		// Jump aimed toward the wall side, sent through AccionCombinada with its two timing
		// values.
		enemyController.bodyController.IObj.AccionCombinada(InputAction.JumpButton,UpDownState.UP,hs,0.3f,0.1f);
		
		Random.seed = (int)Time.time;
		// Pushes up only once ColWall reports contact, and gives up the climb if the body lands
		// again without it.
		bool leftGround = false;
		while(true){
			if(this.enemyController.bodyController.ColWall){
				this.enemyController.sendToInput(InputAction.VerticalAxisUp, 0.1f,false,ActionHeading.HaciaRandall,0);
				break;
			} 
			if(!this.enemyController.bodyController.isGrounded){
				leftGround = true;
			}else if(leftGround){
				enemyController.SetGeneralState(AwarenessLevel.EnemyActive);
				isClimbing = false;
				yield break;
			}
			yield return new WaitForFixedUpdate();
		}
		// Reached only after wall contact; the climb continues in jumpWall with the same
		// direction.
		StartCoroutine("jumpWall",direccion);
	}
	/// <summary>
	/// Climbs for a random 0.15 to 0.25 seconds. The climb is cut short by a ceiling within 8 units
	/// above a point 6 units up, or by no surface within 3 units on the climbing side. It then
	/// hangs for a random 0.5 to 2 seconds and jumps off.
	/// </summary>
	private IEnumerator jumpWall(string direccion){
		float seconds = 0f;
		float timeClimbing = Random.Range(0.15f,0.25f);
		HeadingState hs;
		if(direccion.Equals("izquierda")){
			hs = HeadingState.HeadingLeft;
		}else{
			hs = HeadingState.HeadingRight;
		}
		while(true){
			Vector3 actualPos = this.enemyController.bodyController.transform.position + new Vector3(0,6,0);
			if(seconds >= timeClimbing){
				this.enemyController.sendToInput(InputAction.VerticalAxisStop, 0.1f,false,ActionHeading.HaciaRandall,0);
				break;
			}
			if(Physics.Raycast(actualPos,Vector3.up,8)){
				this.enemyController.sendToInput(InputAction.VerticalAxisStop, 0.1f,false,ActionHeading.HaciaRandall,0);
				break;
			}
			if (hs == HeadingState.HeadingLeft)
			{
				if (!Physics.Raycast (actualPos,Vector3.left, 3f)) {
					this.enemyController.sendToInput(InputAction.VerticalAxisStop, 0.1f,false,ActionHeading.HaciaRandall,0);
					break;
				}
			}
			else {
				if (!Physics.Raycast (actualPos,Vector3.right, 3f)) {
					this.enemyController.sendToInput(InputAction.VerticalAxisStop, 0.1f,false,ActionHeading.HaciaRandall,0);
					break;
				}
			}
			yield return new WaitForFixedUpdate();
			seconds += Time.fixedDeltaTime;
		}
		Random.seed = (int)Time.time;
		float tiempo = Random.Range(0.5f,2f);
		seconds = 0f;
		while(true){
			if(seconds >= tiempo){
				tiempo = 0f;
				break;
			}
			yield return new WaitForFixedUpdate();
			seconds += Time.fixedDeltaTime;
		}
		enemyController.bodyController.IObj.AccionCombinada(InputAction.JumpButton,UpDownState.UP,HeadingState.HeadingZero,0.3f,0.017f);
		// espero un poco
		seconds = 0f;
		// Gives the leap 0.2 seconds before the airborne checks below begin.
		while(seconds <= 0.2f){
			yield return new WaitForFixedUpdate();
			seconds += Time.fixedDeltaTime;
		}
		// A 5-unit downward ray from 2 units up ends the fall on any solid, non-trigger collider
		// not named RandallCC. A 12-unit sideways ray that first hits an object named like the
		// player controller triggers a jab instead.
		while(!enemyController.bodyController.isGrounded){
			Vector3 actualPos = this.enemyController.bodyController.transform.position + new Vector3(0,2,0);
			RaycastHit down;
			if(Physics.Raycast(actualPos,Vector3.down,out down,5f) && !down.collider.isTrigger
				&& !down.collider.name.Equals("RandallCC")){
				break;
			}
			RaycastHit left;
			if(Physics.Raycast(actualPos,Vector3.left,out left,12f)
				&& left.collider.gameObject.name == EncounterController.Instance.ThePlayerController.name){
				enemyController.sendToInput(InputAction.JabButton,0.1f,false,ActionHeading.HaciaRandall,0);
				break;
			}
			RaycastHit right;
			if(Physics.Raycast(actualPos,Vector3.right,out right,12f)
				&& right.collider.gameObject.name == EncounterController.Instance.ThePlayerController.name){
				enemyController.sendToInput(InputAction.JabButton,0.1f,false,ActionHeading.HaciaRandall,0);
				break;
			}
			yield return new WaitForFixedUpdate();
		}
		// stopChecking also ends this coroutine and clears isClimbing, so FixedUpdate restarts the
		// scans once meetsConditions holds again.
		enemyController.SetGeneralState(AwarenessLevel.EnemyActive);
		stopChecking();
	}
	/// <summary>
	/// Polls the controller's state each step; on Reacting, stopChecking halts every coroutine
	/// here, including any climb in progress, and this one ends with them.
	/// </summary>
	public IEnumerator checkReaction(){
		checkingReaction = true;
		while(true){
			if(this.enemyController.generalState == AwarenessLevel.Reacting){
				this.isReacting = true;
				stopChecking();
				break;
			}else{
				this.isReacting = false;
			}
			yield return new WaitForFixedUpdate();
		}
	}
	/// <summary>
	/// StopAllCoroutines also stops those started by name, so no climb or check keeps running after
	/// its flag is cleared.
	/// </summary>
	public void stopChecking(){
		StopAllCoroutines();
		isClimbing = false;
		checkingNearWall = false;
		checkingReaction = false;
	}
	/// <summary>
	/// True only when the body is grounded, no reaction is active and no hit (currentGolpe) is in
	/// progress.
	/// </summary>
	public bool meetsConditions(){
		return	(
					!this.enemyController.bodyController.reactionActive &&
					this.enemyController.bodyController.isGrounded &&
					this.enemyController.bodyController.currentGolpe == null
				);
	}
	#endregion
}
