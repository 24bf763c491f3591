/*
 * Handles Randall taking direct control of an enemy and handing it back. scaleEaseZero slows
 * Time.timeScale and raises bloom and motion blur while pinning Randall beside the enemy, then
 * gives the enemy's bot direct control and turns Randall's own control off. intercambioRandall
 * attaches a pooled RandallIk object (kept in mochila) to the enemy and calls endAnimaPosesion,
 * whose scaleEaseOne brings time and effects back. Desmonta, DemontaByInteraction and the spider
 * wait coroutines end the control and lead to RandallContinueNormal. That method carries the
 * enemy's motion over to Randall and releases the bot, either at once or through
 * waitForControlByPelea once the enemy's keys list empties. State is shared through
 * EnemyInPosesion, mochila, randyInPosesion, PLAYERCONTROLLED and doingDesmontada.
 */
using System.Collections;
using UnityEngine;

public partial class randallCharacterController : MonoBehaviour
{
	/// <summary>
	/// enemy must be non-null, because it is dereferenced before the loop starts. The loop runs
	/// until tEnd is reached, or until intercambioRandall assigns mochila.
	/// </summary>
	public IEnumerator scaleEaseZero(randallCharacterController enemy=null){
        // The hurt-box parent moves to z=3 here; RandallContinueNormal puts it back at -0.6.
        myHurtBox.transform.parent.transform.localPosition = new Vector3(0,0,3);
        float tStart = 0;
        // Equals 25 × 1/60, about 0.417. tStart grows by Time.fixedDeltaTime once per rendered
        // frame, so the length is a frame count that the slowed timeScale does not stretch: 25
        // frames when the fixed step is 1/60 s.
        float tEnd = 25f * 0.016666667f;
        float ease = 1;
        float valStart = 1;
        // valChange is the target value; the ease call receives valChange - valStart (-0.99) as
        // the change, so timeScale goes from 1 toward 0.01 over the loop.
        float valChange = 0.01f;
        Time.timeScale = ease;
        Vector3 pos =Vector3.zero;

        EnemyInPosesion = enemy;

        // The enemy's mental bar stays paused until scaleEaseOne unpauses it.
        EnemyInPosesion.IObj.GetComponent<EnemyStateControllerBase>().BarraMentalPausada = true;
        
        anim.SetBool("posesionInCC",true);
        animaPosesion.SetActive(true);
        // The possession animation object copies Randall's facing scale and his animation
        // position; only the first child named RandyIk is switched on.
        animaPosesion.transform.localScale = _randall.transform.localScale;
        animaPosesion.transform.position = AnimationObject.transform.position;
        foreach(Transform childs in animaPosesion.transform){
            if(childs.gameObject.name =="RandyIk"){
                childs.gameObject.SetActive(true);
                break;
            }
        }
        animaPosesion.name = "RandyPosesionAnima";
        // The main animator is hidden by zero scale and not deactivated; RandallContinueNormal
        // sets it back to Vector3.one.
        anim.transform.localScale = Vector3.zero;
        // Cleared so that the early exit in the loop fires only when intercambioRandall assigns a
        // new object.
        mochila =null;
        // Bloom and blur are given 0 as start and the configured amount as end; the loop feeds
        // them 1 - ease, so they rise as time slows.
        CameraEvents.Instance.bloom_intensitystart = 0f;
        CameraEvents.Instance.bloom_intensityend = bloom_intensity;
        CameraEvents.Instance.motionblur_blur_start = 0f;
        CameraEvents.Instance.motionblur_blur_end = motionBlur_amount;
        while(tStart<tEnd){
            ease = easeTypes.easeOutExpo(tStart, valStart, valChange - valStart, tEnd);
            tStart += Time.fixedDeltaTime;
            Time.timeScale = ease;
            joystickDirNull();
            if(mochila != null){
                tStart = tEnd;
            }
            if (EnemyInPosesion != null){
                pos = EnemyInPosesion.transform.position;
                // Keeps Randall just beside the enemy on the side it faces, offset by half of each
                // localScale.x times the enemy's direction. For example, enemy scale 2, own scale
                // 1 and direction -1 give x = enemy.x - 1.5.
                pos.x = EnemyInPosesion.transform.position.x + (((EnemyInPosesion.transform.localScale.x/2) + (transform.localScale.x/2)) * EnemyInPosesion.direction);
                transform.position = pos;
            }

            CameraEvents.Instance.SetInBloom(1 - ease);
            CameraEvents.Instance.SetInMotionBlur(1 - ease);
            
            yield return null;
        }
        // Clearing doingDesmontada lets Desmonta run again for this new control.
        doingDesmontada=false;
        EnemyInPosesion.MyBotController.SetDirectControl(true,false);
        // The limit-area components are swapped here, AreaLimite on and areaEmptyScript off;
        // RandallContinueNormal and waitForControlByPelea swap them back on release.
        if(EnemyInPosesion.limitAreaPasive!=null){
            EnemyInPosesion.limitAreaPasive.GetComponent<areaEmptyScript>().enabled = false;
            EnemyInPosesion.limitAreaPasive.GetComponent<AreaLimite>().enabled = true;
        }
        IObj.ResetController();
        PLAYERCONTROLLED = false;
        randyInPosesion = true;
        if(runningSharedFreeze){
            StopCoroutine("sharedAirFreeze");
        }
        // Turns the limit area back on; timeSelectDirection deactivates it.
        if(limitArea!=null){
            limitArea.SetActive(true);
        }
    }
	/// <summary>
	/// Picks a pool tag from the enemy's type flags, attaches the pooled object to the enemy's
	/// animation object and then starts the return ramp. The checks do not exclude each other, so
	/// the last matching flag wins, in the order isMino, isMinero, isRecolector, isSpider,
	/// isVolante. RandyIkChango is used only when none of them is set. With no EnemyInPosesion,
	/// only endAnimaPosesion runs.
	/// </summary>
	public void intercambioRandall(){
        string _tag = string.Empty;
        RandallIk _rando = null;
        Vector3 positionRando = _randall.transform.position;
        if(EnemyInPosesion!=null){
            if(EnemyInPosesion.isVolante){
                _tag = "RandyIkCabecita";
            }
            if(EnemyInPosesion.isSpider){
                _tag = "RandyIkSpider";
            }
            if(EnemyInPosesion.isRecolector){
                _tag = "RandyIkRecolector";
            }
            if(EnemyInPosesion.isMinero){
                _tag = "RandyIkMinero";
            }
            if(EnemyInPosesion.isMino){
                _tag = "RandyIkMino";
            }
            if(!EnemyInPosesion.isRecolector && !EnemyInPosesion.isVolante && !EnemyInPosesion.isSpider && !EnemyInPosesion.isMinero && !EnemyInPosesion.isMino){
                _tag = "RandyIkChango";
            }
            // Assigning mochila also makes the scaleEaseZero loop end on its next frame.
            mochila = Singleton<PoolFXManager>.Instance.GetPooledObject(_tag);
            mochila.SetActive(true);
            mochila.transform.parent = EnemyInPosesion.AnimationObject.transform;
			// Adds 3000 to the mental-control bar each time an object is attached.
			RandallHUDFrame.Instance.ObjetoBarras.BarraControlMental.AddToCurrentValue(3000);
			_rando = mochila.GetComponent<RandallIk>();

            if(_rando!=null){
                _rando.initMontada();
                // positionRando starts as Randall's world position and is written below as
                // localPosition under the enemy's animation object; RandallIk can supply its own
                // stored position and rotation instead.
                if(_rando.usePositionAsigned){
                    positionRando = _rando.OriginalPosition;
                }
                if(_rando.useRotationAsigned){
                    mochila.transform.localRotation = _rando.OriginalRotation;
                }
            }
            mochila.transform.localScale = _randall.transform.localScale;
            mochila.transform.localPosition = positionRando;
        }
        endAnimaPosesion();
    }
    /// <summary>
    /// PLAYERCONTROLLED is set true at once, before the ramp finishes; scaleEaseOne turns it off
    /// again only if the HUD is paused when it ends.
    /// </summary>
    public void endAnimaPosesion(){
        StartCoroutine(scaleEaseOne());
        PLAYERCONTROLLED = true;
        CAN_PAUSE = true;
    }
    /// <summary>
    /// Waits up to 2 s of fixed steps for the enemy to have keys queued and currF above 6, then
    /// shrinks the attached object over 4. Once the condition holds, the loop ends after that
    /// step's yield.
    /// </summary>
    IEnumerator waitDesmontadaUpSpider(){
        float tStart = 0;
        float tEnd = 2f;
        while(tStart<tEnd){
            if(EnemyInPosesion.keys.Count > 0 && EnemyInPosesion.currF > 6f){
                tStart = tEnd;
            }
            tStart += Time.fixedDeltaTime;
            yield return new WaitForFixedUpdate();
        }
        mochila.GetComponent<RandallIk>().scaleZeroFN(4f);
    }
    /// <summary>
    /// When the spider is above ground, this removes mochila and calls RandallContinueNormal(false,
    /// true). Underground, it does so with the spider flag set, but only when the keys list is
    /// empty. Underground with keys pending, nothing happens.
    /// </summary>
    void DemontaByInteraction(){

        if(EnemyInPosesion!=null){
            if(!EnemyInPosesion.spiderUnderGround){
                if(mochila!=null){
                    mochila.GetComponent<RandallIk>().StopAllCoroutines();
                    mochila.GetComponent<RandallIk>().exit();
                    mochila = null;
                }
                RandallContinueNormal(false,true);
            }
            else if(EnemyInPosesion.spiderUnderGround && EnemyInPosesion.keys.Count < 1){
                if(mochila!=null){
                    mochila.GetComponent<RandallIk>().StopAllCoroutines();
                    mochila.GetComponent<RandallIk>().exit();
                    mochila = null;
                }
                RandallContinueNormal(true,true);
            }
        }
    }
    /// <summary>
    /// Waits timeWait seconds of fixed steps and stops early once the enemy's keys list is empty;
    /// with 0 the loop is skipped. It then removes mochila and starts the spider's 2.5 s
    /// mareoRecovery. After spawning an effect it waits 0.12 s more before calling
    /// RandallContinueNormal(true, false).
    /// </summary>
    IEnumerator waitDesmontadaDwSpider(float timeWait=2){
        float tStart = 0;
        float tEnd = timeWait;
        while(tStart<tEnd){
            if(EnemyInPosesion.keys.Count < 1){
                tStart = tEnd;
            }
            tStart += Time.fixedDeltaTime;
            yield return new WaitForFixedUpdate();
        }
        if(mochila!=null){
            mochila.GetComponent<RandallIk>().StopAllCoroutines();
            mochila.GetComponent<RandallIk>().exit();
            mochila = null;
        }
        // mareoRecovery is started on this component, so it runs on Randall's object and not on
        // the spider's.
        StartCoroutine(EnemyInPosesion.GetComponent<movesSpider>().mareoRecovery(2.5f));
        GameObject _fxVisual = GameObject.Instantiate(Resources.Load("DesmontadaWithSpider", typeof(GameObject))) as GameObject;
        // Set while the instance has no parent, so localPosition equals world position; assigning
        // parent afterwards keeps that world position.
        _fxVisual.transform.localPosition = transform.position;
        _fxVisual.transform.parent = EncounterController.Instance.transform;
        tStart = 0;
        tEnd = 0.12f;
        while(tStart<tEnd){
            tStart += Time.fixedDeltaTime;
            yield return new WaitForFixedUpdate();
        }
        RandallContinueNormal(true,false);
    }
    /// <summary>
    /// Runs at most once until scaleEaseZero clears doingDesmontada again. Non-spider enemies and
    /// spiders above ground shrink the RandallIk object over time. A burrowed spider is handled by
    /// its currF and pending keys. With mochila null, the flag is still set and nothing else
    /// happens.
    /// </summary>
    public void Desmonta(float time = 4){
        if(doingDesmontada){
            return;
        }
        doingDesmontada = true;
        if(mochila!=null){
            if(!EnemyInPosesion.isSpider){
                RandallIk ik = mochila.GetComponent<RandallIk>();
                if(ik){
					Debug.LogError("!>>> DESMONTANDO");
                    ik.scaleZeroFN(time);
                }
            }
            else{
                if(EnemyInPosesion.spiderUnderGround){
                    if(EnemyInPosesion.keys.Count > 0){
                        // This reads the enemy's currF. At 12 or less it waits to rise, from
                        // 13 up to 105 it scales out directly, and at 106 or more it waits down
                        // for 1 s.
                        if(EnemyInPosesion.currF <= 12){
                            StartCoroutine(waitDesmontadaUpSpider());
                        }
                        else if(EnemyInPosesion.currF > 6 && EnemyInPosesion.currF < 106){
                            mochila.GetComponent<RandallIk>().scaleZeroFN(time);
                        }
                        else if(EnemyInPosesion.currF >= 106){
                            StartCoroutine(waitDesmontadaDwSpider(1));
                        }
                    }
                    else{
                        StartCoroutine(waitDesmontadaDwSpider(0));
                    }
                }
                else{
                    mochila.GetComponent<RandallIk>().scaleZeroFN(time);
                }
            }
        }
    }
    /// <summary>
    /// Gives movement back to Randall and releases the enemy's bot. Without cancelaWithInteraction,
    /// it turns the enemy's motion into Randall's jump or fall and his horizontal speed. With it,
    /// only the release and the hit-box placement run. EnemyInPosesion must be non-null.
    /// </summary>
    public void RandallContinueNormal(bool withSpiderunderGround=false, bool cancelaWithInteraction=false){
        runningSharedFreeze = false;
        if(!cancelaWithInteraction){
			Debug.LogError(">>>> SALIENDO POR ESTA ACCION DEL CONTROLADO");
            if(!EnemyInPosesion.isVolante){
                if(withSpiderunderGround){
                    jumpUpShared = true;
                    // Leaving a burrowed spider gives a fixed jump at 0.4 of the shared jump and
                    // no horizontal speed.
                    percentJumpUpShared = 0.4f;
                    jumpEfective(false,0,0);
                    SpeedX = 0;
                }
                else{
                    if(EnemyInPosesion.velocity.y >= 0 && !EnemyInPosesion.isGrounded){
                        jumpUpShared = true;
                        // Rising speed is carried as a fraction of the enemy's jump speed; for
                        // example, velocity.y 6 with jumpSpeed 12 gives 0.5. A grounded enemy
                        // passes on neither a jump nor a fall.
                        percentJumpUpShared = EnemyInPosesion.velocity.y / EnemyInPosesion.jumpSpeed;
                        jumpEfective(false,0,0);
                    }
                    else if(EnemyInPosesion.velocity.y < 0 && !EnemyInPosesion.isGrounded){
                        // jumpDw receives |percent × DwSpeed|, which equals |velocity.y|, so an
                        // enemy falling at -8 starts Randall falling at 8. Any running jumpDw is
                        // stopped first so that only one drives the fall.
                        percentJumpUpShared = Mathf.Abs(EnemyInPosesion.velocity.y) / Mathf.Abs(DwSpeed);
                        isGrounded = false;
                        jumpFalling = true;
                        if(jumpDown != null){
                            StopCoroutine(jumpDown);
                        }
                        jumpDown = StartCoroutine(jumpDw(Mathf.Abs(percentJumpUpShared * DwSpeed), -1, false));
                    }
                    // Rescales the speed to Randall's range; for example, enemy SpeedX 5 of
                    // MaxSpeed 10, with Randall's MaxSpeed 8, gives 4.
                    SpeedX = EnemyInPosesion.SpeedX / EnemyInPosesion.MaxSpeed * MaxSpeed;
                }
            }
            else{
                // Flying enemies use their movesVolador controlled caps, and no vertical motion is
                // carried while runningAutomaticYVolante is set.
                if(EnemyInPosesion.velocity.y >= 0 && !runningAutomaticYVolante){
                    jumpUpShared = true;
                    percentJumpUpShared = EnemyInPosesion.velocity.y / EnemyInPosesion.GetComponent<movesVolador>().MaxSpeedControlledY;
                    hitGolpeInAir = false;
                    endDown = false;
                    jumpEfective(false,0,0);
                }
                else if(EnemyInPosesion.velocity.y < 0 && !runningAutomaticYVolante){
                    percentJumpUpShared = Mathf.Abs(EnemyInPosesion.velocity.y) / Mathf.Abs(DwSpeed);
                    isGrounded = false;
                    jumpFalling = true;
                    hitGolpeInAir = false;
                    endDown = false;
                    if(jumpDown != null){
                        StopCoroutine(jumpDown);
                    }
                    jumpDown = StartCoroutine(jumpDw(Mathf.Abs(percentJumpUpShared * DwSpeed), -1, false));

                }
                SpeedX = EnemyInPosesion.SpeedX / EnemyInPosesion.GetComponent<movesVolador>().MaxSpeedX * MaxSpeed;
            }
            // velocity.x is kept as the negative of SpeedX, the same sign rule used by the
            // Interaccion coroutines.
            velocity.x = -SpeedX;
        }
        hitStrike = false;
        EnemyStateControllerBase _bot = EnemyInPosesion.transform.parent.GetComponent<EnemyStateControllerBase>();
        if(!cancelaWithInteraction){
            // If keys are still queued, waitForControlByPelea releases the bot later, and
            // EnemyInPosesion stays set until then.
            if(EnemyInPosesion.keys.Count > 0){
                StartCoroutine(waitForControlByPelea(_bot));
            }
            else{
                _bot.SetDirectControl(false,false);
                _bot.InterrumpePosesionMental = true;
                if(EnemyInPosesion.limitAreaPasive!=null){
                    EnemyInPosesion.limitAreaPasive.GetComponent<areaEmptyScript>().enabled = true;
                    EnemyInPosesion.limitAreaPasive.GetComponent<AreaLimite>().enabled = false;
                }
                EnemyInPosesion = null;
            }
        }
        else{
            // The bot is released at once, but EnemyInPosesion is cleared only at the end, because
            // AcomodoForInteraction and the limit-area swap still need it.
            _bot.SetDirectControl(false,false);
            _bot.InterrumpePosesionMental = true;
        }
        mochila = null;
        anim.SetBool("posesionInCC",false);
        PLAYERCONTROLLED = true;
        randyInPosesion = false;
        // The animator stays at zero scale only when both flags are true.
        bool _users = true;
        if(withSpiderunderGround && cancelaWithInteraction){
            _users = false;
        }
        if(_users){
            anim.transform.localScale = Vector3.one;
        }
        myHurtBox.transform.parent.transform.localPosition = new Vector3(0,0,-0.6f);
        if(cancelaWithInteraction){
            hitterInteraccionFisica.GetComponent<hitBoxInteraccionFisica>().AcomodoForInteraction(EnemyInPosesion);
            EnemyInPosesion.IsInvencible = false;
            if(EnemyInPosesion.limitAreaPasive!=null){
                EnemyInPosesion.limitAreaPasive.GetComponent<areaEmptyScript>().enabled = true;
                EnemyInPosesion.limitAreaPasive.GetComponent<AreaLimite>().enabled = false;
            }
            EnemyInPosesion = null;
        }
    }
    /// <summary>
    /// Watches for up to 6 s of fixed steps and stops early if reactionActive is set or
    /// EnemyInPosesion is cleared. The bot is released and the enemy cleared only when the keys
    /// list empties inside that window; after a timeout or a reaction the enemy stays assigned.
    /// </summary>
    IEnumerator waitForControlByPelea(EnemyStateControllerBase bot){
        float tStart = 0;
        float tEnd = 6f;
        bool end = false;
        while(tStart<tEnd && !reactionActive && EnemyInPosesion!=null){
            if(EnemyInPosesion.keys.Count < 1){
                tStart = tEnd;
                end = true;
            }
            tStart += Time.fixedDeltaTime;
            yield return new WaitForFixedUpdate();
        }
        if(end){
            bot.SetDirectControl(false,false);
            bot.InterrumpePosesionMental = true;
            EnemyInPosesion.IsInvencible = false;
            if(EnemyInPosesion.limitAreaPasive!=null){
                EnemyInPosesion.limitAreaPasive.GetComponent<areaEmptyScript>().enabled = true;
                EnemyInPosesion.limitAreaPasive.GetComponent<AreaLimite>().enabled = false;
            }
            EnemyInPosesion = null;
        }
    }
    /// <summary>
    /// Brings Time.timeScale from 0 up to 1 and feeds the same rising value to bloom and blur,
    /// whose start and end are swapped relative to scaleEaseZero. tStart advances a constant 1/60
    /// per frame, so the ramp lasts about nine frames whatever the frame time. Because tStart is
    /// advanced before the ease call, the first frame is already past 0.
    /// </summary>
    public IEnumerator scaleEaseOne(){
        float tStart = 0;
        float tEnd = 9f * 0.016666667f;
        float ease = 1;
        float valStart = 0;
        float valChange = 1f;
        Time.timeScale = ease;
        CameraEvents.Instance.bloom_intensitystart = bloom_intensity;
        CameraEvents.Instance.bloom_intensityend = 0.0f;
        CameraEvents.Instance.motionblur_blur_start = motionBlur_amount;
        CameraEvents.Instance.motionblur_blur_end = 0f; 
        while(tStart<tEnd){
            tStart += 0.016666667f;
            ease = easeTypes.easeInSine(tStart, valStart, valChange-valStart, tEnd);
            Time.timeScale = ease;
            CameraEvents.Instance.SetInBloom(ease);
            CameraEvents.Instance.SetInMotionBlur(ease);
            yield return null; 
        }
        IsInvencible = false;
        if(EnemyInPosesion != null){
            EnemyInPosesion.IsInvencible = false;
            EnemyInPosesion.IObj.GetComponent<EnemyStateControllerBase>().BarraMentalPausada = false;

            if(EnemyInPosesion.isVolante){
                // The conversation trigger fires only on the first control of a flying enemy;
                // firstPosesionCabeza stops it from repeating.
                if(firstPosesionCabeza == false){
                    if(_ConveracionTrigger != null){
                        _ConveracionTrigger.ActivoTrigger();
                    }
                    firstPosesionCabeza = true;
                }
            }
        }
		hitStrike = false;
        // Set to exactly 1, since the last eased value need not land on 1.
        Time.timeScale = 1f;
        if(EnemyInPosesion!=null){
            if(EnemyInPosesion.isSpider && EnemyInPosesion.isSpider && EnemyInPosesion.PLAYERCONTROLLED 
            && !EnemyInPosesion.spiderUnderGround && !EnemyInPosesion.reactionActive && EnemyInPosesion.isGrounded
            && EnemyInPosesion.faseDig == 1  && EnemyInPosesion.endFase1)  // ---------------> INTRO SPIDER
            {
                // Waits for the enemy's DigFasesIn to finish before the pause check below.
                yield return StartCoroutine(EnemyInPosesion.DigFasesIn());
            }
        }        
        // Checked last, so a pause opened during the ramp overrides both the timeScale of 1 set
        // above and the PLAYERCONTROLLED set by endAnimaPosesion.
        if(RandallHUDFrame.Instance.IsPaused){
            PLAYERCONTROLLED = false;
            Time.timeScale = 0f;
        }
    }
    /// <summary>
    /// Runs on the flying enemy; timeSelectDirection starts it with reversed velocities. The inputs
    /// are negated into SpeedX and SpeedY, so velocity ends up equal to the values passed in, and
    /// facing follows the x sign, with zero facing right. The loop changes no speed. It exits once
    /// both speeds fall below 0.5, on reactionActive, or when doingDesplazaXinteraction is cleared.
    /// It then restores the movesVolador caps that timeSelectDirection raised.
    /// </summary>
    public IEnumerator SpeedXYInteraccionCabezita(float tFinalMax, float velInitX, float velInitY){
        float tStart = 0;
        float valStart = 1;
        float valChange = 0;
        float count = 0;
        int _frame = 0;
        float ease = 0;
        bool cancel = false;
        SpeedY = velInitY * -1;
        velocity.y = -SpeedY;

        velInitX *= -1;
        SpeedX = velInitX;
        velocity.x = -SpeedX;
        if(velocity.x < 0){
            GetComponent<movesVolador>().IntLeft();
        }
        if(velocity.x >= 0){
            GetComponent<movesVolador>().IntRight();
        }
		while(!cancel && !reactionActive && doingDesplazaXinteraction){
			if(Mathf.Abs(SpeedY) < 0.5f && Mathf.Abs(SpeedX) < 0.5f){
				cancel = true;
			}
			yield return new WaitForFixedUpdate();
		}
        GetComponent<movesVolador>().MaxSpeedY = GetComponent<movesVolador>().MaxSpeedControlledY;
        GetComponent<movesVolador>().MaxSpeedX = GetComponent<movesVolador>().MaxSpeedControlledX;
        MaxSpeed = Mathf.Abs(GetComponent<movesVolador>().MaxSpeedControlledX);
        doingDesplazaXinteraction = false;
    }
    /// <summary>
    /// For six fixed steps this forces SpeedX to -velInitX, so velocity.x equals velInitX, or to 0
    /// while a wall flag is set. Facing follows the sign of velInitX and is left unchanged for 0.
    /// inGrabOfChango is cleared on the sixth step; if reactionActive ends the loop earlier, it
    /// stays set.
    /// </summary>
    public IEnumerator SpeedXInteraccionChango(float tFinalMax, float velInitX){
        acc = MaxVelRunOriginal;
        if(velInitX < 0){
            direction = -1;
            _randall.transform.localScale = new Vector3(direction, 1, 1);
        }
        if(velInitX > 0){
            direction = 1;
            _randall.transform.localScale = new Vector3(direction, 1, 1);
        }
        
        superMaxSpeed = true;
        float tStart = 0;
        int _frame = 0;
        while(_frame < 6 && !reactionActive){
            if(colWall || colWallRise){
                SpeedX = 0;
                velocity.x = 0;
            }
            else{
                SpeedX = -velInitX;
                velocity.x = -SpeedX;
            }
            _frame++;
            if(_frame > 5){
                inGrabOfChango = false;
            }
            tStart += Time.fixedDeltaTime;
            yield return new WaitForFixedUpdate();
        }
        if (isSpider && spiderUnderGround) {
            anim.SetBool("InteraccionSpiderUnder", false);
            anim.SetBool("DigActive", true);
		}
        doingDesplazaXinteraction = false;
    }
}
