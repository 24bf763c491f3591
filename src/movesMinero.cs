/*
 * Steers the character by writing SpeedX and SpeedY on the randallCharacterController found on the
 * same GameObject. FixedUpdateCC reads the stick angle, picks one of eight 45-degree sectors and
 * calls the direction helpers for it. Cardinal sectors also bleed off speed on the crossing axis
 * through joystickDirNullVolante, while diagonal sectors push on both axes. When steering is
 * allowed but the stick is idle, a FASE is running or an interaction is moving the character, both
 * speeds decay toward zero instead. The helpers do not cap speed while accelerating; only the
 * release path clamps. Positive direction values go with falling speed: right subtracts from
 * SpeedX and up subtracts from SpeedY.
 */
using UnityEngine;

public class movesMinero : MonoBehaviour {
	
	private randallCharacterController		ObjCharacterController;

	private float			accY					= 0;
	private float			acc						= 0;

	public float			MaxSpeedY													= 0;
	public float			MaxSpeedX													= 0;
	public float			MaxSpeedControlledY											= 0;
	public float			MaxSpeedControlledX											= 0;
	public float			MaxSpeedAutomaticY											= 0;
	public float			DecelerationRelease											= 0;
	public float			DecelerationNormal											= 0;
	public float			AccelerationNormal											= 0;
	public float			rayDistance													= 0.1f;		
	public float			factorBounce												= 0.5f;
	private bool			_colisionLateral											= false;
	private bool			pressDirUp													= true;	
	private bool			pressDirDw													= false;
	public float			timeMoveAutomaticVolante									= 0;
	private bool			flipJump													= false;
	private bool			flipHalf													= false;
	private bool			cancelRotateRight											= false;
	private bool			cancelRotateLeft											= false;
	private bool			runningRight												= false;
	private bool			runningLeft													= false;

	private Vector3			rotation													= Vector3.zero;
	private Vector3			rotationIn													= Vector3.zero;
	private float			virtualDir													= 1;
	public float			rotationFlipValue											= 51;
	public float 			rotationVelocityMaxValue									= 30;
	public float 			dirDesaceleracion											= 1;

	private float 			angleToTranslate											= -1;

	private void Start() {
		MaxSpeedControlledX																= MaxSpeedX;
	}
	
	private void Awake() {
		// FixedUpdateCC dereferences this without a null check, so the controller must sit on the
		// same GameObject.
		ObjCharacterController															= GetComponent<randallCharacterController>();
	}
	
	private void Update() {
	}
	
	public void IntRight() {

	}
	
	public void IntLeft() {

	}

	public void rota(float dirRandy) {
	}

	public void flipCabeza(float dirRandy, bool noRotate) {
	}
	
	public void FixedUpdateCC() {

		// acc and accY are refreshed from the max speeds every step, so they act as the per-second
		// acceleration base.
		acc		= MaxSpeedX;
		accY	= MaxSpeedY;

		if(ObjCharacterController.canMoveVolante && ObjCharacterController._axisAngleActive && ObjCharacterController.FASE == string.Empty && !ObjCharacterController.doingDesplazaXinteraction)
		{
			// 0 is up, 90 right, 180 or -180 down, -90 left. For example 30 degrees lands in the
			// second sector and pushes right and up. Exactly -67.5, -112.5, -157.5 and -180 match
			// no sector, so that step applies no input.
			if(ObjCharacterController._axisAngle >= -22.5 && ObjCharacterController._axisAngle <= 22.5)
			{
				joystickDirUpVolante(true);
				// Cardinal directions also release the crossing axis: here X decays while Y is
				// driven.
				joystickDirNullVolante(true, false);
			}
			else if(ObjCharacterController._axisAngle > 22.5 && ObjCharacterController._axisAngle <= 67.5)
			{
				joystickDirRightVolante();
				joystickDirUpVolante(true);
			}
			else if(ObjCharacterController._axisAngle > 67.5 && ObjCharacterController._axisAngle <= 112.5)
			{
				joystickDirRightVolante();
				joystickDirNullVolante(false, true);
			}
			else if(ObjCharacterController._axisAngle > 112.5 && ObjCharacterController._axisAngle <= 157.5)
			{
				joystickDirRightVolante();
				joystickDirDwVolante(true);
			}
			else if((ObjCharacterController._axisAngle > 157.5 && ObjCharacterController._axisAngle <= 180) || (ObjCharacterController._axisAngle < -157.5 && ObjCharacterController._axisAngle > -180))
			{
				joystickDirDwVolante(true);
				joystickDirNullVolante(true, false);
			}
			else if(ObjCharacterController._axisAngle < -112.5 && ObjCharacterController._axisAngle > -157.5)
			{
				joystickDirLeftVolante();
				joystickDirDwVolante(true);
			}
			else if(ObjCharacterController._axisAngle < -67.5 && ObjCharacterController._axisAngle > -112.5)
			{
				joystickDirLeftVolante();
				joystickDirNullVolante(false, true);
			}
			else if(ObjCharacterController._axisAngle < -22.5 && ObjCharacterController._axisAngle > -67.5)
			{
				joystickDirLeftVolante();
				joystickDirUpVolante(true);
			}
		}
		else if(ObjCharacterController.canMoveVolante)
		{
			joystickDirNullVolante(true, true);
		}
		
		collisionsCharacterController(ObjCharacterController.SpeedX, ObjCharacterController.SpeedY);
		
	}
	
	public bool ColisionLateral {
		get { return _colisionLateral; }
	}
	
	private void collisionsCharacterController(float velX, float velY) {

	}
	
	private void rotationCabezita(float SpeedX, float SpeedMaxX, float direction) {

	}

	public void endReactionCabezita(float vel = 0) {

	}



	
	/// <summary>
	/// Every call in FixedUpdateCC passes true, so on vertical input MaxSpeedY is overwritten with
	/// MaxSpeedControlledY and keeps that value for later steps and the release clamp.
	/// </summary>
	private void joystickDirUpVolante(bool cancelAutomatic = false) {

		if(cancelAutomatic == true)
		{
			MaxSpeedY										= MaxSpeedControlledY;
			accY											= MaxSpeedY;

			ObjCharacterController.runningAutomaticYVolante	= false;
			pressDirUp = true;
			pressDirDw = false;
		}
		// Both branches subtract from SpeedY; they differ only in the multiplier,
		// DecelerationNormal or AccelerationNormal, and in which of accActiveY and decActiveY is
		// raised.
		if (ObjCharacterController.directionY == -1 || ObjCharacterController.SpeedY > 0)
		{
			ObjCharacterController.SpeedY					= ObjCharacterController.SpeedY - ((accY) * Time.fixedDeltaTime * DecelerationNormal);
			ObjCharacterController.accActiveY				= false;
			ObjCharacterController.decActiveY				= true;
		}
		else
		{
			ObjCharacterController.SpeedY					= (ObjCharacterController.SpeedY - (accY) * Time.fixedDeltaTime * AccelerationNormal);
			ObjCharacterController.accActiveY				= true;
			ObjCharacterController.decActiveY				= false;
		}		
		ObjCharacterController.directionY					= 1;
	}
	
	private void joystickDirDwVolante(bool cancelAutomatic = false) {

		if(cancelAutomatic == true)
		{
			MaxSpeedY										= MaxSpeedControlledY;
			accY											= MaxSpeedY;

			ObjCharacterController.runningAutomaticYVolante	= false;
			pressDirUp = false;
			pressDirDw = true;
		}
		// Both branches add to SpeedY; the condition only selects DecelerationNormal or
		// AccelerationNormal and the flags.
		if (ObjCharacterController.directionY == 1 || ObjCharacterController.SpeedY > 0)
		{	
			ObjCharacterController.SpeedY		= ObjCharacterController.SpeedY + (accY) * Time.fixedDeltaTime * DecelerationNormal;
			ObjCharacterController.accActiveY	= false;
			ObjCharacterController.decActiveY	= true;
		}
		else
		{
			ObjCharacterController.SpeedY		=  ObjCharacterController.SpeedY + (accY) * Time.fixedDeltaTime * AccelerationNormal; 
			ObjCharacterController.accActiveY	= true;
			ObjCharacterController.decActiveY	= false;
		}		
		ObjCharacterController.directionY		= -1;
		
	}
	
	private void joystickDirLeftVolante() {


		// Left adds to SpeedX, so a negative SpeedX counts as moving against the push and uses
		// DecelerationNormal; dirDesaceleracion records the branch taken.
		if (ObjCharacterController.SpeedX < 0)
		{
			ObjCharacterController.SpeedX			= ObjCharacterController.SpeedX + (acc) * Time.fixedDeltaTime * DecelerationNormal;
			ObjCharacterController.accActive= false;
			ObjCharacterController.decActive= true;

			rotationCabezita(ObjCharacterController.SpeedX, acc, 1);
			dirDesaceleracion								= 1;
		}
		else
		{
			flipHalf = false;
			ObjCharacterController.SpeedX			= ObjCharacterController.SpeedX + (acc) * Time.fixedDeltaTime * AccelerationNormal;
			ObjCharacterController.accActive= true;
			ObjCharacterController.decActive= false;
			
			rotationCabezita(ObjCharacterController.SpeedX, acc, 1);
			dirDesaceleracion								= -1;
		}
		
		ObjCharacterController.direction		= -1;
		ObjCharacterController.directionRandy	= -1;


		// cancelRotateRight simply mirrors runningRight on each left input.
		if(runningRight)
		{
			cancelRotateRight = true;
		}
		else
		{
			cancelRotateRight = false;
		}
		
	}
	
	private void joystickDirRightVolante() {

		// Mirror of the left helper: right subtracts from SpeedX, and a positive SpeedX takes the
		// DecelerationNormal branch.
		if (ObjCharacterController.SpeedX > 0)
		{
			ObjCharacterController.SpeedX			= ObjCharacterController.SpeedX - (acc) * Time.fixedDeltaTime * DecelerationNormal;
			ObjCharacterController.accActive= false;
			ObjCharacterController.decActive= true;
			
			rotationCabezita(ObjCharacterController.SpeedX, acc, 1);
			dirDesaceleracion								= -1;
		}
		else
		{
			flipHalf = false;
			ObjCharacterController.accActive= true;
			ObjCharacterController.decActive= false;
			ObjCharacterController.SpeedX			= ObjCharacterController.SpeedX - (acc) * Time.fixedDeltaTime * AccelerationNormal;
			
			rotationCabezita(ObjCharacterController.SpeedX, acc, 1);
			dirDesaceleracion								= 1;
		}
		
		ObjCharacterController.direction		= 1;
		ObjCharacterController.directionRandy	= 1;

		if(runningLeft)
		{
			cancelRotateLeft = true;
		}
		else
		{
			cancelRotateLeft = false;
		}
	}

	/// <summary>
	/// SpeedY is zeroed first, so the release step that follows only changes SpeedX, and skips even
	/// that during a reaction or grab.
	/// </summary>
	public void cancelByGolpe()
	{

		ObjCharacterController.SpeedY					= 0;
		ObjCharacterController.velocity.y				= 0;
		ObjCharacterController.accActive				= false;
		ObjCharacterController.decActive				= true;
		joystickDirNullVolante(true, true);		
	}
	
	/// <summary>
	/// Decays each chosen axis toward zero by max speed times DecelerationRelease per second, and
	/// the clamp stops it crossing zero. With MaxSpeedX 10, DecelerationRelease 2 and a 0.02 step
	/// the drop is 0.4, so SpeedX 0.3 would become -0.1 and is clamped to 0. A speed of exactly 0
	/// is left untouched.
	/// </summary>
	private void joystickDirNullVolante(bool nullX, bool nullY) {

		// No decay is applied while a reaction or a grab is active.
		if(ObjCharacterController.reactionActive || ObjCharacterController.inGrabOfChango)
			return;
		if(nullX)
		{
			
			if (ObjCharacterController.SpeedX > 0)
			{
				ObjCharacterController.SpeedX			= (ObjCharacterController.SpeedX  - MaxSpeedX * DecelerationRelease * Time.fixedDeltaTime);
				// The clamp also cuts any speed above MaxSpeedX down to it.
				ObjCharacterController.SpeedX			= Mathf.Clamp(ObjCharacterController.SpeedX, 0, MaxSpeedX);
				rotationCabezita(ObjCharacterController.SpeedX, acc, 1);
				ObjCharacterController.accActive= false;
				ObjCharacterController.decActive= true;
			}
			
			if (ObjCharacterController.SpeedX < 0)
			{
				ObjCharacterController.SpeedX			= ObjCharacterController.SpeedX + MaxSpeedX * DecelerationRelease * Time.fixedDeltaTime; 
				ObjCharacterController.SpeedX			= Mathf.Clamp(ObjCharacterController.SpeedX, -MaxSpeedX, 0);
				rotationCabezita(ObjCharacterController.SpeedX, acc, 1);
				ObjCharacterController.accActive= false;
				ObjCharacterController.decActive= true;
			}
			
		}
		
		if(nullY)
		{
			if (ObjCharacterController.SpeedY > 0)
			{
				ObjCharacterController.SpeedY			= ObjCharacterController.SpeedY - MaxSpeedY * DecelerationRelease * Time.fixedDeltaTime;
				// Uses MaxSpeedY, which may already have been replaced by MaxSpeedControlledY.
				ObjCharacterController.SpeedY			= Mathf.Clamp(ObjCharacterController.SpeedY, 0, MaxSpeedY);
				ObjCharacterController.accActiveY		= false;
				ObjCharacterController.decActiveY		= true;
			}
			
			if (ObjCharacterController.SpeedY < 0)
			{
				ObjCharacterController.SpeedY			= ObjCharacterController.SpeedY + MaxSpeedY * DecelerationRelease * Time.fixedDeltaTime; 
				ObjCharacterController.SpeedY			= Mathf.Clamp(ObjCharacterController.SpeedY, -MaxSpeedY, 0);
				ObjCharacterController.accActiveY		= false;
				ObjCharacterController.decActiveY		= true;
			}
		}

		

		
	}
	
}
