/*
 * Runs a boss enemy's second phase once its controller reports it is initialised. Each time health
 * drops below a shrinking share of the maximum, the body runs to a wall, jumps and parkours off it
 * while invincible, then jabs on the way down. A separate watcher ends the fight when health falls
 * into the dying range, handing the first reward object to the death animation. Coroutines are
 * started and stopped by name. percentaje is the shared threshold that each finished or
 * interrupted action lowers, and the three flags keep stones and knife throws from overlapping.
 */
using UnityEngine;
using System.Collections;

public class ChicaPunkSegundaFase : MonoBehaviour
{
	/// <summary>
	/// Walls nearer than this many units are treated as too close to run at, so checkSides sends
	/// the body the other way.
	/// </summary>
	private const int MIN_JUMP_DIST = 10;
	public bool comportamientoActivo;
	/// <summary>
	/// Health percentage points taken off percentaje after each action: 10 turns 0.5 into 0.4.
	/// </summary>
	[Range(10f,50f)]public float vidaPorAccion = 10f;
	/// <summary>
	/// Fraction of maximum health below which the next action starts; at 0, startBehaviourAt ends
	/// without arming.
	/// </summary>
	[Range(0f,1f)]public float percentaje = 0.5f;
	/// <summary>
	/// Its BoxCollider is switched off for the length of an action and back on at landing.
	/// </summary>
	public GameObject areaEmpty;
	/// <summary>
	/// Health at or under this value, but not below zero, starts the death sequence.
	/// </summary>
	public float VidaParaMorir = 30f;
	/// <summary>
	/// Seconds after a pair of knives before another Airjab can throw again.
	/// </summary>
	public float knifesCooldown = 0.4f;
	private EnemyControllerBasico enemyController;
	bool stonesFalling;
	bool checkingStones;
	bool throwingKnifes;

	void Start ()
	{
	}
	
	void OnEnable ()
	{
		StartCoroutine ("waitForInit");
	}

	void OnDisable(){
		StopAllCoroutines();
	}

	/// <summary>
	/// Polls each fixed step so that init runs only after the controller reports it is initialised.
	/// </summary>
	IEnumerator waitForInit(){
		enemyController = GetComponent<EnemyControllerBasico> ();
		while (!enemyController.EnemigoInicializado) {
			yield return new WaitForFixedUpdate ();
		}
		init ();
	}

	public void init ()
	{
		this.enemyController = GetComponent<EnemyControllerBasico> ();
		StartCoroutine ("startBehaviourAt");
		StartCoroutine ("checkForDeath");
	}

	IEnumerator checkForDeath(){
		while (true) {
			// Checked once per fixed step; a negative health value does not count as dying here.
			if (enemyController.bodyController.LifeGauge.CurrentValue >= 0f
			    && enemyController.bodyController.LifeGauge.CurrentValue <= VidaParaMorir) {
				EndingChicaPunkEncounter animChica = enemyController.ObjetoMuerteAnimada.GetComponent<EndingChicaPunkEncounter>();
				if(EncounterController.Instance.currentEncounterObject != null){
					if(EncounterController.Instance.currentEncounterObject.GainedRewardObject.Count > 0){
						GameObject go = EncounterController.Instance.currentEncounterObject.GainedRewardObject[0];
						if(go != null){
							animChica.Dialog = go;
						}
					}
				}
				// StopAllCoroutines ends every running behaviour before die starts, so die runs
				// alone.
				StopAllCoroutines ();
				StartCoroutine ("die");
				break;
			}
			yield return new WaitForFixedUpdate ();
		}
	}

	IEnumerator die ()
	{
		enemyController.SetGeneralState (AwarenessLevel.Communicating);
		while (true) {
			// Waits for a grounded standing pose, then one more step, before hiding the model by
			// scaling it to zero and calling Die.
			if (enemyController.bodyController.isGrounded
			    && enemyController.bodyController.stateRandall == randallCharacterController.State.Stand) {
				break;
			}
			yield return new WaitForFixedUpdate ();
		}
		yield return new WaitForFixedUpdate ();
		enemyController.bodyController.anim.transform.localScale = Vector3.zero;
		enemyController.Die ();
	}

	/// <summary>
	/// Draws 23-unit debug rays to each side every fixed step, matching the range checkSides uses.
	/// </summary>
	public IEnumerator rays(){
		while(true){
			Vector3 actualPos = this.enemyController.bodyController.transform.position + new Vector3(0,2,0);
			Debug.DrawRay(actualPos,Vector3.left * 23);
			Debug.DrawRay(actualPos,Vector3.right * 23);
			yield return new WaitForFixedUpdate();
		}
	}
	public IEnumerator startBehaviourAt(){
		float seconds = 0f;
		if (percentaje > 0f) {
			// The threshold is fixed when the coroutine starts: a maximum of 200 at 0.5 gives 100,
			// and the next pass at 0.4 gives 80.
			float maxValueToStart = enemyController.bodyController.LifeGauge.CurrentMaxValue * percentaje;
			while (true) {
				if(this.GetComponent<EnemyStateControllerBase> ().EnemigoInicializado){
					// While waiting for the threshold, the body jumps 0.1 seconds after any moment
					// it can parkour.
					if(this.enemyController.bodyController.canParkour){
						seconds = 0f;
						while(seconds <= 0.1f){
							yield return new WaitForFixedUpdate();
							seconds += Time.fixedDeltaTime;
						}
						this.enemyController.sendToInput(InputAction.JumpButton, 0.2f, false, ActionHeading.HaciaRandall, 0);
					}
					float currentLife = enemyController.bodyController.LifeGauge.CurrentValue;
					// The action is handed to checkFinishReacting, which waits until any hit
					// reaction is over.
					if (currentLife <= maxValueToStart) {
						StartCoroutine ("checkFinishReacting");
						break;
					}
				}
				yield return new WaitForFixedUpdate ();
			}
		}
	}

	public IEnumerator checkFinishReacting ()
	{
		while (true) {
			if (!enemyController.bodyController.reactionActive) {
				checkSides ();
				break;
			}
			yield return new WaitForFixedUpdate ();
		}
	}

	/// <summary>
	/// Looks 23 units each way for "Pared". A wall within MIN_JUMP_DIST sends the body the opposite
	/// way. A farther wall, or another collider blocking the near ray, sends it toward that wall.
	/// If both sides see a wall, each side starts its own startNormalBehaviour; if neither does, it
	/// goes right.
	/// </summary>
	public void checkSides ()
	{
		RaycastHit left;
		RaycastHit right;
		bool wallFound = false;
		Vector3 actualPos = this.enemyController.bodyController.transform.position + new Vector3(0,2,0);
		Debug.DrawRay(actualPos,Vector3.left * 23);
		if(Physics.Raycast(actualPos,Vector3.left, out left,23)){
			if(left.collider.name.Equals("Pared")){
				Debug.DrawRay(actualPos,Vector3.left * MIN_JUMP_DIST);
				if(Physics.Raycast (actualPos,Vector3.left, out left,MIN_JUMP_DIST)){
					if(left.collider.name.Equals("Pared")){
						StartCoroutine(startNormalBehaviour(ActionHeading.Derecha));
					}else{
						StartCoroutine(startNormalBehaviour(ActionHeading.Izquierda));
					}
				}else{
					StartCoroutine(startNormalBehaviour(ActionHeading.Izquierda));
				}
				wallFound = true;
			}
		}
		Debug.DrawRay(actualPos,Vector3.right * 23);
		if(Physics.Raycast(actualPos,Vector3.right, out right,23)){
			if(right.collider.name.Equals("Pared")){
				if(Physics.Raycast (actualPos,Vector3.right, out right,MIN_JUMP_DIST)){
					if(right.collider.name.Equals("Pared")){
						StartCoroutine(startNormalBehaviour(ActionHeading.Izquierda));
					}else{
						StartCoroutine(startNormalBehaviour(ActionHeading.Derecha));
					}
				}else{
					StartCoroutine(startNormalBehaviour(ActionHeading.Derecha));
				}
				wallFound = true;
			}
		}
		if(!wallFound){
			StartCoroutine(startNormalBehaviour(ActionHeading.Derecha));
		}
	}

	public IEnumerator startNormalBehaviour (ActionHeading dir)
	{
		// The body stays invincible, with areaEmpty's collider off, until it lands at the end of
		// this routine.
		enemyController.SetGeneralState (AwarenessLevel.Communicating);
		this.areaEmpty.GetComponent<BoxCollider>().enabled = false;
		this.enemyController.bodyController.IsInvencible = true;
		if(dir == ActionHeading.Izquierda){
			this.enemyController.sendToInput(InputAction.AxisMovementLeft,0.1f,false,dir,0);
		}else{
			this.enemyController.sendToInput(InputAction.AxisMovementRight,0.1f,false,dir,0);
		}
		Vector3 rayDir = Vector3.zero;
		HeadingState hs = HeadingState.HeadingZero;
		if (dir == ActionHeading.Izquierda)
		{
			rayDir = Vector3.left;
		}	
		else {
			rayDir = Vector3.right;
		}
		if(dir == ActionHeading.Izquierda)
		{
			hs = HeadingState.HeadingLeft;
		}
		else{
			hs = HeadingState.HeadingRight;
		}
		while(true){
			Vector3 actualPos = this.enemyController.bodyController.transform.position + new Vector3(0,2,0);
			Debug.DrawRay(actualPos,rayDir * 10);
			RaycastHit wallRay;
			// Only a collider named Pared within 10 units ends the run; anything else ahead is
			// ignored.
			if(Physics.Raycast(actualPos,rayDir,out wallRay,10)){
				if(wallRay.collider.name.Equals("Pared")){
					enemyController.sendToInput(InputAction.JumpButton, 0.2f,false,ActionHeading.HaciaRandall,0);
					break;
				}
			}
 			yield return new WaitForFixedUpdate();
 		}
		// MAKE SURE THAT PARKOUR CAN EXECUTE
		float seconds = 0f;
		// The second jump comes only once the body reports it can parkour, then after 0.1 seconds,
		// as in startBehaviourAt.
		while(true){
			if(this.enemyController.bodyController.canParkour){
				while(seconds <= 0.1f){
					yield return new WaitForFixedUpdate();
					seconds += Time.fixedDeltaTime;
				}
				this.enemyController.sendToInput(InputAction.JumpButton, 0.2f,false,ActionHeading.HaciaRandall,0);
				break;
			}
			yield return new WaitForFixedUpdate();
 		}
		this.enemyController.sendToInput(InputAction.BothAxisStop, 0f,false,ActionHeading.HaciaRandall,0);
		yield return new WaitForSeconds (0.1f);
		while(true){
			// The jab is held back until jumpFalling is set, so it comes on the way down.
			if(this.enemyController.bodyController.jumpFalling){
				break;
			}
			yield return new WaitForFixedUpdate();
 		}
		this.enemyController.bodyController.IObj.AccionCombinada(InputAction.JabButton,UpDownState.ZERO,HeadingState.HeadingZero,0.05f,0.017f);
		while(true){
			// Invincibility and the area collider are restored only on touching ground.
			if(this.enemyController.bodyController.isGrounded){
				this.areaEmpty.GetComponent<BoxCollider>().enabled = true;
				this.enemyController.bodyController.IsInvencible = false;
				break;
			}
			yield return new WaitForFixedUpdate();
 		}
		comportamientoActivo = false;
		enemyController.SetGeneralState (AwarenessLevel.EnemyActive);
		StopCoroutine ("checkReaction");
		// Each finished action lowers the threshold: 0.4 with vidaPorAccion 10 becomes 0.3, so the
		// next action needs more damage.
		percentaje = getNewPercentaje(percentaje);
		StartCoroutine ("startBehaviourAt");
	}
	/// <summary>
	/// Polls the current hit each step. A jabLow drops six sequential projectiles over an area from
	/// 4 units above the body, and an Airjab throws knives. The flags keep each from repeating
	/// until checkStones or throwKnifes clear them.
	/// </summary>
	public IEnumerator fallingStones(){
		bool nameHasChanged = false;
		while(true){
			Vector3 actualPos = this.enemyController.bodyController.transform.position + new Vector3(0,4f,0);
			if(enemyController.bodyController.currentGolpe != null){
				if(enemyController.bodyController.currentGolpe.NAME.Equals("jabLow") && !stonesFalling){
					stonesFalling = true;
					EncounterController.Instance.MyProjectileSpawner.Origin = actualPos;
					EncounterController.Instance.MyProjectileSpawner.GenerateSequentialOverArea(6,6f,0.5f);
					if(!checkingStones){
						checkingStones = true;
						StartCoroutine("checkStones");
					}
				}
				Debug.DrawRay(EncounterController.Instance.MyProjectileSpawner.Origin,Vector3.up * 100);
				if(enemyController.bodyController.currentGolpe.NAME.Equals("Airjab") && !throwingKnifes){
					throwingKnifes = true;
					StartCoroutine("throwKnifes",actualPos);
				}
			}
			yield return new WaitForFixedUpdate();
 		}
	}

	public IEnumerator throwKnifes(Vector3 pos){
		// GunLenght is set before each shot; the two shots leave the same point at mirrored
		// angles, 145 and -145.
		EncounterController.Instance.GunLenght = 5F;
		EncounterController.Instance.ShootOnce(145,ProjectileClass.ProyectilChicaPunk,pos,1f,1f);
		EncounterController.Instance.GunLenght = 5F;
		EncounterController.Instance.ShootOnce(-145,ProjectileClass.ProyectilChicaPunk,pos,1f,1f);
		float seconds = 0f;
		while(true){
			if(seconds >= knifesCooldown){
				throwingKnifes = false;
				break;
			}	
			yield return new WaitForFixedUpdate();
			seconds += Time.fixedDeltaTime;
 		}
	}

	/// <summary>
	/// Clears both stone flags after 1 second, allowing the next jabLow to spawn stones.
	/// </summary>
	public IEnumerator checkStones(){
		float seconds = 0f;
		while(true){
			if(seconds >= 1f){
				stonesFalling = false;
				checkingStones = false;
				break;
			}
			yield return new WaitForFixedUpdate();
			seconds += Time.fixedDeltaTime;
 		}
	}

	public IEnumerator checkReaction ()
	{
		while (true) {
			// On Reacting, every coroutine on the component stops, percentaje is lowered and
			// startBehaviourAt is armed again.
			if (enemyController.generalState == AwarenessLevel.Reacting) {
				stopBehaviour();
				percentaje = getNewPercentaje(percentaje);
				StartCoroutine ("startBehaviourAt");
				break;
			}
			yield return new WaitForFixedUpdate ();
		}
	}

	public void stopBehaviour ()
	{
		StopAllCoroutines ();
	}

	/// <summary>
	/// Subtracts vidaPorAccion as a percentage and clamps at zero: 0.05 minus 0.1 gives 0, after
	/// which startBehaviourAt no longer arms.
	/// </summary>
	public float getNewPercentaje(float oldPercentaje){
		float result = oldPercentaje - (vidaPorAccion * 0.01f);
		if (result < 0) {
			result = 0;
		}
		return result;
	}
}
