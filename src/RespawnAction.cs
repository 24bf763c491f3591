/*
 * Tracks where Randall last stood on safe ground and, when he dies, plays a death effect, moves
 * him back there and plays a respawn effect before returning control. FixedUpdate keeps
 * _lastRespawnPosition current while he is grounded and not respawning. MoveToRespawnPoint starts
 * TimeToRespawn, which runs the sequence and chains frameRespawnBye and frameRandy to step
 * animator frames. The _doingRespawnAnimation flag is shared by these coroutines, and clearing it
 * is what ends each wait.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class RespawnAction : MonoBehaviour 
{
	private GameObject _randall;
	public GameObject Randall
	{
		get{return _randall;}
	}

	private randallCharacterController _randallController;
	public randallCharacterController randallController
	{
		get{return _randallController;}
	}

	public float SecondsToRespawn = 1;
	/// <summary>
	/// TimeToRespawn indexes this list by the integer value of DeathType, so entries must follow
	/// that enum's order.
	/// </summary>
	public List<RandallDeathRespawnAnimObject> DeathRespawnCollection = new List<RandallDeathRespawnAnimObject>();

	/// <summary>
	/// Iterator is the index of the platform-name loop in DrawFootRayV3; TotalPlatformName is that
	/// loop's upper bound.
	/// </summary>
	private int Iterator ,TotalPlatformName;
	private List<RespawnObject> RespawnPointCollection;

	private bool _doingRespawnAnimation;
	public bool DoingRespawnAnimation
	{
		set{_doingRespawnAnimation = value;}
	}

	public float respawnAnim_0_adjustX;
	public float respawnAnim_0_adjustY;

	public float respawnAnim_1_adjustX;
	public float respawnAnim_1_adjustY;

	public float respawnAnimRandall_1_adjustX;
	public float respawnAnimRandall_1_adjustY;

	private Vector3 _lastRespawnPosition;
	public Vector3 LastRespawnPosition
	{
		get{return _lastRespawnPosition;}
		set{_lastRespawnPosition = value;}
	}

	/// <summary>
	/// When false, FixedUpdate stops updating the respawn point, so the last saved position stays
	/// fixed.
	/// </summary>
	private bool _saveRespawnPositionConstantly;
	public bool SaveRespawnPositionConstantly
	{
		get{return _saveRespawnPositionConstantly;}
		set{_saveRespawnPositionConstantly = value;}
	}

	private InitEncounter _startEncounterTrigger;
	public InitEncounter StartEncounterTrigger
	{
		get{return _startEncounterTrigger;}
		set{_startEncounterTrigger = value;}
	}

	/// <summary>
	/// True for the whole TimeToRespawn sequence; it blocks a second MoveToRespawnPoint and pauses
	/// position saving.
	/// </summary>
	private bool respawning;
	public bool RandallIsRespawning
	{
		get{return respawning;}
	}

	// Use this for initialization
	void Start () 
	{
		_randall = EncounterController.Instance.ThePlayerController.gameObject;
		_randallController = EncounterController.Instance.ThePlayerController;
		_respawnRayCollection = new List<RespawnRayObject>();

		// FixedUpdate reads indexes 0 through 4 of this list, so exactly these five entries must
		// exist.
		for(int _rRay = 0; _rRay < 5; _rRay++)
		{
			RespawnRayObject respawnRayInst = new RespawnRayObject();
			respawnRayInst.rayOrder = _rRay;

			_respawnRayCollection.Add(respawnRayInst);		
		}

		_saveRespawnPositionConstantly = true;
		RespawnPointCollection = new List<RespawnObject>();
	}

	/// <summary>
	/// Casts a ray straight down from Randall's position, shifted additionalX along his facing
	/// direction, and reports whether the first hit within rayDistance is named Piso.
	/// </summary>
	bool DrawFootRay(float additionalX)
	{
		Vector3 RayDest;
		RayDest = new Vector3(_randallController.transform.position.x + additionalX*_randallController.directionRandy,_randallController.transform.position.y,0);
	
		RaycastHit hit;

		Vector3 RayOffset = new Vector3(0,-1,0);
		Ray LaserRay = new Ray(RayDest,RayOffset);

		if (Physics.Raycast(LaserRay,out hit, rayDistance))
        {
            if(hit.transform.gameObject.name == "Piso")
            {
                return true;
            }
        }
		
		return false;
	}

	bool DrawFootRayV3(float additionalX)
	{
		Vector3 RayDest;
		// Raised 0.25 above Randall's position, so the ray starts above a surface level with him.
		RayDest = new Vector3(_randallController.transform.position.x + additionalX*_randallController.directionRandy,_randallController.transform.position.y+0.25f,0);

		RaycastHit hit;
		
		Vector3 RayOffset = new Vector3(0,-1,0);
		Ray LaserRay = new Ray(RayDest,RayOffset);
		
		if (Physics.Raycast(LaserRay,out hit, rayDistance))
		{
			GameObject _tempObj = hit.transform.gameObject;
			if(_tempObj.name == "Piso")
			{            	
				// The default landing point is Randall's own position; it is replaced below by a
				// point on the platform when the platform's parent name is in
				// PlatformNameForRespawn.
				centralFootV3 = _randall.transform.position;

				if(_tempObj.transform.parent == null)
				{
					return true;
				}

				string _tempPltfrm = _tempObj.transform.parent.name;

				if(_tempPltfrm == "Plataforma_minima")
				{
				}

				Iterator = 0;

				while(Iterator < TotalPlatformName)
				{
					if(_tempPltfrm == PlatformNameForRespawn[Iterator])
					{
						centralFootV3 = _tempObj.transform.position;
						// Half the local Y scale plus 0.05 lifts the point above the platform
						// centre; e.g. centre y 3 and scale y 1 gives 3.55.
						centralFootV3.y = centralFootV3.y + 0.05f + _tempObj.transform.localScale.y/2;
						break;
					}
					else{}

					Iterator++;
				}


				return true;
			}
		}
		
		return false;
	}

	public List<string> PlatformNameForRespawn;

	private List<RespawnRayObject> _respawnRayCollection;
	public List<RespawnRayObject> RespawnRayCollection
	{
		get{return _respawnRayCollection;}
		set{_respawnRayCollection = value;}
	}

	public float rayDistance;

	public float additionalX_FrontalFoot;
	public float additionalX_RearFoot;
	public float additionalX_CentralFoot;

	private bool frontalFoot,rearFoot;

	private Vector3 centralFootV3;
	private bool centralFoot;

	private float respawnAdjustment;
	private int totalRays;

	private List<RandallSpawnPoint> RandallSpawnPointCollection;

	void FixedUpdate()
	{
        // Only grounded frames update the respawn point, so a mid-air position is never saved.
        if (!_randallController.isGrounded)
        {
            return;
        }

		if(!_saveRespawnPositionConstantly ||respawning)
		{
			return;
		}

		Vector3 TempRespawnPosition;
		
		// When the controller allows it, the exact current position is saved; otherwise the ray
		// flags decide a shifted position.
		if(_randallController.CanSaveSpawnPosition)
        {
			TempRespawnPosition = new Vector3(_randallController.transform.position.x, _randallController.transform.position.y, _randallController.transform.position.z);
			_lastRespawnPosition = TempRespawnPosition;
		}
		else
		{
			respawnAdjustment = 0;
			totalRays = 0;

			// If ray 0 misses, misses are counted upward from index 0 and the point moves 0.255
			// right for each; e.g. rays 0 and 1 missing, ray 2 hitting, gives totalRays 2 and
			// adjustment +0.51.
			if(!RespawnRayCollection[0].rayHit)
			{
				for(int i = 0; i < 5; i++)
				{
					if(!RespawnRayCollection[i].rayHit)
					{
						totalRays++;
						respawnAdjustment+=0.255f;
					}
					else
					{
						break;
					}
				}
			}
			else if(!RespawnRayCollection[4].rayHit)
			{
				// Mirror case, where ray 0 hit and ray 4 missed: misses are counted downward from
				// index 4 and the point moves 0.255 left for each.
				for(int i = 4; i >= 0; i--)
				{
					if(!RespawnRayCollection[i].rayHit)
					{
						totalRays++;
						respawnAdjustment-=0.255f;
					}
					else
					{
						break;
					}
				}
			}
			else
			{
			}

			// All five rays missing means no ground was found, so nothing is saved, and nothing is
			// saved during a jump either. If rays 0 and 4 both hit, totalRays stays 0 and the
			// unshifted position is saved.
			if(totalRays<5 && !_randallController.jumpActive)
			{
				TempRespawnPosition = new Vector3(_randallController.transform.position.x + respawnAdjustment, _randallController.transform.position.y, _randallController.transform.position.z);
				_lastRespawnPosition = TempRespawnPosition;
			}else{}
		}
	}

	/// <summary>
	/// MoveToRespawnPoint stores this so that TimeToRespawn can pick the matching
	/// DeathRespawnCollection entry.
	/// </summary>
	private DeathType ultimoTipoDeMuerte;

	public void MoveToRespawnPoint(DeathType tipoDeMuerte)
	{
		if(!respawning)
		{
			ultimoTipoDeMuerte = tipoDeMuerte;
			// The Vector3 is passed by value, so this respawn uses the point saved at this moment.
			StartCoroutine("TimeToRespawn",_lastRespawnPosition);
		}				
	}

	public float SecondsForCameraAdjust;

	/// <summary>
	/// Steps Randall's DeadRespawnFrame from 10 upward once per physics step until it passes 26,
	/// then clears _doingRespawnAnimation, which ends the waits in frameRespawnBye and
	/// TimeToRespawn.
	/// </summary>
	private IEnumerator frameRandy(){
		float _frame = 9;
		_randallController.anim.SetFloat("DeadRespawnFrame",9f);
		_randallController.anim.SetFloat("TypeDeadRespawn",2f);
		_randallController.transform.parent.parent = null;

        // Restores the scale that TimeToRespawn or HideRandall set to zero, so Randall is visible
        // again.
        _randallController.anim.transform.localScale = Vector3.one;
		
		while(_doingRespawnAnimation)
		{
			_frame++;
			_randallController.anim.SetFloat("DeadRespawnFrame",_frame);
			
			if(_frame > 26)
			{
				_doingRespawnAnimation = false;
			}

			yield return new WaitForFixedUpdate();
		}
	}

	/// <summary>
	/// Advances the respawn effect's frame each physics step, starts frameRandy at frame 8, and
	/// destroys the effect after frameRandy clears the flag.
	/// </summary>
	private IEnumerator frameRespawnBye(){

		float _frame = 0;

		while(_doingRespawnAnimation)
		{
			_frame++;
			
			if(animationInstanceRespawnBye != null && animationInstanceRespawnBye.GetComponent<Animator>() != null){
				animationInstanceRespawnBye.GetComponent<Animator>().SetFloat("DeadRespawnFrame",_frame);	
			}
			

			// Exact equality on a float is reliable here because the counter starts at 0 and only
			// grows by 1.
			if(_frame == 8){
				
				StartCoroutine(frameRandy());
			}

			yield return new WaitForFixedUpdate();
		}
		
		Destroy(animationInstanceRespawnBye);
	}



	public void HideRandall()
	{
		_randallController.anim.transform.localScale = Vector3.zero;
	}

	public float zAdjustment_RespawnAnimRandall;
	public float zAdjustment_RespawnAnimExplosion;

	private GameObject animationInstanceRespawnBye;

	/// <summary>
	/// Runs the whole death-to-respawn sequence; newPosition is the position captured when the
	/// coroutine started.
	/// </summary>
	IEnumerator TimeToRespawn(Vector3 newPosition)
	{
		respawning = true;
		
		_randallController.RESETRANDALL();
		_randallController.PLAYERCONTROLLED = false;
		_randallController.IObj.ResetController();


		// Nothing in this sequence clears the flag before frameRandy starts, so this first wait
		// ends only when the DoingRespawnAnimation setter sets it false.
		_doingRespawnAnimation = true;
		
		// The death type cast to int selects the entry, so a value beyond the list's count throws
		// here.
		RandallDeathRespawnAnimObject DR_Object = DeathRespawnCollection[(int)ultimoTipoDeMuerte];

		Vector3 animPos = _randallController.transform.position;
		animPos.y += DR_Object.deathAnim_YOffset;
		// The X offset is mirrored by Randall's facing direction, and z is forced to -2.5 whatever
		// Randall's depth.
		animPos.x += DR_Object.deathAnim_XOffset*_randallController.direction;
		animPos.z = -2.5f;

		GameObject animationInstance = (GameObject) Instantiate(DR_Object.DeathAnimation,animPos,transform.rotation);
		animationInstance.transform.parent = _randallController._randall.transform;

		animationInstance.transform.localScale = new Vector3(1f,1f,1f);
		animationInstance.SetActive(true);
		
		_randallController.anim.SetFloat("TypeDeadRespawn",1f);
		_randallController.anim.SetFloat("DeadRespawnFrame",9f);

		while(_doingRespawnAnimation)
		{
			yield return new WaitForFixedUpdate();
		}

		// Randall stays invisible from here until frameRandy restores his scale.
		_randallController.anim.transform.localScale = Vector3.zero;
		
		yield return new WaitForSeconds(SecondsToRespawn);
		
		
		_randallController.pauseGravity = false;
		_randall.transform.position = newPosition;
		
		_randallController.newStartRandall();

		yield return new WaitForSeconds(SecondsForCameraAdjust);
		
		// Platforms are reset only if this same GameObject has a PlatformResetGameController.
		if(GetComponent<PlatformResetGameController>() != null)
		{
			GetComponent<PlatformResetGameController>().PlataformsResets();
		}else{}


		// Raised again for the respawn phase; frameRandy clears it once its frame passes 26.
		_doingRespawnAnimation = true;
		
		animPos = _randallController.transform.position;
		animPos.y += DR_Object.respawnAnim_YOffset;
		animPos.x += DR_Object.respawnAnim_XOffset*_randallController.direction;
		animPos.z = -2.5f;

		animationInstanceRespawnBye = (GameObject) Instantiate(DR_Object.RespawnAnimation,animPos,transform.rotation);
		animationInstanceRespawnBye.transform.parent = _randallController._randall.transform;
		animationInstanceRespawnBye.transform.localScale = new Vector3(1f,1f,1f);

		animationInstanceRespawnBye.SetActive(true);
		

		// Waits nine physics steps (tst 0 to 8) before switching the animator to the respawn type
		// and starting frameRespawnBye.
		int tst = 0;
		
		while(tst <= 8)
		{
			yield return new WaitForFixedUpdate();
			tst++;

		}
		
		_randallController.anim.SetFloat("TypeDeadRespawn",2f);
		
		StartCoroutine(frameRespawnBye());
		
		while(_doingRespawnAnimation)
		{
			yield return new WaitForFixedUpdate();
		}

		// Control returns only after frameRandy has finished stepping frames.
		_randallController.anim.SetBool("RespawnActive",false);
		_randallController.anim.SetFloat("TypeDeadRespawn",0);
		
		_randallController.PLAYERCONTROLLED = true;
		respawning = false;
		
		_randallController.cancelWonkie();	
		
		// frameRespawnBye also destroys this effect once the flag clears, so it may already be
		// gone here.
		if(animationInstanceRespawnBye != null)
		{
			Destroy(animationInstanceRespawnBye);
		}else{}
	}
}


/// <summary>
/// One ground-probe slot: its index, a horizontal spacing and a hit flag; FixedUpdate treats a
/// false rayHit as a miss and shifts by 0.255 per miss, the same as spaceX's default.
/// </summary>
[System.Serializable]
public class RespawnRayObject
{
	public int rayOrder;
	public float spaceX = 0.255f;
	public bool rayHit;
}
