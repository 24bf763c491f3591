/*
 * Handles a character's horizontal stick input and raycast contact sensing. joystickDirLeft and
 * joystickDirRight pick a movement profile (walk, run or back walk) from grounded state and flags,
 * push or brake SpeedX, and set facing; joystickDirNull brakes SpeedX toward zero when no
 * direction is held. raysFloor casts two vertical rays to find floor contact, landing height and
 * edge limits, and reparents the character on platforms. drawRaysWallCollision and
 * drawRaysWallCollisionUp cast two horizontal rays at the front edge and route walls named "Pared"
 * or "ParedNo" to collisioninWall or the collisionInWallRise coroutine. The methods share fields
 * such as SpeedX, colWall, colWallRise, keys and direction, and scale by Time.fixedDeltaTime, so
 * they are meant to run on the fixed step.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public partial class randallCharacterController : MonoBehaviour {

	void showFXRandall(string nameFX, int frame, int frameOld)
	{
	}
	
	//--------- Funci贸n de JOYSTICK IZQUIERDA (Left) and RIGHT (Right) FUNCTION
	public void joystickDirLeft(bool fullVel = true, bool backWalk = false)
    {
		// While crouching, a stick angle whose magnitude is strictly between 112.5 and 157.5
		// degrees leaves movement untouched; for example -135 becomes 135 after Abs and the method
		// returns at once.
		if(stateRandall == State.Crouch && Math.Abs(_axisAngle) > 112.5f && Mathf.Abs(_axisAngle) < 157.5f)
		{
			return;
		}

		// Any of these flags blocks the whole call, so neither speed nor facing changes during
		// these states.
		if( backDashRunning || 
			extraTimePoundActive || 
			hitGrab || 
			uploadToFloorLedgeActive || 
			pauseStateByReaction ||
			reactionActive ||
			recoveryNoCancelable // importante !! - aca empieza el recovery de los estados
		) {
			return;
		}

		bool moveAdd = true;
		// This parses as (!isGrounded && !isGroundedInverted) || fullVel, so in the air the run or
		// spider profile is always used whatever fullVel says, and the walk or back-walk profiles
		// are reached only on the ground with fullVel false.
		if(isGrounded == false && isGroundedInverted == false || fullVel){
			// A spider that is not underground keeps the walk profile even when full speed is
			// asked for.
			if(isSpider && !spiderUnderGround)
			{
				stateMovement = "Walk";
				acc = MaxSpeedWalk;
				MaxSpeed = MaxSpeedWalk;
				canRun = false;
				canBackWalk = false;
				Acceleration = AccelerationWalk;
				Deceleration = DecelerationWalk;
			}
			else
			{
				// The run profile does not touch Acceleration or Deceleration, so it keeps
				// whatever values the last profile or joystickDirNull left there.
				stateMovement = "Run";
				acc = MaxVelRunOriginal;
				MaxSpeed = MaxVelRunOriginal;
				if(Mathf.Abs(velocity.x) > MaxVelRunOriginal)
				{
					
					// With world velocity already above the run cap, the push below is skipped but
					// braking still applies, so input never drives the speed further past the cap.
					moveAdd = false;
				}

				canWalk = false;
				canBackWalk = false;
			}
        }else if(!backWalk)
        {
			stateMovement = "Walk";
			acc = MaxSpeedWalk;
			MaxSpeed = MaxSpeedWalk;
			canRun = false;
			canBackWalk = false;
			Acceleration = AccelerationWalk;
			Deceleration = DecelerationWalk;
        }else
		{
			stateMovement = "BackWalk";
			acc = MaxSpeedBackWalk;
			MaxSpeed = MaxSpeedBackWalk;
			canRun = false;
			canWalk = false;
			Acceleration = AccelerationBackWalk;
			Deceleration = DecelerationBackWalk;
		}
		
		bool hitRightLimit = false;
		joystickLeftActive = true;
		// When the limit area reports its left side hit, this call is treated like a wall hit and
		// horizontal speed is zeroed.
		if(limitArea != null && limitArea.GetComponent<AreaLimite> ().hitLeft == true){
			hitRightLimit = true;
		}
		
		// DirInFrenado records the held direction: -1 here, 1 in joystickDirRight and 0 in
		// joystickDirNull.
		DirInFrenado = -1;
        if (colWall || colWallRise || hitRightLimit == true)
        {
			// Si hay colisi贸n no impulse para adelante y mantene el Speed en cero
			velocity.x = 0;
			SpeedX = 0;
        }else
		{
            // Speed changes only when not crouching and no keys are queued, unless
            // GolpeAirWithChangeDir allows steering during an air attack; otherwise running is
            // disabled, except during the dash and posesionGround animations.
            if (stateRandall != State.Crouch && (keys.Count < 1 || GolpeAirWithChangeDir == true))
            {
				// Left input always adds a positive amount to SpeedX; this branch counters motion
				// the other way by using the Deceleration rate instead of Acceleration. For
				// example, with acc 6, fixedDeltaTime 0.02 and Deceleration 10, SpeedX rises by
				// 1.2 per step.
				if((direction == 1 || SpeedX < 0) && !backWalk)
				{
					SpeedX += acc * Time.fixedDeltaTime * Deceleration;
					statusRun = 1;
					accActive = false;
					decActive = true;
				}else
				{
					// The 2/3 status is chosen from SpeedX before this step's push; _time counts
					// fixed-step seconds while below acc and resets to 0 once at or above it.
					if(Mathf.Abs(SpeedX) < acc)
					{
						_time += Time.fixedDeltaTime;
						statusRun = 2;
					}else
					{
						_time = 0;
						statusRun = 3;
					}

					if(moveAdd == true)
					{
						SpeedX += acc * Time.fixedDeltaTime * Acceleration;
					}
					
					accActive = true;
					decActive = false;

					//--Apago limites
					endLimitLeft = false;
					endLimitRight = false;
				}
			}else if(ANIM != "dash" && ANIM != "dashDw" && ANIM != "posesionGround")
			{
				canRun = false;
			}
		
			// A side hit from the CharacterController while SpeedX is nonzero marks a wall on the
			// left.
			if((controller.collisionFlags & CollisionFlags.Sides) != 0 && SpeedX != 0)
			{
				collisionWallRight = false;
				collisionWallLeft = true;
			}else{
				collisionWallRight = false;
				collisionWallLeft = false;
			}
			
			//-------- Dar vuelta a Randy hacia donde se mueve el Joystick
			//-------- Siemore que el joystcik este presionado se lo da vuelta
			if(keys.Count < 1)
			{
				if(ledgeGrabbed && tipoLedge == "soloLedge"){}else
				{
					direction = -1;
					if(backWalk)
					{
						direction = 1;
					}
				}	
			}else if(stateRandall == State.FightingAir)
			{
				if(GolpeAirWithChangeDir) 
				{
					direction = -1;
				}
			}
		}
		
	}
	
	/// <summary>
	/// Mirrors joystickDirLeft with signs reversed: right input subtracts from SpeedX, checks
	/// hitRight on the limit area and sets DirInFrenado to 1.
	/// </summary>
	public void joystickDirRight(bool fullVel = true, bool backWalk = false)
    {
		if(stateRandall == State.Crouch && Math.Abs(_axisAngle) > 112.5f && Mathf.Abs(_axisAngle) < 157.5f)
		{
			return;
		}

		bool moveAdd = true;
		if( backDashRunning || 
			extraTimePoundActive || 
			hitGrab || 
			uploadToFloorLedgeActive || 
			pauseStateByReaction ||
			reactionActive ||
			recoveryNoCancelable
		) {
			return;
		}

		if(isGrounded == false && isGroundedInverted == false || fullVel){
			if(isSpider && !spiderUnderGround)
			{
				stateMovement = "Walk";
				acc = MaxSpeedWalk;
				MaxSpeed = MaxSpeedWalk;
				canRun = false;
				canBackWalk = false;
				Acceleration = AccelerationWalk;
				Deceleration = DecelerationWalk;
			}
			else
			{
				stateMovement = "Run";
				acc = MaxVelRunOriginal;
				MaxSpeed = MaxVelRunOriginal;
				if(Mathf.Abs(velocity.x) > MaxVelRunOriginal)
				{
					
					moveAdd = false;
				}

				canWalk = false;
				canBackWalk = false;
			}
        }else if(!backWalk)
        {
			stateMovement = "Walk";
			acc = MaxSpeedWalk;
			MaxSpeed = MaxSpeedWalk;
			canRun = false;
			canBackWalk = false;
			Acceleration = AccelerationWalk;
			Deceleration = DecelerationWalk;
        }else
		{
			stateMovement = "BackWalk";
			acc = MaxSpeedBackWalk;
			MaxSpeed = MaxSpeedBackWalk;
			canRun = false;
			canWalk = false;
			Acceleration = AccelerationBackWalk;
			Deceleration = DecelerationBackWalk;
		}
		
		DirInFrenado = 1;
		bool hitLeftLimit = false;
		joystickRightActive = true;
		if(limitArea != null && limitArea.GetComponent<AreaLimite> ().hitRight == true){
			hitLeftLimit = true;
		}
        if (colWall || colWallRise || hitLeftLimit == true)
        {
			// Si hay colisi贸n no impulse para adelante y mantene el Speed en cero
			velocity.x = 0;
			SpeedX = 0;
        }
		else
		{
            if (stateRandall != State.Crouch && (keys.Count < 1 || GolpeAirWithChangeDir == true))
            {
				// Counters motion the other way (facing -1 or SpeedX positive) at the Deceleration
				// rate.
				if((direction == -1 || SpeedX > 0) && !backWalk)
				{
					SpeedX += -acc * Time.fixedDeltaTime * Deceleration;
					statusRun = 1;
					accActive = false;
					decActive = true;
				}else
				{
					accActive = true;
					decActive = false;

					if(moveAdd == true)
					{
						SpeedX += -acc * Time.fixedDeltaTime * Acceleration;
					}

					// Unlike the left version, statusRun is chosen here from SpeedX after this
					// step's push, and _time is not updated.
					if(Mathf.Abs(SpeedX) < acc)
					{
						statusRun = 2;
					}else
					{
						statusRun = 3;
					}

					//--Apago limites
					endLimitRight = false;
					endLimitLeft = false;
				}
			}else if(ANIM != "dash" && ANIM != "dashDw" && ANIM != "posesionGround")
			{
				canRun = false;
			}
		
			if((controller.collisionFlags & CollisionFlags.Sides) != 0 && SpeedX != 0)
			{
				collisionWallRight = true;
				collisionWallLeft = false;
			}else{
				collisionWallRight = false;
				collisionWallLeft = false;
			}

			if(keys.Count < 1)
			{
				if(ledgeGrabbed && tipoLedge == "soloLedge"){}else
				{
					direction = 1;
					if(backWalk)
					{
						direction = -1;
					}
				}
			}else if(stateRandall == State.FightingAir)
			{
				if(GolpeAirWithChangeDir) 
				{
					direction = 1;
				}
			}
		}
		
	}
	
	//--------- Funci贸n de JOYSTICK nulo
	public void joystickDirNull()
    {

        // Fewer guards than the directional methods, so braking still runs during reactions, grabs
        // and recovery.
        if(backDashRunning || extraTimePoundActive|| pauseStateByReaction){
			return;
		}

		// The braking rate follows the last movement profile; in the air DecelerationJump is used,
		// and any other stateMovement value keeps the current Deceleration.
		if(isGrounded)
        {
            if(stateMovement == "Run" || stateMovement == " " || stateMovement == string.Empty)
            {
                Deceleration = DecelerationRun;
            }else if(stateMovement == "Walk"){
                Deceleration = DecelerationWalk;
            }else if(stateMovement == "BackWalk"){
                Deceleration = DecelerationBackWalk;
            }

        }else{
             Deceleration = DecelerationJump;
        }

		DirInFrenado = 0;
        if (colWall || colWallRise)
        {
			// Si hay colisi贸n no impulse para adelante y mantene el Speed en cero
			velocity.x = 0;
			SpeedX = 0;
        }else{

			// When curve rays and the left ray both report contact, speed is zeroed and the call
			// ends before any limit or joystick flags are updated.
			if(raysCurvesHit && colIzquierdaRay){
				velocity.x = 0;
				SpeedX = 0;
				return;
			}

            // Braking applies on normal ground, and on inverted ground only while no keys are
            // queued.
            if (isGrounded || (isGroundedInverted&& keys.Count < 1))
            {
                //--------- Si se suelta el comando, se desacelera , segun "Deceleration"
                //---------- cuando Randy se mueve para la Derecha
                if (SpeedX > 0)
                {
                    // Each step moves SpeedX toward zero by MaxSpeed * Deceleration *
                    // fixedDeltaTime, and the clamp stops it exactly at zero instead of crossing
                    // it. With MaxSpeed 8, Deceleration 5 and step 0.02, the step is 0.8, so
                    // SpeedX 0.5 goes to -0.3, is clamped to 0, and the zero branch below runs in
                    // the same call.
                    SpeedX += -MaxSpeed * Deceleration * Time.fixedDeltaTime;
                    SpeedX = Mathf.Clamp(SpeedX,0,MaxSpeed);
					accActive = false;
					decActive = true;
					statusRun = 4;
                }

                //------------- cuando Randy se mueve para la izquierda
                if (SpeedX < 0)
                {
                    SpeedX += MaxSpeed * Deceleration * Time.fixedDeltaTime;
                    SpeedX = Mathf.Clamp(SpeedX, -MaxSpeed, 0);
					statusRun = 4;
					accActive = false;
					decActive = true;
                }
            
                //----------- resetea la velocidad
                if (SpeedX == 0)
                {
					//Limites
					if(useLimitFloor && !canMoveLimitLeft){
						endLimitLeft = true;
						endLimitRight = false;
					}else if(useLimitFloor && !canMoveLimitRight){
						endLimitRight = true;
						endLimitLeft = false;
					}

					// Apago joystick
					joystickLeftActive = false;
					joystickRightActive = false;

					// Aumento delay
					delayToStand += 1;		// time count
					canWalk = true;
					canBackWalk = true;
					canRun = true;
                }else{
					canWalk = false;

					// DecelerationCancelableRun lets a run start again mid-brake; otherwise
					// running waits until SpeedX reaches zero.
					if(!DecelerationCancelableRun){
						canRun = false;
					}else{
						canRun = true;
					}
					canBackWalk = false;
                }

            }
			if(isGrounded || isGroundedInverted)
            {
                // With keys queued and no horizontal velocity, both joystick flags are cleared
                // even though the braking block above may have been skipped.
                if(velocity.x == 0 && keys.Count > 0){
                    joystickLeftActive = false;
                    joystickRightActive = false;
                }

            }
           
        }

	}//Funci贸n nula
	
	/// <summary>
	/// These expose the results of the last raysFloor call; they stay false when that call returned
	/// early.
	/// </summary>
	public bool RaysFloorHit{
		get{return raysFloorHit;}
	}
	public bool RaysFloorHitUp{
		get{return raysFloorHitUp;}
	}
	
	//--------- Rayos inferior
	private void raysFloor()
    {
		//-- reset
		raysFloorHit = false;
		raysFloorHitUp = false;
		raysHitWIthPlatform = false;
		isMineroUp = false;

		//--- Start
		canDrawRays = true;
		// An isMinero character with negative scale.y is upside down and casts upward; any other
		// character moving up skips floor rays entirely.
		if(isMinero){
			if(_randall.transform.localScale.y < 0)
			{
				isMineroUp = true;
			}
		}else if(velocity.y > 0){
			canDrawRays = false;
		}

		if( canDrawRays == false || 
			ledgeGrabbed ||
			uploadToFloorLedgeActive ||
			someJumpVert ||
			_fallingPlatformCrouch ||
			randyInPosesion
		){
			return;
		}

		numRays = 2;
		
		minDistRF = 0.19f;
		// This is the vertical distance covered in one fixed step; the ray length is built from it
		// so a fast fall still finds the floor before passing through it.
		distRFByVelocityY = velocity.y * Time.fixedDeltaTime;
		distRayRF = 1f;
		posYRFBase = 0.3f;

		if(velocity.y > 0 && isMineroUp)
		{
			minDistRF = 0.4f;
			posYRFBase = 0.4f;
		}



        // With numRays 2 and scale.x 1, spacing is 0.5 + 0.5 / 1 = 1.0; numRays must be at least 2
        // or the division by numRays - 1 fails.
        spaceXRFDistance = base.transform.localScale.x / numRays;
        spaceXRFDistance = spaceXRFDistance + (spaceXRFDistance / (numRays - 1));

		
		// - - - Start
        countRaysActive = 0;
        // With the numbers above, (-1 * 1.0) + 0.5 = -0.5; ray 0 starts at x - 0.5 * raysLimitBase
        // and ray 1 at x + 1.0 - 0.5 * (2 - raysLimitBase), so raysLimitBase 1 puts them at the
        // two edges, x - 0.5 and x + 0.5.
        posXRFBase = ((-numRays/2f) * spaceXRFDistance) + (spaceXRFDistance / 2);



        posRaysListRF.Clear();
        hitsListRF.Clear();
        posListRF.Clear();

		
        Color[] codeColor = new Color[] { Color.red, Color.blue, Color.cyan, Color.green, Color.white };



        // Slow motion still gets a minimum reach: velocity.y -5 gives -0.1, raised to -0.19, so
        // the ray is 0.19 + 0.3 = 0.49 long; velocity.y -20 gives -0.4 and a 0.7 ray.
        if(Mathf.Abs(distRFByVelocityY) < minDistRF)
        {
            distRFByVelocityY = -minDistRF;
        }
		distRayRF = Mathf.Abs(distRFByVelocityY) + posYRFBase;
		extraRF = 1;

		Transform _hitPlatform = null;

        // Rays start posYRFBase above the feet, or that far below the top (scale.y) when upside
        // down, so a floor slightly above the feet is still found.
        posCCRF = base.transform.position.y + posYRFBase;
        directionRaysFloor = Vector3.down;
		if(isMineroUp){
			posCCRF = base.transform.position.y + base.transform.localScale.y - posYRFBase;
			directionRaysFloor = Vector3.up;
		}
		for (int i = 0; i < numRays; i++) 
		{
			// extra
			if(i == 0){
				extraRF = raysLimitBase;
			}else if(i == numRays - 1){
				extraRF = 2 - raysLimitBase;
			}else{
				extraRF = 1;
			}


			Vector3 RFPos = new Vector3 (base.transform.position.x + (i * spaceXRFDistance) + (posXRFBase * extraRF), posCCRF, base.transform.position.z);

			Ray myRay = new Ray (RFPos, directionRaysFloor); 
			RaycastHit hit;

			// RespawnRayCollection needs at least numRays entries; each ray's flag is cleared
			// before the cast.
			GameController.Instance.RespawnRayCollection[i].rayHit = false;

			if (Physics.Raycast (myRay, out hit, distRayRF)) 
			{
				// Triggers and the platform ignored while crouching are skipped. The normal angle
				// is stored before the rotation check, so a rotated collider counts in
				// posRaysListRF but adds nothing to the hit lists or count.
				if(!hit.collider.isTrigger && platIgnoringInCrouch != hit.transform.gameObject.GetInstanceID()){
					posRaysListRF.Add(Vector3.Angle(directionRaysFloor, hit.normal));
				
					// A nonzero quaternion z means the collider is rotated around the z axis; such
					// hits give no landing data.
					if(Mathf.Abs(hit.collider.transform.localRotation.z) > 0){
						continue;
					}

					if(hit.collider.name == "ParedPlataforma" && hit.collider.transform.GetComponent<PlatformSensor> ()){
						hit.collider.transform.GetComponent<PlatformSensor> ().hasHijo (base.transform.parent.gameObject);
						plataformContainer = base.transform.parent.parent;
					}

					raysHitWIthPlatform = true;
					hitsListRF.Add(i);

					GameController.Instance.RespawnRayCollection[i].rayHit = true;

					countRaysActive ++;

					rayFloorHitLastPos = base.transform.position.x;
					if(!isMineroUp){
						// Landing height is localPosition.y - distance + 0.08 + posYRFBase; with y
						// 2, distance 0.3 and base 0.3 that is 2.08. When both rays hit, the later
						// ray's value is kept here.
						posListRF.Add (base.transform.localPosition.y - hit.distance + 0.08f + posYRFBase);
						rayFloorHitPos = base.transform.localPosition.y - hit.distance + 0.08f + posYRFBase;
					}else{
						posListRF.Add (base.transform.localPosition.y + hit.distance - 0.40f - posYRFBase);
						rayFloorHitPos = base.transform.localPosition.y + hit.distance - 0.40f - posYRFBase;
					}

					// Set platform in hit
					_hitPlatform = hit.collider.transform;
				}
			}
		}




		// - - - Backup point (last position in dash not gravity) - - -
		if(
			ANIM == "dash" &&
			posRaysListRF.Count < 1 &&
			currTimeAnima < timeDashNoGravity
		)
		{

			Vector3 RFPos = new Vector3 (
				rayFloorHitLastPos + ( _randall.transform.localScale.x * -0.6f ),
				posCCRF, 
				base.transform.position.z
			);

			Ray myRay = new Ray (RFPos, directionRaysFloor);
			RaycastHit hit;

			if (Physics.Raycast (myRay, out hit, distRayRF))
			{
				if(!hit.collider.isTrigger){
					posRaysListRF.Add(Vector3.Angle(directionRaysFloor, hit.normal));
					countRaysActive ++;
				}
			}
		}
		




		// A flat floor gives exactly 180 degrees between ray and normal; any other angle cancels
		// all contact, so slopes count as no floor, except for an isMinero character that is not
		// moving down.
		for (int i = 0; i < posRaysListRF.Count; i++) 
		{
			bool actRayModOne = false;
			if(velocity.y >= 0 && isMinero)
			{
				actRayModOne = true;
			}

			if(posRaysListRF[i] != 180 && !actRayModOne){
				countRaysActive = 0;
			}
		}



		// Save postion than hits in the ground for Respawn propouse
		if(posRaysListRF.Count == numRays)
		{
			
			_canSaveSpawnPosition = true;

			// Ojo parche!!!!!!!!!!!!
			bool hitPlatform;
			// _hitPlatform is the collider of the last ray that hit; only a "ParedPlataforma" hit
			// keeps the current parenting.
			if(_hitPlatform == null){
				hitPlatform = true;
			}else{
				if(_hitPlatform.gameObject.name != "ParedPlataforma"){
					hitPlatform = true;
				}else{
					hitPlatform = false;
				}
			}


            if(hitPlatform){

				// Parche? no hay parche -- pero cuidado ac谩
				//--- Aca converge cuando activo el randy de Plat e inicia trayectoria de platforma
				// Set NULL PAREDT 
				if(gameObject.name == "RandallCC"){
					if(base.transform.parent.parent != null)
					{
						base.transform.parent.parent = null;
						plataformContainer = null;
					}
				}else{
					if(IObj.GetComponent<EnemyStateControllerBase>().EnemigoInicializado == true )
					{
						if(base.transform.parent.parent != null && base.transform.parent.parent != IObj.GetComponent<EnemyStateControllerBase>().MyParent)
						{
							base.transform.parent.parent = IObj.GetComponent<EnemyStateControllerBase>().MyParent;
							plataformContainer = IObj.GetComponent<EnemyStateControllerBase>().MyParent;
						}
					}
					
				}
 
            }
		}else{
			_canSaveSpawnPosition = false;
		}
		// - - - 

		// Chequear en que Rays activos hubo colison
		//--- y cuantos rays hay activos
		if(countRaysActive > 0)
		{
			_platformTransform = _hitPlatform;
			// For isMinero characters moving up or holding still, any active ray counts as floor;
			// upside down it also flags raysFloorHitUp and uses the lowest landing height via
			// MinValue.
			if(isMinero)
			{
				if(velocity.y >= 0)
				{
					if(_randall.transform.localScale.y < 0)
					{
						raysFloorHitUp = true;

						if(posListRF.Count > 1){
							rayFloorHitPos = MinValue (posListRF);
						}
					}
					
					raysFloorHit = true;
				}
			}
		}

		// Partial contact, one ray of two, sets raysFloorHit; full contact alone does not, except
		// through the isMinero branch above or the platform branch below.
		if(countRaysActive > 0 && countRaysActive < numRays){
			raysFloorHit = true;
		}




		//---------- para plataformas lateral
		if (
			countRaysActive > 0 && 
			!isGrounded && 
			_hitPlatform != null && 
			_hitPlatform.gameObject.name == "ParedPlataforma" &&
			raysFloorHit == false
		){
			raysFloorHit = true;

			if(isMinero && velocity.y > 0)
			{
				if(_randall.transform.localScale.y < 0)
				{
					raysFloorHitUp = true;
				}
			}

		}
		
		//------------------------------------- controla que los rays limite no esten 
		//------------------------------------- colisionando al mismo puto tiempo
		if(raysFloorHit){
			// A hit on ray 0 allows moving only left and a hit on the last ray only right; when
			// both are listed, the later entry wins here and the full-hit check below then frees
			// both sides.
			for (int i = 0 ;i < hitsListRF.Count; i++) 
			{
				if(hitsListRF[i] == 0){
					canMoveLimitLeft = true;
					canMoveLimitRight = false;
				}else if(hitsListRF[i] == numRays - 1){
					canMoveLimitLeft = false;
					canMoveLimitRight = true;
				}
			}
		}

		//---- full hit
		if(countRaysActive == numRays){
			canMoveLimitLeft = true;
			canMoveLimitRight = true;
		}

		// In the air neither edge is limited.
		if(!isGrounded && !isGroundedInverted){
			canMoveLimitLeft = true;
			canMoveLimitRight = true;
		}


	}
	//-------- FIN Rayos base		

	// Busca el menor valor en un array de float
	private float MinValue (List<float> intArray)
	{
		// Throws on an empty list because index 0 is read first; the caller only calls it with
		// more than one entry.
		float minValue = intArray[0];
		for (int i=1; i<intArray.Count; i++)
		{
			if (intArray[i]<minValue) 
			{
				minValue = intArray[i];
			} 
		}
		return minValue;
	}

	//Paredes Arriba
	public void drawRaysWallCollisionUp()
    {
		// Characters other than the player skip side walls when their bot controller cannot do
		// parkour.
		if(gameObject.name != "RandallCC" && _myBotController != null)
        {
            // Si no puede hacer parkour no activar las colisiones laterales
            if(!_myBotController.CanPerformParkour)
            {
                return;
            }
        }

		float hitDistance = distanceRaysWall;
		Vector3 basePosRay = base.transform.position;

		RaycastHit hit;
		RaycastHit hit2;

		Vector3 dirToCheck;

		string hitWall1 = string.Empty;
		string hitWall2 = string.Empty;

		bool hitWithwall = false;
		bool hitWithwall2 = false;

        // Queued keys clear both wall states and skip the casts.
        if(keys.Count > 0)
        {
            colWallRise = false;
            colWall = false;
        }else{
            dirToCheck = new Vector3 (1.0f * directionRandy, 0, 0);

            // Two rays start at the front edge (half of scale.x in directionRandy): one 0.5 above
            // the base and one 0.5 below the top of the body.
            basePosRay.y = base.transform.position.y + 0.5f;
            basePosRay.x = base.transform.position.x + (base.transform.localScale.x/2 * directionRandy);
            Ray mRay = new Ray (basePosRay, dirToCheck);
			Collider hitCollider = null;

            if (Physics.Raycast (mRay, out hit, hitDistance))
            {
				hitCollider = hit.collider;
                if(hit.collider.name == "Pared" || hit.collider.name == "ParedNo")
                {
                    hitWall1 = hit.collider.name;
                    hitWithwall = true;
                }else{
                    hitWall1 = string.Empty;
                    hitWithwall = false;
                }
            }else{
                hitWall1 = string.Empty;
                hitWithwall = false;
            }


            basePosRay.y = base.transform.position.y + base.transform.localScale.y - 0.5f;
            basePosRay.x = base.transform.position.x + (base.transform.localScale.x/2 * directionRandy);
            Ray mRay2 = new Ray (basePosRay, dirToCheck);
			Collider hitCollider2 = null;

            if (Physics.Raycast (mRay2, out hit2, hitDistance))
            {
				hitCollider2 = hit2.collider;
                if(hit2.collider.name == "Pared" || hit2.collider.name == "ParedNo")
                {
                    hitWall2 = hit2.collider.name;
                    hitWithwall2 = true;
                }else{
                    hitWall2 = string.Empty;
                    hitWithwall2 = false;
                }
            }else{
                hitWall2 = string.Empty;
                hitWithwall2 = false;
            }

			Collider setMyCollider = null;
			// When both rays hit, a "Pared" on the first ray is preferred, then one on the second;
			// with only one hit, that collider is taken whatever its name.
			if(hitCollider != null && hitCollider2 != null)
			{
				if(hitCollider.name == "Pared"){
					setMyCollider = hitCollider;
				}else if(hitCollider2.name == "Pared"){
					setMyCollider = hitCollider2;
				}
			}else if(hitCollider != null){
				setMyCollider = hitCollider;
			}else if(hitCollider2 != null){
				setMyCollider = hitCollider2;
			}



            // Only "Pared" starts a rising wall contact; the coroutine starts only when
            // colWallRise goes from false to true outside a vertical jump, so copies are not
            // stacked.
            if(setMyCollider != null && setMyCollider.name == "Pared")
            {
                if(colWallRise == false && someJumpVert == false)
                {
                    StartCoroutine("collisionInWallRise");
                }
                colWallRise = true;
            }else{
                bool colWallUpBool = false;

                if(!colWallUpBool)
                {
                    colWallRise = false;
                }
                
                    
            }
        }
	}
	//--------- FIN Paredes

	//Paredes
	public void drawRaysWallCollision()
    {
		// The player skips side rays when hasWallCollision is off, and bots without parkour skip
		// them too.
		if(gameObject.name == "RandallCC" && hasWallCollision == false){
			return;
		}

		if(gameObject.name != "RandallCC" && _myBotController != null)
        {
            // Si no puede hacer parkour no activar las colisiones laterales
            if(!_myBotController.CanPerformParkour)
            {
                return;
            }
        }

		if(fallingPlatfom){return;}

		float hitDistance = distanceRaysWall;
		Vector3 basePosRay = base.transform.position;

		RaycastHit hit;
		RaycastHit hit2;

		Vector3 dirToCheck;

        
		//------------------- colWallRise - falling (Caida)
		dirToCheck = new Vector3 (1.0f * directionRandy, 0, 0);

		if(keys.Count > 0 && ANIM != "hop"){
			colWallRise = false;
			colWall = false;
		}else
		{
			// Outside the hop animation the side rays run only while falling; a jump hands off to
			// the rising check and clears colWall. During a hop, upward motion also hands off to
			// the rising check.
			if(ANIM != "hop")
			{
				if(jumpActive || isGrounded)
				{
					if(jumpActive)
					{
						drawRaysWallCollisionUp();
					}

					colWall = false;
					return;

				}else if(isGrounded)
				{
					colWall = false;
					return;
				}
			}else if(velocity.y > 0)
			{
				drawRaysWallCollisionUp();
				return;
			}

			// Falling contact never counts as rising contact.
			colWallRise = false;
			//-- rayo arriba
			basePosRay.y = base.transform.position.y + 0.5f;
			basePosRay.x = base.transform.position.x + (base.transform.localScale.x/2 * directionRandy);
			Ray mRay = new Ray (basePosRay, dirToCheck);
			Collider hitCollider = null;
			if (Physics.Raycast (mRay, out hit, hitDistance))
			{
				hitCollider = hit.collider; 		// Comprobar despu茅s de terminar este if
				if(hit.collider.name == "Pared" || hit.collider.name == "ParedNo")
				{
					colisionNameDw = hit.collider.name;
					colisionDw = true;
				}else{
					colisionNameDw = string.Empty;
					colisionDw = false;
				}
			}else{
				colisionNameDw = string.Empty;
				colisionDw = false;
			}
			//---- rayo abajo
			basePosRay.y = base.transform.position.y + base.transform.localScale.y - 0.5f;
			basePosRay.x = base.transform.position.x + (base.transform.localScale.x/2 * directionRandy);
			Ray mRay2 = new Ray (basePosRay, dirToCheck);
			Collider hitCollider2 = null;

			if (Physics.Raycast (mRay2, out hit2, hitDistance))
			{
				hitCollider2 = hit2.collider;
				if(hit2.collider.name == "Pared" || hit2.collider.name == "ParedNo")
				{
					colisionNameUp = hit2.collider.name;
					colisionUp = true;
				}else{
					colisionNameUp = string.Empty;
					colisionUp = false;
				}
			}else{
				colisionNameUp = string.Empty;
				colisionUp = false;
			}

			// Dobleparedazo
			if(isGrounded == false){
				if( colisionUp == true || colisionDw == true){
					_newHitSidesFull = true;
				}else{
					_newHitSidesFull = false;
				}
			}else{
				_newHitSidesFull = false;
			}
			// ------

			if(hitterWall.GetComponent<Collider> ().enabled){

				Collider setMyCollider = null;
				// With both rays hitting, "Pared" is preferred over "ParedNo", checking the first
				// ray before the second; any other name is then discarded.
				if(hitCollider != null && hitCollider2 != null)
				{
					if(hitCollider.name == "Pared"){
						setMyCollider = hitCollider;
					}else if(hitCollider2.name == "Pared"){
					setMyCollider = hitCollider2;
					}else if(hitCollider.name == "ParedNo"){
						setMyCollider = hitCollider;
					}else if(hitCollider2.name == "ParedNo"){
						setMyCollider = hitCollider2;
					}

					
				}else if(hitCollider != null){
					setMyCollider = hitCollider;
				}else if(hitCollider2 != null){
					setMyCollider = hitCollider2;
				}

				if(setMyCollider != null && setMyCollider.name != "Pared" && setMyCollider.name != "ParedNo"){
					setMyCollider = null;
				}

				if(setMyCollider != null){
					// Any wall contact ends a parkour jump.
					if(jumpParkour){
						jumpParkour = false;
					}

					// The wall reaction runs only when not braking and not jumping, or always
					// during a hop.
					if((!inFrenado && !jumpActive) || ANIM == "hop"){
						collisioninWall (setMyCollider);
					}
				}else{
					bool colWallDwBool = false;

					if(!colWallDwBool)
					{
						colWall = false;
					}
				}
			}else
			{
				colWall = false;
			}

		}
		
	}	//--------- FIN Rayos laterales

    /// <summary>
    /// Compares world-space axis-aligned bounds of the two colliders, so overlap may be reported
    /// for rotated shapes that do not touch; both objects need a Collider.
    /// </summary>
    public bool intersectObjects(GameObject objA, GameObject objB)
    {
        Bounds bounds1 = objA.GetComponent<Collider> ().bounds;
        Bounds bounds2 = objB.GetComponent<Collider> ().bounds;

        if(bounds1.Intersects(bounds2))
        {
			return true;
        }
        return false;
        
    }

	void collisioninWall (Collider other)
    {
		// No reaction while parkour is disabled, during an air attack or on the ground.
		if(notCanParkour){
			return;
		}

        if(stateRandall == State.FightingAir){return;}


		if(isGrounded){
			return;
		}

		if(other.name != "Pared" && other.name != "ParedNo"){
			return;
		}

		// "Pared" allows a parkour impulse, or a vertical impulse instead while a ledge is
		// grabbed.
		if(other.name == "Pared"){
			canParkImpulse = true;
			canVertImpulse = false;

			if(ledgeGrabbed){
				canVertImpulse = true;
				canParkImpulse = false;
			}
		}else if(other.name == "ParedNo"){
			// "ParedNo" only sets impulse flags, allowing a vertical impulse when a ledge is
			// grabbed, and returns without marking colWall.
			canParkImpulse = false;

			if(ledgeGrabbed){
				canVertImpulse = true;
			}else{
				canVertImpulse = false;
			}

			return;
		}


		if(other.name == "Pared" || other.name == "ParedNo")
        {
			
			colWall = true;


			float _timerInEnemyWall = 0;

			if(other.name == "ControlledEnemy")
			{
                _timerInEnemyWall = timerInEnemyWall;
			}

			// The wall trigger fires for the player or for bots that can do parkour.
			if(gameObject.name == "RandallCC" || (_myBotController != null && _myBotController.CanPerformParkour))
            {
				collisionWallTrigger (directionRandy, _timerInEnemyWall);
			}
		}
    }

	//---------------- Habilitar EnemyCanParkour
	public void EnemyCanParkour()
    {
		// Forces wall contact and stops horizontal motion before the trigger fires.
		colWall = true;
		velocity.x = 0;
        SpeedX = 0;
				
		// If this character faces the same way as the player, it is flipped by negating scale.x (y
		// and z reset to 1), and direction follows the new sign.
		if(EncounterController.Instance.ThePlayerController._randall.transform.localScale.x == _randall.transform.localScale.x)
		{
			_randall.transform.localScale = new Vector3(_randall.transform.localScale.x * -1, 1, 1);
			direction = _randall.transform.localScale.x;
		}

        collisionWallTrigger (directionRandy, timerInEnemyWall);
    }


    //--------------- colWallRise
    private IEnumerator collisionInWallRise() 
    {
		canParkourRise = true;

        // Drives the wall-hit animation once per fixed step while the jump keeps rising and no
        // vertical jump or respawn is active.
        anim.SetBool("WallCollisionActive", true);

		if(RunningOnWall == false)
		{
			anim.SetFloat("TypeCollision", 3);
		}
        

        float _frame = 0;
        while(velocity.y > 0 && jumpActive == true && someJumpVert == false && respawnActive == false){

            // FrameCollision steps through frames 0 to 8; from the tenth step on, TypeCollision
            // switches to 6.
            if(_frame < 9)
			{
                anim.SetFloat("FrameCollision", _frame);
			}else{
                anim.SetFloat("TypeCollision", 6);
			}
            _frame++;

            // After five steps, losing rising wall contact turns the wall animation off while the
            // loop keeps running.
            if(_frame > 5 && colWallRise == false)
            {
                anim.SetBool("WallCollisionActive", false);
            }
                
        yield return new WaitForFixedUpdate ();
        }
        // Whatever ends the loop, TypeCollision is left at 6.
        anim.SetFloat("TypeCollision", 6);
    }

    public void ActivatePlayer()
    {
        activePuppet = false;
    }

}
