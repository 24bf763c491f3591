/*
 * Drives a ground character with a spider mode each physics step through the
 * randallCharacterController on the same GameObject, whose flags and speeds it reads and writes.
 * FixedUpdateCC must be called externally every fixed step. It turns the hurt box on or off, marks
 * when a pound is possible, and spawns a one-off underground effect. It then maps the joystick
 * angle to left, right or neutral movement. Underground, a neutral stick makes the character keep
 * walking in its current direction, reversing at floor limits and walls. mareoRecovery is a
 * coroutine that freezes horizontal motion and blocks that steering for a set time.
 */
using UnityEngine;
using System.Collections;

public class movesSpider : MonoBehaviour {
	
	/// <summary>
	/// Fetched in Awake, so it is ready before Start or any FixedUpdateCC call. Every method here
	/// works only through it, so the component must sit on the same GameObject.
	/// </summary>
	private randallCharacterController ObjCharacterController;
	public GameObject hurtBox;
	/// <summary>
	/// Set only while mareoRecovery is running; FixedUpdateCC skips all steering while it is true,
	/// even if canMoveSpider has been restored elsewhere.
	/// </summary>
	public bool mareoUnderGroundActive;
	
	void Awake () 
	{
		ObjCharacterController = GetComponent<randallCharacterController> ();
	}
	
	void Start () {
		
	}

	void Update () {
		
	}

	/// <summary>
	/// Zeroes horizontal speed and velocity and locks steering, then counts fixed-step time until
	/// timeMareo seconds pass. It stops early as soon as the controller reports reactionActive. In
	/// both cases it then unlocks steering and clears mareoUnderGroundActive. With the default 1.0
	/// and a 0.02 fixed step, it waits about 50 steps.
	/// </summary>
	public IEnumerator mareoRecovery(float timeMareo = 1.0f)
	{
		float tStart = 0;
		float tEnd = timeMareo;
		
		ObjCharacterController.SpeedX = 0;
		ObjCharacterController.velocity.x = 0;
		ObjCharacterController.canMoveSpider = false;
		mareoUnderGroundActive = true;
		
		// The reaction check runs before each wait, so a reaction that starts mid-recovery ends
		// the lock on the next fixed step.
		while(tStart < tEnd  && !ObjCharacterController.reactionActive)
		{
			tStart += Time.fixedDeltaTime;
			yield return new WaitForFixedUpdate ();
		}

		ObjCharacterController.canMoveSpider = true;		
		mareoUnderGroundActive = false;
	}

	public void FixedUpdateCC()
	{
		// The hurt box stays active only when the character is above ground and both endFase0 and
		// endFase1 are true; a null hurtBox is skipped in either case.
		if (ObjCharacterController.spiderUnderGround || !ObjCharacterController.endFase0 || !ObjCharacterController.endFase1)
		{
			if(hurtBox != null)
			{
				hurtBox.SetActive (false);
			}
		}
		
		else 
		{
			if(hurtBox != null)
			{
				hurtBox.SetActive (true);
			}
		}

		if(ObjCharacterController.spiderUnderGround)		
		{
			ObjCharacterController.poundPosibilty = true;	

			// The effect is spawned only while underground, moving horizontally, and when no
			// instance exists yet, so it is created once per stay. It is parented to _randall at
			// local zero so it follows the character.
			if(ObjCharacterController._effectSpiderUnderGround == null && ObjCharacterController.velocity.x != 0 && ObjCharacterController.effectSpiderUnderGround != null)
			{
				ObjCharacterController._effectSpiderUnderGround = (GameObject)Instantiate(ObjCharacterController.effectSpiderUnderGround);
				ObjCharacterController._effectSpiderUnderGround.transform.parent = ObjCharacterController._randall.transform;
				ObjCharacterController._effectSpiderUnderGround.transform.localPosition = Vector3.zero;
			}	
		}
		else
		{
			ObjCharacterController.poundPosibilty = false;
		}
		
		
		// The floor limit is enabled in both branches; only raysLimitBase differs, 7.0 underground
		// and 1.0 above ground.
		if(ObjCharacterController.canMoveSpider && !mareoUnderGroundActive)
		{

			if(ObjCharacterController.spiderUnderGround)
			{
				ObjCharacterController.useLimitFloor = true;
				ObjCharacterController.raysLimitBase = 7.0f;
			}
			else
			{
				ObjCharacterController.useLimitFloor = true;
				ObjCharacterController.raysLimitBase = 1.0f;
			}

			// Left sector covers angles from -157.5 to -22.5 inclusive, for example -90. Both
			// phase flags must be true.
			if(ObjCharacterController._axisAngle <= -22.5f && ObjCharacterController._axisAngle >= -157.5f && ObjCharacterController.endFase0 && ObjCharacterController.endFase1)
			{
				
				if(ObjCharacterController.isGrounded) 
				{
					if(!ObjCharacterController.spiderUnderGround)
					{
				
						if(ObjCharacterController.canWalk)
						{
							// At the left floor limit, a walking character stops but keeps facing
							// left (direction -1) instead of stepping past the edge.
							if(ObjCharacterController.useLimitFloor && ! ObjCharacterController.canMoveLimitLeft)
							{
								ObjCharacterController.joystickDirNull();
								ObjCharacterController.direction = -1;	
							}
							else
							{
								ObjCharacterController.joystickDirLeft(false);
							}
						}
						
						else
						{
							ObjCharacterController.joystickDirNull();
						}
					}
					else
					{
						// Underground at the left limit, the character is sent right instead and
						// endLimitLeft is raised, so holding left bounces it back off the edge.
						if(ObjCharacterController.useLimitFloor && ! ObjCharacterController.canMoveLimitLeft) 
						{
							ObjCharacterController.endLimitLeft = true;
							ObjCharacterController.joystickDirRight(true, false);
							ObjCharacterController.direction = 1;	
						}
						
					
						else 
						{
							
							ObjCharacterController.joystickDirLeft(true);
						}
					}
				
				}
				else if(!ObjCharacterController.noActionInJumpIn)
				{
					// In the air, horizontal control applies unless noActionInJumpIn blocks it.
					ObjCharacterController.joystickDirLeft(true);
				}
			}

			// Mirror of the left sector for angles 22.5 to 157.5 inclusive, for example 90.
			if(ObjCharacterController._axisAngle >= 22.5f && ObjCharacterController._axisAngle <= 157.5f && ObjCharacterController.endFase0 && ObjCharacterController.endFase1)
			{
				if(ObjCharacterController.isGrounded) 
				{
					if(!ObjCharacterController.spiderUnderGround)
					{
						if(ObjCharacterController.canWalk)
						{
							if(ObjCharacterController.useLimitFloor && ! ObjCharacterController.canMoveLimitRight)
							{
								ObjCharacterController.joystickDirNull();
								ObjCharacterController.direction = 1;	
							}
							
							else
							{
								ObjCharacterController.joystickDirRight(false);
							}
						}
						
						else
						{
							ObjCharacterController.joystickDirNull();								
						}	
				
					}
					
					else
					{
						if(ObjCharacterController.useLimitFloor && ! ObjCharacterController.canMoveLimitRight) 
						{
							ObjCharacterController.endLimitRight = true;
							ObjCharacterController.joystickDirLeft(true, false);
							ObjCharacterController.direction = -1;	
						}

						
						else 
						{
							ObjCharacterController.joystickDirRight(true);
						}
					}
				}
				else if(!ObjCharacterController.noActionInJumpIn)
				{
					ObjCharacterController.joystickDirRight(true);
				}
			}
		
			
			// Neutral band is a stick angle below 22.5 or above 157.5 in magnitude, for example 10
			// or 170. It is also entered when both phase flags are false. Above ground this just
			// stops.
			if(Mathf.Abs(ObjCharacterController._axisAngle) < 22.5f || Mathf.Abs(ObjCharacterController._axisAngle) > 157.5f || (!ObjCharacterController.endFase0 && !ObjCharacterController.endFase1))
			{
				if(!ObjCharacterController.spiderUnderGround)
				{
					ObjCharacterController.joystickDirNull();
				}
				else	
				{
					bool accept = true;
					
					// Underground, if either phase flag is false, the character stops rather than
					// patrolling.
					if(!ObjCharacterController.endFase0 || !ObjCharacterController.endFase1)
					{
						ObjCharacterController.joystickDirNull();
						accept = false;
					}
				
					if(accept)
					{
					
						// Underground with a neutral stick the character keeps moving along its
						// current direction. It reverses at a floor limit. When it hits a wall,
						// only direction flips, so the move toward the new side happens on the
						// next step.
						if(ObjCharacterController.direction == -1)
						{
							if(ObjCharacterController.useLimitFloor && ! ObjCharacterController.canMoveLimitLeft) 
							{
								ObjCharacterController.joystickDirRight(true, false);
								ObjCharacterController.direction = 1;	
							}
							
							else
							{
								if(ObjCharacterController.collisionWallLeft)
								{
									ObjCharacterController.direction = 1;
								}
								
								else
								{
									ObjCharacterController.joystickDirLeft(true, false);
								}
							}	
						}
						else
						{
							if(ObjCharacterController.useLimitFloor && ! ObjCharacterController.canMoveLimitRight) 
							{
								ObjCharacterController.joystickDirLeft(true, false);
								ObjCharacterController.direction = -1;	
							}
							
							else
							{
								if(ObjCharacterController.collisionWallRight)
								{
									ObjCharacterController.direction = -1;
								}
								
								else
								{
									ObjCharacterController.joystickDirRight(true, false);
								}
							}
						}
					}
				}
			}
		}
	}
}
