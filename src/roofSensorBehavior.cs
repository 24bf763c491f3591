/*
 * Drives an enemy's periodic action from the physics loop: when the enemy is active, grounded and
 * moving vertically, it casts a vertical ray, and if a surface lies in the configured distance
 * band it either runs the scripted Accion coroutine or waits a short retry cooldown. Accion turns
 * or faces the player, jumps and may fire, then hands off to EndActionAndCooldown. Three flags tie
 * the coroutines to FixedUpdate: flagAccion blocks new checks during an action, _doingCooldown
 * blocks them during waits, and dispara defers the cannon shot until the body is grounded.
 */
using UnityEngine;
using System.Collections;

public class RoofSensorBehavior : MonoBehaviour {
	public EnemyControllerBasico enemyControllerBasico;
	/// <summary>
	/// Pause after a finished action before the next ray check, counted in fixed steps by
	/// EndActionAndCooldown.
	/// </summary>
	public float SecondsCooldown = 3.5f;
	/// <summary>
	/// Pause after a hit that failed the probability roll; at a 0.02 s fixed step, 0.5 s takes 25
	/// steps.
	/// </summary>
	public float SecondsBetweenTries = 0.5f;
	
	private bool _doingCooldown = false;
	private Vector3 startPosition = new Vector3();
	private Vector3 verticalDirectionRay = new Vector3();
	private RaycastHit hit;
	private RaycastHit hitFloor;
	/// <summary>
	/// Ray length; hits at or below minimaDistanciaDelTecho are ignored, so a surface must lie
	/// strictly between the two.
	/// </summary>
	public float maximaDistanciaDelTecho;
	public float minimaDistanciaDelTecho;
	/// <summary>
	/// Percent chance to act on a hit: Random.Range(0,100) yields 0 to 99, so a value of 30 passes
	/// on 30 of the 100 results.
	/// </summary>
	public int probabilidadDeEjecutarAccion;
	public float AreaSpreadFromCenter = 5.5f;
	public Transform body;
	/// <summary>
	/// Set by the upward Accion variant; FixedUpdate fires the cannon on the first grounded step
	/// and clears it, which lets EndActionAndCooldown continue.
	/// </summary>
	private bool dispara;
	private float DireccionRelativaDeRandall;
	private EnemyStateControllerBase _botController;
	private InputControlObject _myIObj;
	private randallCharacterController _myBodyController;
	public bool flagAccion;
	/// <summary>
	/// Chosen from the sign of vertical velocity in FixedUpdate and read by Accion to pick its
	/// variant.
	/// </summary>
	private bool _startingFromTheFloor;

	public EnemyStateControllerBase botController{
		get{return this._botController;}
		set{ this._botController = value;}
	}
	
	public InputControlObject myIObj{
		get {return _myIObj;}
		set {_myIObj = value;}
	}

	public randallCharacterController myBodyController{
		get {return _myBodyController;}
		set {_myBodyController = value;}
	}

	void Awake(){
		botController = GetComponent<EnemyStateControllerBase> ();
		flagAccion = false;
	}

	void Start () {
		// Runs after Awake has cached botController, whose body controller and its IObj receive
		// the coroutines' input calls.
		myBodyController = botController.bodyController;
		myIObj = myBodyController.IObj;
		flagAccion = false;
	}
	
	// Update is called once per frame
	void FixedUpdate () {
		if (! botController.EnemigoInicializado)return;
		// Kept for cambiaDireccion, where -1 means left and any other value means right.
		DireccionRelativaDeRandall = EncounterController.Instance.getPlayerRelativePosition(botController.body.transform);
		// Checked before the early return below, so the deferred shot fires even while an action
		// is running.
		if (dispara && myBodyController.isGrounded){
			DisparaCannon ();
			dispara = false;
		}
		if (dispara || _doingCooldown)return;
		//si no esta en ejecucion y no es un enemigo durmiente
		if (!flagAccion && enemyControllerBasico.generalState == AwarenessLevel.EnemyActive && enemyControllerBasico.bodyController.isGrounded && enemyControllerBasico.bodyController.FASE == string.Empty && enemyControllerBasico.bodyController.stateRandall != randallCharacterController.State.Dash){
			// The ray ignores layers 2, 26 and 27.
			LayerMask mask = ~((1<<2)|(1<<26)|(1<<27));
			// With zero vertical velocity neither branch runs, and the ray reuses the origin and
			// direction left from the last call.
			if (enemyControllerBasico.bodyController.isGrounded && enemyControllerBasico.bodyController.velocity.y > 0f){
				//arriba
				_startingFromTheFloor = false;
				startPosition = body.position;
				startPosition.y -= 0.3f;
				verticalDirectionRay = Vector3.down;
			}else if (enemyControllerBasico.bodyController.isGrounded && enemyControllerBasico.bodyController.velocity.y < 0f){
				//abajo
				_startingFromTheFloor = true;
				startPosition = body.position;
				startPosition.y += 2f;
				verticalDirectionRay = Vector3.up;
			}
				// A hit on an object tagged Randall blocks the action, as does any hit within
				// minimaDistanciaDelTecho.
				if (Physics.Raycast (startPosition , verticalDirectionRay, out hit, maximaDistanciaDelTecho, (int)mask) && hit.collider.tag!="Randall" && hit.distance >minimaDistanciaDelTecho){
				
					//accion
					if (UnityEngine.Random.Range (0,100) < probabilidadDeEjecutarAccion){
						// Accion sets flagAccion at once, so later steps skip this block until
						// EndActionAndCooldown clears it.
						StartCoroutine("Accion");
					}else{
						_doingCooldown = true;
						StartCoroutine("CoolDownBetweenTries");
					}
				}
		}
	}
	IEnumerator CoolDownBetweenTries(){
		float seconds = 0f;
		while (true){
			if (seconds >= SecondsBetweenTries)break;
			yield return new WaitForFixedUpdate();
			// Time is added after each wait, so the loop ends on the first step where the total
			// reaches SecondsBetweenTries.
			seconds += Time.fixedDeltaTime; 
		}
		_doingCooldown = false;
	}
	IEnumerator EndActionAndCooldown(){
		while (true){
			// Waits until any deferred shot has fired and the body has landed; for variants that
			// never set dispara this only waits for landing.
			if (!dispara && enemyControllerBasico.bodyController.isGrounded)break;
			yield return new WaitForFixedUpdate();
		}
		// Set before flagAccion is cleared, so FixedUpdate keeps returning early through the whole
		// SecondsCooldown wait.
		_doingCooldown = true;
		enemyControllerBasico.SetGeneralState(AwarenessLevel.EnemyActive);
		flagAccion = false;
		float seconds = 0f;
		while (true){
			if (seconds >= SecondsCooldown)break;
			yield return new WaitForFixedUpdate();
			seconds += Time.fixedDeltaTime; 
		}
		_doingCooldown = false;
	}
	IEnumerator Accion(){
		flagAccion = true;
		enemyControllerBasico.SetGeneralState(AwarenessLevel.Communicating);
		if (_startingFromTheFloor){
			// Random.Range with ints excludes the upper bound, so this picks 0 or 1 with equal
			// odds.
			switch(UnityEngine.Random.Range (0,2)){
			case 0:
					//se orienta
				if (EncounterController.Instance.getPlayerRelativePosition(enemyControllerBasico.body.transform) == -1f){
					enemyControllerBasico.sendToInput(InputAction.AxisMovementLeft, 0f, false, ActionHeading.HaciaRandall,0);
				}else{
					enemyControllerBasico.sendToInput(InputAction.AxisMovementRight, 0f, false, ActionHeading.HaciaRandall,0);
				}
				// Three fixed steps let the turn toward the player take effect before the jump.
				yield return new WaitForFixedUpdate();
				yield return new WaitForFixedUpdate();
				yield return new WaitForFixedUpdate();
					//salto
				myIObj.SetButtonDown(InputAction.JumpButton, 1, HeadingState.HeadingZero, UpDownState.ZERO);
					//tiempo por resolucion de salto adelantado
				float seconds = 0f;
				while (true){
					if (seconds >= 0.25f)break;
					yield return new WaitForFixedUpdate();
					seconds += Time.fixedDeltaTime; 
				}
					//dispara
				myIObj.AccionCombinada(InputAction.SpecialButton, UpDownState.UP, HeadingState.HeadingZero, 0.05f,0.017f);
				// The cannon itself is fired later by FixedUpdate once the body is grounded again.
				dispara = true;
				yield return new WaitForFixedUpdate();
				break;
			case 1:
					//cambia de direccion
				cambiaDireccion ();
				//da un paso atras (con "underCode")
				yield return new WaitForFixedUpdate();
				botController.sendToInput (InputAction.AxisMovementStop, 0f, false, ActionHeading.HaciaRandall,0);
					//salto
				myIObj.SetButtonDown(InputAction.JumpButton, 1, HeadingState.HeadingZero, UpDownState.ZERO);
					//3 frames cambiando de direccion al lado contrario y caminando
				yield return new WaitForFixedUpdate();
				yield return new WaitForFixedUpdate();
				yield return new WaitForFixedUpdate();
				break;
			}
		}else{
			switch(UnityEngine.Random.Range (0,2)){
			case 0:
					//se orienta
				if (EncounterController.Instance.getPlayerRelativePosition(enemyControllerBasico.body.transform) == -1f){
					enemyControllerBasico.sendToInput(InputAction.AxisMovementLeft, 0f, false, ActionHeading.HaciaRandall,0);
				}else{
					enemyControllerBasico.sendToInput(InputAction.AxisMovementRight, 0f, false, ActionHeading.HaciaRandall,0);
				}
				yield return new WaitForFixedUpdate();
				yield return new WaitForFixedUpdate();
				yield return new WaitForFixedUpdate();
					//salto
				myIObj.SetButtonDown(InputAction.JumpButton, 1, HeadingState.HeadingZero, UpDownState.ZERO);
					//tiempo por resolucion de salto adelantado
				float seconds = 0f;
				while (true){
					if (seconds >= 0.2f)break;
					yield return new WaitForFixedUpdate();
					seconds += Time.fixedDeltaTime; 
				}
					//dispara
				myIObj.AccionCombinada(InputAction.SpecialButton, UpDownState.DOWN, HeadingState.HeadingZero, 0.05f,0.017f);
				yield return new WaitForFixedUpdate();
				break;
			case 1:
					//cambia de direccion
				cambiaDireccion ();
				//da un paso atras (con "underCode")
				yield return new WaitForFixedUpdate();
				botController.sendToInput (InputAction.AxisMovementStop, 0f, false, ActionHeading.HaciaRandall,0);
					//salto
				myIObj.SetButtonDown(InputAction.JumpButton, 1, HeadingState.HeadingZero, UpDownState.ZERO);
					//3 frames cambiando de direccion al lado contrario y caminando
				yield return new WaitForFixedUpdate();
				yield return new WaitForFixedUpdate();
				yield return new WaitForFixedUpdate();
				break;
			}
		}
		// Every variant ends here, which restores EnemyActive and clears flagAccion after landing.
		StartCoroutine("EndActionAndCooldown");
	}
	
	void cambiaDireccion(){
		// Input is sent only when facing differs from the player's side, so an enemy already
		// facing the player is left alone.
		if (myBodyController.direction != DireccionRelativaDeRandall){
			if (DireccionRelativaDeRandall == -1f){
				botController.sendToInput(InputAction.AxisMovementLeft,0f,false,ActionHeading.HaciaRandall,0);
			}else{
				botController.sendToInput(InputAction.AxisMovementRight,0f,false,ActionHeading.HaciaRandall,0);
			}
		}
	}
	
	void DisparaCannon(){
		Vector3 startPointOfProjectiles = enemyControllerBasico.bodyController.transform.position;
		startPointOfProjectiles.y += 0.5f;
		// The shared spawner's origin is set just before each generation, 0.5 above the enemy's
		// body.
		EncounterController.Instance.MyProjectileSpawner.Origin = startPointOfProjectiles;
		EncounterController.Instance.MyProjectileSpawner.GenerateRandomlyOverArea(4,6,AreaSpreadFromCenter,0.08f,0.2f);
	}
}
