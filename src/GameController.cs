/*
 * Runs Randall's spawn and his death and respawn cycle in a level, and holds the respawn
 * checkpoint that other code writes into. Start finds the player and camera, places Randall at the
 * spawn point RandallGame selects, and enters the matching room. MoveToRespawnPoint closes any
 * running encounter and then starts the TimeToRespawn coroutine. That coroutine plays a death
 * animation and sound, fades, moves Randall and the camera to the saved position, plays a respawn
 * animation and restores life. The shared _doingRespawnAnimation flag gates these coroutines, and
 * the respawning flag reports the cycle to other code. TravelBetweenMapSpawnPoints places Randall
 * at the current spawn point without dying.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GameController : MonoBehaviour
{
	// Variable para cambiar el estado del juego (Hard mode, Easy mote ,etc)
	private bool _gameIsOnHardMode;
	public bool GameIsOnHardMode {
		get{ return _gameIsOnHardMode; }
		set{ _gameIsOnHardMode = value; }
	}

	// Vida actual de Randy en el modo hard
	private float _hardModeCurrentLife;
	public float HardModeCurrentLife {
		get{ return _hardModeCurrentLife; }
		set{ _hardModeCurrentLife = value; }
	}

    GameObject camera;
    GameObject _randall;
	public GameObject Randall {
		get{ return _randall; }
	}
    randallCharacterController _randallController;
	public randallCharacterController randallController {
		get{ return _randallController; }
		}
   
    /// <summary>
    /// Set in Awake, so if several instances wake, the last one wins.
    /// </summary>
    public static GameController Instance;
    List<RespawnObject> RespawnPointCollection;
    /// <summary>
    /// Shared by TimeToRespawn, frameRespawnBye and frameRandy, which each wait while it is true.
    /// frameRandy clears it after its last frame, and other code can clear it only through the
    /// write-only DoingRespawnAnimation setter.
    /// </summary>
    bool _doingRespawnAnimation;
	public bool DoingRespawnAnimation {
		set{ _doingRespawnAnimation = value; }
	}
    public float SecondsToRespawn = 1.0f;
    public float respawnAnim_0_adjustX = 0;
    public float respawnAnim_0_adjustY = 0;
    public float respawnAnim_1_adjustX = 0;
    public float respawnAnim_1_adjustY = 0;
    public float respawnAnimRandall_1_adjustX = 0;
    public float respawnAnimRandall_1_adjustY = 0;

    /// <summary>
    /// The LastRespawn values are the checkpoint that MoveToRespawnPoint hands to TimeToRespawn.
    /// Start seeds the position and direction, while the room values here are set only through
    /// their setters.
    /// </summary>
    Vector3 _lastRespawnPosition;
	public Vector3 LastRespawnPosition {
		get{ return _lastRespawnPosition;  }
		set{ _lastRespawnPosition = value;  }
	}

    HeadingState _lastRespawnDirection;
	public HeadingState LastRespawnDirection {
		get{ return _lastRespawnDirection;  }
		set{ _lastRespawnDirection = value;  }
	}

    Room _lastRespawnRoom;
	public Room LastRespawnRoom {
		get{ return _lastRespawnRoom; }
		set{ _lastRespawnRoom = value; }
	}

    Room _lastRespawnAdjacentRoom;
	public Room LastRespawnAdjacentRoom {
		get{ return _lastRespawnAdjacentRoom; }
		set{ _lastRespawnAdjacentRoom = value;}
        }
    ObjectStateController _lastActivationRoom;
	public ObjectStateController LastActivationRoom {
		get{ return _lastActivationRoom;  }
		set{ _lastActivationRoom = value;  }
	}

    /// <summary>
    /// Side string passed to ChangeRoom on _lastRespawnAdjacentRoom during a respawn, when both are
    /// set.
    /// </summary>
    string _ladoRoom;
	public string LadoRoom {
		get{ return _ladoRoom;}
		set{ _ladoRoom = value;}
	}

    bool _saveRespawnPositionConstantly;
	public bool SaveRespawnPositionConstantly {
		get{ return _saveRespawnPositionConstantly; }
		set{ _saveRespawnPositionConstantly = value; }
	}

    /// <summary>
    /// When set, a death ends this encounter and resets its objects, and if RestartEncounter is
    /// true it starts the encounter again. The trigger and the flag are then both cleared.
    /// </summary>
    InitEncounter _startEncounterTrigger;
	public InitEncounter StartEncounterTrigger {
		get{ return _startEncounterTrigger; }
		set{ _startEncounterTrigger = value; }
	}

    bool _restartEncounter;
	public bool RestartEncounter {
		get{ return _restartEncounter;  }
		set{ _restartEncounter = value;  }
	}
    /// <summary>
    /// True from the first step of TimeToRespawn until its last step.
    /// </summary>
    bool respawning;
	public bool RandallIsRespawning {
		get{ return respawning;  }
	}

    public bool RandallWasKilledByEnvironment;

    //Respawn Ray With Platform
    public float rayDistance;
    public float additionalX_FrontalFoot;
    public float additionalX_RearFoot;
    public float additionalX_CentralFoot;
    List<RandallSpawnPoint> RandallSpawnPointCollection;
    public List<string> PlatformNameForRespawn;
    /// <summary>
    /// Start fills this with five RespawnRayObject entries whose rayOrder runs from 0 to 4.
    /// </summary>
    List<RespawnRayObject> _respawnRayCollection;
	public List<RespawnRayObject> RespawnRayCollection {
		get{ return _respawnRayCollection;  }
		set{ _respawnRayCollection = value;  }
	}

    /// <summary>
    /// Every inactive object here is reactivated near the end of each respawn.
    /// </summary>
    public GameObject[] ObjectsToResetAfterSpawn;
   
    int Iterator;
    int TotalPlatformName;
    float respawnAdjustment;
    int totalRays;


    // Death types
    DeathType ultimoTipoDeMuerte;
    /// <summary>
    /// Indexed by the integer value of DeathType, so it needs an entry at each death type's value
    /// or the lookup in TimeToRespawn fails.
    /// </summary>
    public List<RandallDeathRespawnAnimObject> DeathRespawnCollection = new List<RandallDeathRespawnAnimObject>();
    public float SecondsForCameraAdjust;
    public float zAdjustment_RespawnAnimRandall;
    public float zAdjustment_RespawnAnimExplosion;
    

    void Awake() {
        GameController.Instance = this;
    }

    /// <summary>
    /// Lets another component register the player. Start also assigns both fields from the object
    /// tagged RandallCC, so whichever runs later wins.
    /// </summary>
    public void SetRandall(randallCharacterController _randall) {
		this._randall = _randall.gameObject;
        _randallController = _randall;
    }

    // Use this for initialization
    void Start()
    {
        Application.targetFrameRate = 60;

        camera = GameObject.Find("Main Camera");
        _randall = GameObject.FindGameObjectWithTag("RandallCC");
        _randallController = _randall.GetComponent<randallCharacterController>();

        // The map tracker is added only when a GameMapController exists.
        if (GameMapController.Instance != null)
        {
            _randall.AddComponent<GameMapRandallTracker>();
        }

        _respawnRayCollection = new List<RespawnRayObject>();
        for (int i = 0; i < 5; i++) {
            RespawnRayObject _rayObject = new RespawnRayObject();
            _rayObject.rayOrder = i;
            _respawnRayCollection.Add( _rayObject );
        }

        _saveRespawnPositionConstantly = true;
        RespawnPointCollection = new List<RespawnObject>();

        RandallSpawnPointCollection = new List<RandallSpawnPoint>();
        RandallSpawnPoint[] _randalSpawnPointAll = FindObjectsOfType<RandallSpawnPoint>();
        foreach (RandallSpawnPoint _randalSpawnPoint in _randalSpawnPointAll) {
            RandallSpawnPointCollection.Add(_randalSpawnPoint);
        }

        Vector3 newPosition = new Vector3(0, 0, 0);
        // Without a RandallGame, the spawn point id defaults to 0 and the room id to -1.
        int _respawnPoint = RandallGame.Instance ? RandallGame.Instance.CurrentSpawnPoint : 0;
        HeadingState dir = HeadingState.HeadingRight;
        float _roomAtualID = RandallGame.Instance ? RandallGame.Instance.CurrentRoomId : -1;

        // Takes the first spawn point with a matching id: x and y come from it and z from
        // Randall's current position, so his depth is kept. If none matches, newPosition stays at
        // the origin including z, and the heading stays right.
        foreach (RandallSpawnPoint _respawn in RandallSpawnPointCollection) {
            if (_respawn.SpawnPointID == _respawnPoint) {
                newPosition.x = _respawn.transform.position.x;
                newPosition.y = _respawn.transform.position.y;

                newPosition.z = _randall.transform.position.z;

                dir = _respawn.Direction;
                _lastActivationRoom = _respawn.ActiveObjects;//momentariamente
                
                // A room id of -1 means no room has been chosen yet, so the spawn point's room
                // becomes the current one.
                if (RandallGame.Instance && RandallGame.Instance.CurrentRoomId == -1) {
                    RandallGame.Instance.CurrentRoomId = _respawn.room.ID;
                }
                break;
            }
        }


        
        
        if (_lastActivationRoom != null) {
            _lastActivationRoom.activateObjects(true);
        }

        UpdateCameraLocation(newPosition);

        

        TotalPlatformName = PlatformNameForRespawn.Count;

        // Seeds the checkpoint, so a death before any other save returns Randall here.
        _lastRespawnPosition = newPosition;
        _lastRespawnDirection = dir;
        setDirection(dir);

        _randall.transform.position = newPosition;
        // SetInitialRoom reads RandallGame's CurrentRoomId, which the loop above may just have
        // filled in.
        SetInitialRoom();


        //==================== Collect all respawn objects in the level
        GameObject[] temporaryGOList;
        // Adds whatever GetComponent returns for each object tagged Respawn, so an object without
        // a RespawnObject adds a null entry.
        temporaryGOList = GameObject.FindGameObjectsWithTag("Respawn");

        foreach (GameObject go in temporaryGOList) {
            RespawnPointCollection.Add(go.GetComponent<RespawnObject>());
        }
        
    }

    void SetInitialRoom(){
        // Looks the current room up through RoomsSystem. With no RandallGame or no room found,
        // nothing happens.
        Room _roomLoaded = RandallGame.Instance ? RoomsSystem.Instance.GetRoom(RandallGame.Instance.CurrentRoomId) : null;
        if (_roomLoaded != null) {
            //centra la camara
            bool encontroSalaAdyacente = setLastSavedRoom(_roomLoaded);
        }
    }
    
    /// <summary>
    /// Asks the first existing neighbour, checked in the order right, down, left, up, to change
    /// room toward the opposite side, and reports whether one was found. For a room with both a
    /// right and a left neighbour, only the right one gets ChangeRoom("left").
    /// </summary>
    bool setLastSavedRoom(Room room) {
        bool _foundAdjacentRoom = false;

        if (room.RoomRight != null) {
            room.RoomRight.gameObject.GetComponent<Room>().ChangeRoom("left");
            return true;
        }
        if (room.RoomDown != null) {
            room.RoomDown.gameObject.GetComponent<Room>().ChangeRoom("up");
            return true;
        }
        if (room.RoomLeft != null) {
            room.RoomLeft.gameObject.GetComponent<Room>().ChangeRoom("right");
            return true;
        }
        if (room.RoomUp != null) {
            room.RoomUp.gameObject.GetComponent<Room>().ChangeRoom("down");
            return true;
        }
        return _foundAdjacentRoom;
    }

    /// <summary>
    /// Copies the heading's integer value into both direction fields and, unless that value is 0,
    /// into the body's x scale, which mirrors it. For a heading whose value is -1, the x scale
    /// becomes -1. The scale is written only when it differs.
    /// </summary>
    void setDirection(HeadingState lado) {
        EncounterController.Instance.ThePlayerController.direction = (int)lado;
        EncounterController.Instance.ThePlayerController.directionRandy = (int)lado;
        Vector3 _theScale = EncounterController.Instance.ThePlayerBody.transform.localScale;
        if ((int)lado != 0) {
            _theScale.x = (int)lado;
        }
        if (_theScale != EncounterController.Instance.ThePlayerBody.transform.localScale) {
            EncounterController.Instance.ThePlayerBody.transform.localScale = _theScale;
        }
    }

    /// <summary>
    /// Points the follow camera at Randall and restarts it at the given position. Does nothing if
    /// FindCamera returns no camera.
    /// </summary>
    void UpdateCameraLocation( Vector3 newPosition ){
        CameraSmoothFollow2D _cameraTarget = CameraSmoothFollow2D.FindCamera();
        if (_cameraTarget) {
			_cameraTarget.cameraTarget = _randallController.gameObject;
            _cameraTarget.Restart(newPosition);
        }
    }


    void FixedUpdate() {
       if (_randallController == null) {
          return;
      }

        if (!_randallController.isGrounded) {
           
            return;
       }

        //Save New Respawn Position
       if (!_saveRespawnPositionConstantly || respawning) {
           
            return;
        }
       
       
        
    }
    /// <summary>
    /// Records the death type for the animation lookup in TimeToRespawn. The checkpoint fields are
    /// read when this is called, so changing them afterwards does not move this respawn.
    /// </summary>
    public void MoveToRespawnPoint(DeathType tipoDeMuerte ) {
        ultimoTipoDeMuerte = tipoDeMuerte;
        
        if (_startEncounterTrigger != null) {//cambios raros mientras se muere lo trueno
		    // Ends the encounter, then calls ResetEncounter on every EncounterObject with the same
		    // id and optionally restarts it. Clearing the trigger and the restart flag afterwards
		    // means the next death does not repeat this.
		    EncounterController.Instance.endEncounter(StartEncounterTrigger.EncounterId,false,true);

            List<GameObject> collection = EncounterController.Instance.EncounterCollection;
            int Count = collection.Count;
            EncounterObject _thisEncounter;
            for (int i = 0; i < Count; i++) {
                _thisEncounter = collection[i].GetComponent<EncounterObject>();
                if (_thisEncounter.EncounterId == _startEncounterTrigger.EncounterId) {
                    _thisEncounter.ResetEncounter();
                }
            }

            if (RestartEncounter) {
				EncounterController.Instance.startEncounter(_startEncounterTrigger.EncounterId);
            }
            _startEncounterTrigger = null;
            _restartEncounter = false;
        }
        StartCoroutine(TimeToRespawn(_lastRespawnPosition, _lastRespawnDirection, _lastRespawnRoom, _lastActivationRoom));
    }
    public void ShowRandall() {
    }

    /// <summary>
    /// Plays the second half of Randall's respawn frames. Starting at frame 9, it advances one
    /// frame per physics step and clears _doingRespawnAnimation once the frame passes 26, which
    /// takes 18 steps (frames 10 through 27).
    /// </summary>
    IEnumerator frameRandy() {
        float _frame = 9;
        _randallController.anim.SetFloat("DeadRespawnFrame", 9);
        _randallController.anim.SetFloat("TypeDeadRespawn", 2);
        // Detaches the controller's parent from its own parent, making that parent a root object.
        _randallController.transform.parent.parent = null;
        // Restores the animator's scale to one, undoing the zero scale set while Randall was
        // hidden.
        _randallController.anim.transform.localScale = Vector3.one;
		while( _doingRespawnAnimation ) {
            _frame++;
            _randallController.anim.SetFloat("DeadRespawnFrame", _frame);
            if (_frame > 26) {
                _doingRespawnAnimation = false;
            }
            yield return new WaitForFixedUpdate();
		}
    }
    GameObject animationInstanceRespawnBye;
    /// <summary>
    /// Advances the respawn effect one frame per physics step while _doingRespawnAnimation holds.
    /// At frame 8 it starts frameRandy, whose clearing of the flag ends this loop too, and the
    /// effect is then destroyed.
    /// </summary>
    IEnumerator frameRespawnBye() {
        float _frame = 0;
        while (_doingRespawnAnimation) {
            _frame++;
            if (animationInstanceRespawnBye != null && animationInstanceRespawnBye.GetComponent<Animator>() != null)
            {
                animationInstanceRespawnBye.GetComponent<Animator>().SetFloat("DeadRespawnFrame", _frame);
            }
            if (_frame == 8) {
                StartCoroutine(frameRandy());
            }
            yield return new WaitForFixedUpdate();
        }
       
        Destroy(animationInstanceRespawnBye);
    }

    /// <summary>
    /// Hides Randall by shrinking the animator's transform to zero. frameRandy restores it.
    /// </summary>
    public void HideRandall()
    {
	    _randallController.anim.transform.localScale = Vector3.zero;
    }
    /// <summary>
    /// Runs the whole death and respawn sequence across many physics steps. Pausing and player
    /// control are turned off and respawning is set at the start, and all three are restored only
    /// at the end.
    /// </summary>
    IEnumerator TimeToRespawn(Vector3 newPosition, HeadingState direccion, Room newRoom, ObjectStateController triggerActivacion) {
		EncounterController.Instance.ThePlayerController.CAN_PAUSE = false;
		respawning = true;
		
		//=============================================================================
        StartCoroutine( _randallController.StartResetRandall() );
        _randallController.PLAYERCONTROLLED = false;
        _randallController.IObj.ResetController();
        _doingRespawnAnimation = true;
        Vector3 animPos;

        // Picks the death and respawn animation pair for the recorded death type.
        RandallDeathRespawnAnimObject DR_Object = DeathRespawnCollection[(int)ultimoTipoDeMuerte];

        animPos = _randallController.transform.position;
        animPos.y += DR_Object.deathAnim_YOffset;
        // The x offset is multiplied by direction: an offset of 0.5 while facing -1 puts the
        // animation 0.5 units left of Randall. z is fixed at -2.5.
        animPos.x += DR_Object.deathAnim_XOffset * _randallController.direction;
        animPos.z = -2.5f;
        GameObject animationInstance = (GameObject)Instantiate(DR_Object.DeathAnimation, animPos, this.transform.rotation);
        // Parenting the animation to Randall makes it follow him.
        animationInstance.transform.parent = _randallController._randall.transform;
        animationInstance.transform.localScale = new Vector3(1, 1, 1);
        animationInstance.SetActive(true);

        // Chooses the death sound by type. Any type without its own case uses the generic death
        // sound.
        switch (DR_Object.TipoMuerte) {
            case DeathType.Electrocutado:
                _randallController.gameObject.GetComponent<audiosLista>().playSound(_randallController.gameObject.GetComponent<audiosLista>()._audioElectricDeath.nameAudio, true);
                break;
            case DeathType.Derretido:
                _randallController.gameObject.GetComponent<audiosLista>().playSound(_randallController.gameObject.GetComponent<audiosLista>()._audioPoisonedDeath.nameAudio, true);
                break;
            case DeathType.Quemandose:
                _randallController.gameObject.GetComponent<audiosLista>().playSound(_randallController.gameObject.GetComponent<audiosLista>()._audioMeltedDeath.nameAudio, true);
                break;
            case DeathType.Laser:
                _randallController.gameObject.GetComponent<audiosLista>().playSound(_randallController.gameObject.GetComponent<audiosLista>()._audioVisceralDeath.nameAudio, true);
                break;
            default:
                _randallController.gameObject.GetComponent<audiosLista>().playSound(_randallController.gameObject.GetComponent<audiosLista>()._audioDeath.nameAudio, true);
                break;
        }
        _randallController.anim.SetFloat("TypeDeadRespawn", 1);
        _randallController.anim.SetFloat("DeadRespawnFrame", 9);
        // Waits until _doingRespawnAnimation is cleared. Nothing in this class clears it before
        // this point, so it comes through the DoingRespawnAnimation setter.
        while (_doingRespawnAnimation){
            yield return new WaitForFixedUpdate();
        }
		//=============================================================================
		
		
		Fade.FadeIn();
		// Waits for the fade to finish before hiding and moving Randall.
		while (Fade.IsFading) {
			yield return new WaitForFixedUpdate();
		}
        
        _randallController.anim.transform.localScale = Vector3.zero;

		if (_lastActivationRoom != null) {
			_lastActivationRoom.activateObjects(true);
		}
		// Waits SecondsToRespawn seconds of scaled time before repositioning.
		yield return new WaitForSeconds(SecondsToRespawn);

        // When the camera tracks a room and both a side and an adjacent room were recorded, among
        // the checks here, that adjacent room changes room toward the saved side.
        if (camera.GetComponent<CameraSmoothFollow2D>().RoomActual != null && !camera.GetComponent<CameraSmoothFollow2D>().RoomActual.name.Equals(_lastRespawnRoom) && _ladoRoom != null && _lastRespawnAdjacentRoom != null)
        {
            _lastRespawnAdjacentRoom.ChangeRoom(_ladoRoom);
        }
                
        //Respawn Character Position
		_randallController.pauseGravity = false;
        // Moves Randall to the checkpoint captured when MoveToRespawnPoint was called.
        _randall.transform.position = newPosition;
        //Respawn Camera
        UpdateCameraLocation(newPosition);

        //Reset Character
        _randallController.bIsRestarting = true;
        // The reset is spread over physics steps: bIsRestarting is set two steps before
        // RESETRANDALL and cleared two steps after it, before newStartRandall. Player control
        // stays off throughout.
        yield return new WaitForFixedUpdate();
        yield return new WaitForFixedUpdate();
        _randallController.RESETRANDALL();
		_randallController.PLAYERCONTROLLED = false;

        yield return new WaitForFixedUpdate();
        yield return new WaitForFixedUpdate();
        _randallController.bIsRestarting = false;
        _randallController.newStartRandall();
		_randallController.PLAYERCONTROLLED = false;
        // After SecondsForCameraAdjust, platforms are reset if a PlatformResetGameController sits
        // on this object.
        yield return new WaitForSeconds(SecondsForCameraAdjust); // delay luego que sale randy de plataforma
        if (GetComponent<PlatformResetGameController>() != null) {
            GetComponent<PlatformResetGameController>().PlataformsResets();
        }

        //===========================================================
         _doingRespawnAnimation = true;

        animPos = _randallController.transform.position;
        animPos.y += DR_Object.respawnAnim_YOffset;
        animPos.x += DR_Object.respawnAnim_XOffset * _randallController.direction;
        animPos.z = -2.5f;
        animationInstanceRespawnBye= (GameObject)Instantiate(DR_Object.RespawnAnimation, animPos, this.transform.rotation);
         
        animationInstanceRespawnBye.transform.parent = _randallController._randall.transform;
        animationInstanceRespawnBye.transform.localScale = new Vector3(1, 1, 1);
        animationInstanceRespawnBye.SetActive(true);
        
        // Gives Randall a downward velocity of -5 and refreshes his collision types before the
        // respawn frames start.
        _randallController.velocity.y = -5f;
        _randallController.collisionsTypes();
        // Waits nine physics steps (i from 0 to 8) before switching the animator to respawn type
        // 2.
        for (int i = 0; i <= 8; i++)
        {
            yield return new WaitForFixedUpdate();
        }
        _randallController.anim.SetFloat("TypeDeadRespawn", 2);

        
        _randallController.gameObject.GetComponent<audiosLista>().playSound(_randallController.gameObject.GetComponent<audiosLista>()._audioRespawn.nameAudio, true);
        // frameRespawnBye drives the effect's frames and starts frameRandy at its own frame 8. The
        // loop below ends when frameRandy clears the flag.
        StartCoroutine(frameRespawnBye());
        
        while (_doingRespawnAnimation){
            yield return new WaitForFixedUpdate();
        }

        _randallController.anim.SetBool("RespawnActive",false);
        _randallController.anim.SetFloat("TypeDeadRespawn", 0);
        
        //Save State
        if (_gameIsOnHardMode) {
            _randallController.LifeGauge.CurrentValue = _hardModeCurrentLife;
            _randallController.LifeGauge.CanAutoReplenish = false;
        }
        else {
            _randallController.LifeGauge.AddToCurrentValue(_randallController.LifeGauge.CurrentMaxValue);
            if (!_randallController.LifeGauge.CanAutoReplenish) {
                _randallController.LifeGauge.CanAutoReplenish = true;
            }
        }

        foreach (GameObject objectToReset in ObjectsToResetAfterSpawn) {
            if (!objectToReset.activeInHierarchy) {
                objectToReset.SetActive(true);
            }
        }
        // The checkpoint heading is applied only after the respawn effect was placed, so that
        // effect's offset used the facing Randall had when he died.
        setDirection( direccion );

        //============================================

        while (Fade.IsFading) {
            yield return new WaitForFixedUpdate();
        }
        _randallController.cancelWonkie();
        if(animationInstanceRespawnBye!= null)
        Destroy(animationInstanceRespawnBye);
		// Clears the environment-kill flag and hands control back, with respawning turned false
		// last.
		RandallWasKilledByEnvironment = false;
		EncounterController.Instance.ThePlayerController.CAN_PAUSE = true;
		_randallController.PLAYERCONTROLLED = true;
		respawning = false;
    }

	/// <summary>
	/// Places Randall at RandallGame's current spawn point (0 when there is no RandallGame) without
	/// the death sequence. If no spawn point matches, Randall stays where he is and
	/// _lastActivationRoom keeps its previous value, which is still activated below.
	/// </summary>
	public void TravelBetweenMapSpawnPoints()
	{
		// remove the current trigger
		GameMapRandallTracker tracker = _randall.GetComponent<GameMapRandallTracker>();
		if (tracker)
		{
			tracker.MapTrigger = null;
		}

		// update randy's position
		int _respawnPoint = RandallGame.Instance ? RandallGame.Instance.CurrentSpawnPoint : 0;
		Vector3 newPosition = _randall.transform.position;
		foreach (RandallSpawnPoint _respawn in RandallSpawnPointCollection)
		{
			if (_respawn.SpawnPointID == _respawnPoint)
			{
				newPosition.x = _respawn.transform.position.x;
				newPosition.y = _respawn.transform.position.y;
				newPosition.z = _randall.transform.position.z;
				_lastActivationRoom = _respawn.ActiveObjects;
				break;
			}
		}

		_randall.transform.position = newPosition;
		
		// toggle room active state
		if (_lastActivationRoom != null)
		{
			_lastActivationRoom.activateObjects(true);
		}

		// update the camera
		UpdateCameraLocation(newPosition);
		SetInitialRoom();

        // Re-enables both side triggers on the main camera's follow component after the move.
        Camera.main.GetComponent<CameraSmoothFollow2D>().trigerActiveLeft.gameObject.SetActive(true);
        Camera.main.GetComponent<CameraSmoothFollow2D>().trigerActiveRigth.gameObject.SetActive(true);
    }
}
