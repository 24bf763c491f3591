/*
 * Steerable projectile whose heading follows HAxis and VAxis, which other code writes. Update
 * turns axis input into a target angle and watches three ways to end the flight. FixedUpdate turns
 * the child oneTransform toward that angle and drives the Rigidbody along its heading. explota
 * spawns a pooled effect, gives control back to minoCC if asignaCC took it, moves the projectile
 * back to its spawn point and deactivates it. OnEnable runs Init, so a reused projectile starts
 * again with its first rotation and a zeroed timer.
 */
using UnityEngine;

public class projectileMino : MonoBehaviour {
	public float speed = 20.0f;
	public float timeLive = 5.0f;
	public	float minTimeToExplote = 1.0f;
	public	float minAxis = 0.5f;
	public	float turningRate = 30f;
	public	Transform oneTransform;

	public TriggerProjectileMinoScript triggerCode;
	Quaternion _targetRotation = Quaternion.identity;
	public	Rigidbody projectile;

	public	float currentTimeLive;
	Vector3 velRigid = Vector3.zero;

	float _axisAngle;
	float _axisAtan2;
	bool _axisAngleActive;
	Quaternion rotationInit = Quaternion.identity;

	bool canMove;
	bool explotando;

	bool siControlMinoCC;
	public randallCharacterController minoCC;
	Vector3 posOriginal;

	public string fxExplotaName;
	float _hAxis;
	float _vAxis;
	public	float HAxis {
		get {return _hAxis;}
		set {_hAxis=value;}
	}
	public	float VAxis {
		get {return _vAxis;}
		set {_vAxis=value;}
	}

	//----------------------------------
	#region Init
	void Awake () {
		// minoCC must be assigned after enabling and before asignaCC for control handover to
		// happen.
		minoCC = null;
		posOriginal = transform.position;
		rotationInit = oneTransform.rotation;
		projectile = GetComponent<Rigidbody>();  
		projectile.useGravity = false;
		triggerCode=oneTransform.GetComponent<TriggerProjectileMinoScript>();
		
	}
	//----------------------------------
	// Start
	void Start () {

	}
	//----------------------------------
	void OnEnable() {
		Init();
	}
	//----------------------------------
	void OnDisable() {

	}
	//----------------------------------
	void Init() {
		siControlMinoCC = false;
		explotando = false;
		currentTimeLive = 0;
		triggerCode.isActive = false;
		triggerCode.hitio = false;
		velRigid = Vector3.zero;
		_axisAngleActive = false;
		oneTransform.rotation = rotationInit;
		canMove = true;
		projectile.useGravity = true;
		oneTransform.gameObject.SetActive(true);
	}
	//----------------------------------
	public void asignaCC(){
		// Takes control only when the controller is currently player-controlled. siControlMinoCC
		// remembers this, so explota gives control back only in that case.
		if (minoCC != null && minoCC.PLAYERCONTROLLED){
			siControlMinoCC = true;
			minoCC.PLAYERCONTROLLED = false;
		}
	}
	#endregion

	//----------------------------------
	#region Update and FixedUpdate
	// Update
	void Update() {
		if (canMove) {
			// Inputs at or below minAxis (0.5) keep the last target without steering.
			if (Mathf.Abs (_hAxis) > minAxis || Mathf.Abs (_vAxis) > minAxis) {
				// For example, h=0 and v=1 give 90°, pointing up, and h=-1 and v=0 give 180°.
				_axisAngle = Mathf.Atan2 (_vAxis, _hAxis) * Mathf.Rad2Deg;
				_axisAngleActive = true;
				SetBlendedEulerAngles (new Vector3 (0, 0, _axisAngle));
			} else {
				_axisAngleActive = false;
			}
			// The timer is checked before it is incremented, so with the default values the
			// projectile ends just after 5 seconds.
			if (currentTimeLive > timeLive && !explotando) {
				explota ();
			}
			if (minoCC != null && minoCC.reactionActive && !explotando) {
				explota ();
			}
			currentTimeLive += Time.deltaTime;
		}

	}
	//----------------------------------
	void FixedUpdate () {
		if (canMove) {
			if (oneTransform != null && _axisAngleActive) {
				// Turns at most turningRate degrees per second, which is 0.6° per 0.02 s step at
				// the default of 30.
				oneTransform.rotation = Quaternion.RotateTowards (oneTransform.rotation, _targetRotation, turningRate * Time.fixedDeltaTime);
			}
			// A z angle of 90° gives a velocity of (0,1,0) times speed, which is 20 units per
			// second upward.
			float currentAngle = (oneTransform.rotation.eulerAngles.z) * Mathf.Deg2Rad;
			velRigid.x = Mathf.Cos (currentAngle);
			velRigid.y = Mathf.Sin (currentAngle);
			velRigid.z = 0;
			projectile.velocity = velRigid * speed;
		}

		// Checked even after canMove is cleared; explotando keeps the projectile from exploding
		// twice.
		if (triggerCode.hitio && !explotando) {
			explota ();
		}
	}
	#endregion

	//----------------------------------
	#region Explota
	//----------------------------------
	void explota() {
		GameObject newFx = Singleton<PoolFXManager>.Instance.GetPooledObject (fxExplotaName);   
		// If the pool returns nothing, the effect is skipped but the explosion still proceeds.
		if (newFx != null) {
			newFx.transform.localPosition = transform.position;
			newFx.SetActive (true);
		}

		triggerCode.isActive = false;
		explotando = true;
		canMove = false;
		projectile.velocity = Vector3.zero;			
		projectile.useGravity = false;
		// Init reactivates this child on the next enable.
		oneTransform.gameObject.SetActive(false);
		if (minoCC != null){
			minoCC.CancelHitToRecovery = true;
			if (siControlMinoCC){
				minoCC.PLAYERCONTROLLED = true;
			}
		}
		transform.position = posOriginal;
		minoCC = null;
		gameObject.SetActive(false);
	}
	#endregion

	//----------------------------------
	public void SetBlendedEulerAngles(Vector3 angles)
	{
		_targetRotation = Quaternion.Euler(angles);
	}
}
