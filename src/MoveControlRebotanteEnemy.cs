/*
 * Drives a bouncing enemy that sits anchored to a surface, leaps along a chosen angle and sticks
 * to the solid collider it reaches. SetNewAngle starts waitAndSetNewAngle, which plays the
 * take-off frames, sets the launch velocity and starts moveToNewPosition. That coroutine
 * decelerates each physics step until setCurrentAnchor finds a surface ahead, then the body is
 * snapped to it and the landing frames play. FixedUpdate copies _myCurrentSpeed into the rigidbody
 * every step, so the other methods steer the enemy only by writing that vector. The RaycastHit
 * field hit is shared by the ray methods, and setCurrentAnchor reads it right after
 * validateFrontalRay fills it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MoveControlRebotanteEnemy : MonoBehaviour {
	private float factorSpeed = 1f;

	public float sightRayDistance = 30;
	/// <summary>
	/// True from SetNewAngle until moveToNewPosition finishes its landing frames; FullStop also
	/// clears it.
	/// </summary>
	bool _doingMovement;
	public bool DoingMovement{get{return _doingMovement;}}
	private GameObject _hitBox;
	public GameObject efecto;
	private GameObject _myBody;
	public GameObject MyBody{get{return _myBody;}}
	/// <summary>
	/// Launch direction in degrees, counterclockwise from +x, set by waitAndSetNewAngle and used by
	/// validateFrontalRay to aim its probe.
	/// </summary>
	private float myBodyAngle;

	private GameObject _myAnimation;
	public GameObject MyAnimation{get{return _myAnimation;}}
	private Animator _myAnimator;
	public Animator MyAnimator{get{return _myAnimator;}}
	private Rigidbody _rigidBody;
	private ReactionAlone _myHitBox;

	/// <summary>
	/// Estas son las posiciones iniciales del Movimiento para poder regresar a la misma posicion si entra en Encounter.
	/// </summary>
	public HeadingState direccionHorizontalInicial;
	public UpDownState direccionVerticalInicial;


	private HeadingState _direccionHorizontal;

	/// <summary>
	/// Movimiento a derecha y a izquierda
	/// </summary>
	public HeadingState DireccionHorizontal{
		get{ return _direccionHorizontal; }
		set{ _direccionHorizontal = value; }
	}
	private UpDownState _direccionVertical;
	/// <summary>
	/// Movimiento para arriba y para abajo.
	/// </summary>
	public UpDownState DireccionVertical{
		get{ return _direccionVertical; }
		set{ _direccionVertical = value; }
	}

	private AnchorPosition _currentAnchorPosition;
	public AnchorPosition CurrentAnchorPosition{
		get{ return _currentAnchorPosition; }
	}
	private Quaternion originalRotation;

	/// <summary>
	/// Velocidad maxima de Patrullaje
	/// </summary>
	public float MaxSpeed;
	/// <summary>
	/// Velocidad minima de Patrullaje
	/// </summary>
	public float MinSpeed;
	/// <summary>
	/// Aceleracion luego de ser detectado un objetivo.
	/// </summary>
	public float Acceleration;
	/// <summary>
	/// Desaceleracion luego de ser detectado un objetivo.
	/// </summary>
	public float Deceleration;

	/// <summary>
	/// velocidad actual de Movimiento del Enemigo.
	/// </summary>
	private Vector3 _myCurrentSpeed;
	public Vector3 MyCurrentSpeed{get{return _myCurrentSpeed;}}
	/// <summary>
	/// Variables de control del IDLE despues de completado su recorrido.
	/// </summary>
	public float IdleSecondsMin;
	public float IdleSecondsMax;
	private bool _doingIdle;
	public bool DoingIdle{get{return _doingIdle;}}
	/// <summary>
	/// Lengths, in physics steps, of the take-off and landing animation phases; on each step the
	/// frame index is passed to the animator.
	/// </summary>
	public float totalJumpWonkieCounter,totalJumpLandingCounter;
	/// <summary>
	/// Bandera para pausar el tiempo del idle.
	/// </summary>
	private bool _pauseIdleCounter;
	public bool PauseIdleCounter{
		get{ return _pauseIdleCounter; }
		set{ _pauseIdleCounter = value; }
	}

	/// <summary>
	/// Aqui se acomulan todas las superficies adonde este enemigo se puede adherir dependiendo de su comportamiento.
	/// </summary>
	public List<string> AttachableSurfaceNames;

	private float posXpared;
	private float posYpared;
	//nuevo para acercamiento
	private bool _doingApproximation;
	private Vector3 _posInterseccionRayo;
	private int _contadorValidacion;
	// Use this for initialization
	void Start () {
		// Child objects are looked up by name, so the prefab needs Cuerpo with a Danio child, and
		// Animacion with a ModelAnimation child that holds the Animator.
		_myBody = transform.FindChild("Cuerpo").gameObject;
		_myBody.gameObject.layer = 1;//Dummy
		// These calls switch off collisions between layer 1 and layers 26 and 27 globally, for
		// every object on those layers, not only this enemy.
		Physics.IgnoreLayerCollision(1, 26);
		Physics.IgnoreLayerCollision(1, 27);

		_hitBox = _myBody.transform.FindChild("Danio").gameObject;
		_hitBox.SetActive (false);
		efecto.SetActive (false);

		originalRotation = _myBody.transform.rotation;
		_rigidBody = _myBody.GetComponent<Rigidbody> ();

		_myAnimation = transform.FindChild("Animacion").gameObject;
		_myAnimator = _myAnimation.transform.FindChild("ModelAnimation").GetComponent<Animator>();

		// Init runs last because rotateAnimation needs _myAnimation and _myAnimator, which are
		// found just above.
		Init (GetComponent<BehaviorControlRebotanteEnemy>().PosicionInicialCuerpo);
	}
	/// <summary>
	/// The coroutines are stopped by name, which works only because each was started with the
	/// string form of StartCoroutine; zeroing speed makes the next FixedUpdate halt the rigidbody.
	/// </summary>
	public void FullStop() {
		StopCoroutine ("stayIdle");
		StopCoroutine ("waitAndSetNewAngle");
		StopCoroutine ("moveToNewPosition");
		_myCurrentSpeed.x = 0f;
		_myCurrentSpeed.y = 0f;
		_doingIdle = false;
		_doingMovement = false;
		_hitBox.SetActive (false);
		efecto.SetActive (false);
	}
	/// <summary>
	/// In flight the model is centred and its container is turned to the launch angle. When
	/// anchored, the container is reset and the model is offset half a unit toward the surface and
	/// turned to stand on it; only the four listed anchors move the model.
	/// </summary>
	private void rotateAnimation(bool flying, float angle) {
		if (flying) {
			_myAnimator.transform.localPosition = new Vector3 (0, 0, 0);
			_myAnimator.transform.rotation = Quaternion.Euler (90, 90, 0);
			_myAnimation.transform.rotation = Quaternion.Euler (0, 0, angle);
		} else {
			_myAnimation.transform.rotation = Quaternion.Euler (0, 0, 0);
			switch (_currentAnchorPosition) {
			case AnchorPosition.OnTheCeiling:
				_myAnimator.transform.localPosition = new Vector3 (0, 0.5f, 0);
				_myAnimator.transform.rotation = Quaternion.Euler (180, 90, 0);
				break;
			case AnchorPosition.OnTheGround:
				_myAnimator.transform.localPosition = new Vector3 (0, -0.5f, 0);
				_myAnimator.transform.rotation = Quaternion.Euler (0, 90, 0);
				break;
			case AnchorPosition.OnTheLeftWall:
				_myAnimator.transform.localPosition = new Vector3 (-0.5f, 0, 0);
				_myAnimator.transform.rotation = Quaternion.Euler (90, 90, 0);
				break;
			case AnchorPosition.OnTheRightWall:
				_myAnimator.transform.localPosition = new Vector3 (0.5f, 0, 0);
				_myAnimator.transform.rotation = Quaternion.Euler (270, 90, 0);
				break;
			}
		}
	}
	/// <summary>
	/// Casts from the body toward a point 1.5 units above the player at z 0, with the length capped
	/// at sightRayDistance. It returns true only when the first collider hit is named RandallCC, so
	/// anything in between blocks sight; it also overwrites the shared hit field.
	/// </summary>
	public bool lookForRandall(){
		bool fueDetectado = false;
		Vector3 direccionRayo;
		float distanciaRayo;
		float anguloRayo;

		Vector3 startRayPosition = _myBody.transform.position;
		Vector3 objectRayPosition = new Vector3(EncounterController.Instance.ThePlayerController.transform.position.x, EncounterController.Instance.ThePlayerController.transform.position.y+1.5f,0);

		direccionRayo = (objectRayPosition - startRayPosition).normalized;

		anguloRayo = Vector3.Angle (startRayPosition, objectRayPosition);
		distanciaRayo = Vector3.Distance (startRayPosition, objectRayPosition);
		if (distanciaRayo > sightRayDistance) {
			distanciaRayo = sightRayDistance;
		}
		Ray ray = new Ray (startRayPosition, direccionRayo);

		if (Physics.Raycast (ray, out hit, distanciaRayo)) {
			if(hit.transform.name == "RandallCC"){
				fueDetectado = true;
			}
		}
		return fueDetectado;
	}

	public void Init(AnchorPosition startingPosition) {
		_currentAnchorPosition = startingPosition;
		rotateAnimation(false,0);
	}

	/// <summary>
	/// stayIdle draws the idle length from the range set here; with the defaults of 0.3 to 0.7 s
	/// and a 0.02 s fixed step, the enemy waits about 15 to 35 steps.
	/// </summary>
	public void doIdle(float secMin=0.3f, float secMax=0.7f) {
		IdleSecondsMin = secMin;
		IdleSecondsMax = secMax;
		_doingIdle = true;
		StartCoroutine ("stayIdle");
	}
	private IEnumerator stayIdle() {
		while (_myCurrentSpeed.x > 0) {
			GatherSpeed (true);
		}
		float currentSeconds = 0f;
		float totalSeconds = UnityEngine.Random.Range (IdleSecondsMin, IdleSecondsMax);
		// While PauseIdleCounter is set, the loop keeps running but the counter stops, so the idle
		// lasts until the flag clears and the remaining time passes; speed is forced to zero on
		// every step.
		while (currentSeconds < totalSeconds || _pauseIdleCounter) {
			GatherSpeed (true);
			yield return new WaitForFixedUpdate ();
			if (!_pauseIdleCounter) {
				currentSeconds += Time.fixedDeltaTime;
			}
		}
		_doingIdle = false;
	}

	private Vector3 newAnchorPosition = new Vector3();
	private float steps = 5;

	/// <summary>
	/// Builds the snap point from the hit point, shifting x and y by half the body's scale times
	/// the integer value of the current heading enum; for example, hit x 10, scale x 1 and a
	/// heading value of 1 give x 9.5.
	/// </summary>
	private void setAnchorPosition(bool adjustX, bool adjustY, RaycastHit rcHit){
		newAnchorPosition.z = 0;
		newAnchorPosition.x = rcHit.point.x;
		newAnchorPosition.y = rcHit.point.y;
		if (adjustX) {
			newAnchorPosition.x = rcHit.point.x - (int)_direccionHorizontal * (_myBody.transform.localScale.x / 2);
		}
		if (adjustY) {
			newAnchorPosition.y = rcHit.point.y - (int)_direccionVertical * (_myBody.transform.localScale.y / 2);
		}
	}

	private IEnumerator landingApproximation(RaycastHit rcHit){
		float _currentStep = 0;
		Vector3 position1 = _myBody.transform.position;
		Vector3 position2 = _posInterseccionRayo;

		float xStep = Mathf.Abs(position1.x - position2.x)/steps;
		float yStep = Mathf.Abs(position1.y - position2.y)/steps;
		while (_currentStep < steps - 2) {
			if (_direccionHorizontal == HeadingState.HeadingLeft) {
				position1.x -= xStep;
			} else {
				position1.x += xStep;
			}
			if (_direccionVertical == UpDownState.DOWN) {
				position1.y -= yStep;
			} else {
				position1.y += yStep;
			}
			yield return new WaitForFixedUpdate ();
			_myBody.transform.position = position1;
			_myAnimation.transform.position = _myBody.transform.position;
			_currentStep ++;
		}

		_myBody.transform.rotation = originalRotation;
		setAnchorPosition (true, true, rcHit);
		_myBody.transform.position = newAnchorPosition;
		Vector3 objPos = rcHit.collider.transform.position;
		Vector3 objSize = rcHit.collider.transform.localScale;
		Vector2 upperLeftBound = new Vector2 (objPos.x - objSize.x / 2, objPos.y + objSize.y / 2);
		Vector2 upperRightBound = new Vector2 (objPos.x + objSize.x / 2, objPos.y + objSize.y / 2);
		Vector2 lowerLeftBound = new Vector2 (objPos.x - objSize.x / 2, objPos.y - objSize.y / 2);
		Vector3 myPos = _myBody.transform.position;

		if (_direccionHorizontal == HeadingState.HeadingLeft) {
			if (_direccionVertical == UpDownState.DOWN) {
				if (upperLeftBound.y < myPos.y) {
					_currentAnchorPosition = AnchorPosition.OnTheGround;
				}
				if (upperRightBound.x < myPos.x) {
					_currentAnchorPosition = AnchorPosition.OnTheLeftWall;
				}

			} else {
				if (lowerLeftBound.y > myPos.y) {
					_currentAnchorPosition = AnchorPosition.OnTheCeiling;
				}
				if (upperRightBound.x < myPos.x) {
					_currentAnchorPosition = AnchorPosition.OnTheLeftWall;
				}
			}
		} else {
			if (_direccionVertical == UpDownState.DOWN) {
				if (upperLeftBound.y < myPos.y) {
					_currentAnchorPosition = AnchorPosition.OnTheGround;
				}
				if (upperLeftBound.x > myPos.x) {
					_currentAnchorPosition = AnchorPosition.OnTheRightWall;
				}

			} else {
				if (lowerLeftBound.y > myPos.y) {
					_currentAnchorPosition = AnchorPosition.OnTheCeiling;
				}
				if (upperLeftBound.x > myPos.x) {
					_currentAnchorPosition = AnchorPosition.OnTheRightWall;
				}
			}
		}

		//Reinicio animacion
		rotateAnimation (false, 0);
		_doingApproximation = false;
	}
	/// <summary>
	/// Returns false and changes nothing while no surface is ahead. On a hit it zeroes speed,
	/// restores the body's starting rotation, snaps the body next to the hit point and picks the
	/// anchor: a collider named Pared becomes the left or right wall according to horizontal
	/// heading, and anything else becomes ground when heading down or ceiling when heading up.
	/// </summary>
	public bool setCurrentAnchor() {
		bool anchorFound = false;
		anchorFound = validateFrontalRay ();

		if (anchorFound) {
			GatherSpeed (true);
			// The rotation must be restored because waitAndSetNewAngle rotates the body relative
			// to its current rotation.
			_myBody.transform.rotation = originalRotation;
			setAnchorPosition (true, true, hit);
			_myBody.transform.position = newAnchorPosition;
			
			
			Vector3 objPos = hit.collider.transform.position;
			Vector3 objSize = hit.collider.bounds.size;
			Vector2 upperLeftBound = new Vector2 (objPos.x - objSize.x / 2, objPos.y + objSize.y / 2);
			Vector2 upperRightBound = new Vector2 (objPos.x + objSize.x / 2, objPos.y + objSize.y / 2);
			Vector2 lowerLeftBound = new Vector2 (objPos.x - objSize.x / 2, objPos.y - objSize.y / 2);
			Vector3 myPos = _myBody.transform.position;
			
			if (_direccionHorizontal == HeadingState.HeadingLeft) {
				if (_direccionVertical == UpDownState.DOWN) {
					if (hit.collider.name == "Pared") {
						_currentAnchorPosition = AnchorPosition.OnTheLeftWall;
					} else {
						_currentAnchorPosition = AnchorPosition.OnTheGround;
					}
				} else {
					if (hit.collider.name == "Pared") {
						_currentAnchorPosition = AnchorPosition.OnTheLeftWall;
					} else {
						_currentAnchorPosition = AnchorPosition.OnTheCeiling;
					}
				}
			} else {
				if (_direccionVertical == UpDownState.DOWN) {
					if (hit.collider.name == "Pared") {
						_currentAnchorPosition = AnchorPosition.OnTheRightWall;
					} else {
						_currentAnchorPosition = AnchorPosition.OnTheGround;
					}
				} else {
					if (hit.collider.name == "Pared") {
						_currentAnchorPosition = AnchorPosition.OnTheRightWall;
					} else {
						_currentAnchorPosition = AnchorPosition.OnTheCeiling;
					}
				}
			}
		}

		//Reinicio animacion
		if (anchorFound) {
			rotateAnimation(false, 0);
		}


		return anchorFound;
	}

	RaycastHit hit;
	/// <summary>
	/// Casts along myBodyAngle for MaxSpeed × 0.075 units (MaxSpeed 20 gives a 1.5 unit probe) and
	/// stores the hit point in _posInterseccionRayo. A collider counts if its name is in
	/// AttachableSurfaceNames, or if it is solid and not named RandallCC; the check runs inside the
	/// list loop, so an empty list accepts nothing.
	/// </summary>
	private bool validateFrontalRay(){
		bool valido = false;
		Vector3 direccionRayo;
		float distanciaRayo;
		Vector3 startRayPosition = _myBody.transform.position;
		float maxSpeedTemp = MaxSpeed *0.075f;
		float speedX = maxSpeedTemp * Mathf.Cos (myBodyAngle * Mathf.Deg2Rad);
		float speedY = maxSpeedTemp * Mathf.Sin (myBodyAngle * Mathf.Deg2Rad);
		Vector3 objectRayPosition = startRayPosition;
		objectRayPosition.x += speedX;
		objectRayPosition.y += speedY;

		direccionRayo = (objectRayPosition - startRayPosition).normalized;

		distanciaRayo = maxSpeedTemp;
		Ray ray = new Ray (startRayPosition, direccionRayo);

		if (Physics.Raycast (ray, out hit, distanciaRayo)) {
			for(int i=0;i<AttachableSurfaceNames.Count;i++){
				if(hit.collider.name == AttachableSurfaceNames[i]){
					_posInterseccionRayo = hit.point;
					valido = true;
					break;
				} else {
					if (!hit.collider.isTrigger)
					{
						if(hit.collider.name != "RandallCC"){
							_posInterseccionRayo = hit.point;
							valido = true;
							break;
						} 
					}
				} 
			}

		}
		return valido;
	}

	private Vector3 rayHeading = new Vector3();
	private float margen = 0.5f;
	private bool validateRay(){
		bool valido = false;
		Vector3 direccionRayo;
		float distanciaRayo;
		
		Vector3 startRayPosition = new Vector3(posXpared, posYpared, _myBody.transform.position.z);
		float maxSpeedTemp = MaxSpeed *0.02f;
		direccionRayo = rayHeading;
		distanciaRayo = maxSpeedTemp;
		Ray ray = new Ray (startRayPosition, direccionRayo);
		
		if (Physics.Raycast (ray, out hit, distanciaRayo)) {
			for(int i=0;i<AttachableSurfaceNames.Count;i++){
				if(hit.collider.name == AttachableSurfaceNames[i]){
					valido = true;
					break;
				} else {
					if (!hit.collider.isTrigger)
					{
						if(hit.collider.name != "RandallCC"){
							valido = true;
							break;
						}
					}
				}
			}
		}
		return valido;
	}

	private float movingAngle;
	/// <summary>
	/// The input angle is in degrees, measured from straight up and positive toward +x; values
	/// above 180 are folded to negative, so 270 becomes -90.
	/// </summary>
	private IEnumerator waitAndSetNewAngle(float ang){
		if (ang > 180) {
			ang -= 360;
		}
		float frame = 0;
		_myAnimator.SetFloat ("JumpWonkieCounter", 0);
		_myAnimator.SetBool ("DoJumpWonkie", true);
		// Take-off animation: one frame per physics step for totalJumpWonkieCounter steps before
		// the enemy starts moving.
		while (frame < totalJumpWonkieCounter) {
			_myAnimator.SetFloat ("JumpWonkieCounter", frame);
			yield return new WaitForFixedUpdate ();
			frame++;
		}
		// Converts the up-based angle to the counterclockwise-from-+x angle used for the body and
		// the frontal probe: -45 gives 135, 30 gives 60, 135 gives 315, and anything at or below
		// -180 gives 270.
		if (ang <= 0 && ang > -180) {
			myBodyAngle = Mathf.Abs (ang) + 90f;
		} else if (ang > 0 && ang <= 90) {
			myBodyAngle = Mathf.Abs (ang - 90f);
		} else if (ang > 90 && ang <= 180) {
			myBodyAngle = 360 - (ang - 90f);
		} else {
			myBodyAngle = 270f;
		}
		_myBody.transform.Rotate (Vector3.forward, myBodyAngle);
		if (ang < 0) {
			factorSpeed = -1;
		} else {
			factorSpeed = 1;
		}
		temporalSpeed = new Vector3 (MaxSpeed, 0, 0);
		movingAngle = ang * Mathf.PI / 180;
		// Sine feeds x and cosine feeds y because the angle is measured from up; for example,
		// MaxSpeed 10 at 30 degrees gives a velocity of (5, 8.66).
		_myCurrentSpeed.x = MaxSpeed * Mathf.Sin (movingAngle);
		_myCurrentSpeed.y = MaxSpeed * Mathf.Cos (movingAngle);
		rotateAnimation (true, myBodyAngle);
		// It is started by name so that FullStop can stop it.
		StartCoroutine ("moveToNewPosition");
	}
	private Vector3 temporalSpeed;
	private Vector3 temporalSpeedAdjusted;
	/// <summary>
	/// Sets DoingMovement at once, so callers see the enemy as busy during the take-off frames,
	/// before any speed is applied.
	/// </summary>
	public void SetNewAngle(float ang){
		_doingMovement = true;
		StartCoroutine ("waitAndSetNewAngle", ang);
	}
	private float calculatedSpeed;

	/// <summary>
	/// Waits two physics steps before looking for a landing, then switches to the loop animation
	/// and turns on the hit box and effect for the whole flight.
	/// </summary>
	private IEnumerator moveToNewPosition() {
		yield return new WaitForFixedUpdate();
		yield return new WaitForFixedUpdate();
		_myAnimator.SetBool ("DoJumpWonkie", false);
		_myAnimator.SetBool ("DoJumpLoop", true);
		_hitBox.SetActive (true);
		efecto.SetActive (true);
		// setCurrentAnchor is tried before each deceleration step, so a surface already within the
		// probe ends the leap at once.
		while (!setCurrentAnchor()) {
			yield return new WaitForFixedUpdate();
			GatherSpeed (false);
		}
		//Es aca donde valido el doingapro
		if(_doingApproximation){
			while(_doingApproximation == true) {
				yield return new WaitForFixedUpdate();
			}
		}

		// Landing animation: the effect goes off at touchdown, but the hit box stays active until
		// the landing frames finish.
		float frame = 0;
		_myAnimator.SetFloat ("JumpLandingCounter", 0);
		_myAnimator.SetBool ("DoJumpLoop", false);
		_myAnimator.SetBool ("DoJumpLanding", true);
		efecto.SetActive (false);
		while (frame < totalJumpLandingCounter) {
			_myAnimator.SetFloat ("JumpLandingCounter", frame);
			yield return new WaitForFixedUpdate ();
			frame++;
		}
		_myAnimator.SetBool ("DoJumpLanding", false);
		_hitBox.SetActive (false);

		_doingMovement = false;
	}
	/// <summary>
	/// Without fullStop, each call subtracts Deceleration × fixedDeltaTime along the launch
	/// direction, so the enemy slows and then reverses along the same line. For example,
	/// Deceleration 10, a 0.02 s step and a straight-up leap lower y speed by 0.2 per step.
	/// </summary>
	public void GatherSpeed(bool fullStop = false) {
		if (fullStop) {
			_myCurrentSpeed.x = 0;
			_myCurrentSpeed.y = 0;
		} else {

			_myCurrentSpeed.x -= Deceleration * Time.fixedDeltaTime * Mathf.Sin(movingAngle) ;
			_myCurrentSpeed.y -= Deceleration * Time.fixedDeltaTime * Mathf.Cos(movingAngle) ;
		}

	}

	void FixedUpdate () {
		// Velocity is overwritten every step, so collisions or gravity on the rigidbody do not
		// carry over; the animation container is moved to follow the body.
		_rigidBody.velocity = _myCurrentSpeed;
		_myAnimation.transform.position = _myBody.transform.position;
	}
}
