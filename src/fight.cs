/*
 * Runs one attack move for a character in fixed-update steps and hands control to the next queued
 * move or back to idle when it ends. framesFight moves a time counter through the startup, active
 * and recovery phases taken from the ClassGolpe it is given. Each step it turns elapsed time into
 * an animation frame for the Animator's "FrameGolpe", places the trigger hit box, switches the
 * hurt box for invincible ranges, applies scripted horizontal motion and tests the cancel rules
 * against the character's key queue. HSparry, startImpulse and DrawRayPreventGround are helpers it
 * starts or calls; startImpulse reports back through continueNextFase to push the attack into its
 * next phase. All other state is shared through fields of the cached randallCharacterController
 * (FASE, ANIM, currF, hitStop, keys, changeAnima), which Start must have cached before framesFight
 * runs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
public class fight : MonoBehaviour
{
    /// <summary>
    /// Controller on the same GameObject, fetched in Start; nearly every flag, speed and phase name
    /// these methods read or write lives on it.
    /// </summary>
    private randallCharacterController Character;
    /// <summary>
    /// Animator taken from the controller in Start; it stays null if the controller or its anim is
    /// missing, and framesFight uses it with no null checks.
    /// </summary>
    private Animator anim;
    public Transform efectosGolpes;
    /// <summary>
    /// Phase of the current attack as this component sees it; it is written each step of
    /// framesFight and read only by the hit-stop timer, which counts hit stop only while this is
    /// active.
    /// </summary>
    private faseAnimaGolpe _faseAnimaGolpe;
    /// <summary>
    /// True from the start of HSparry until its freeze window has elapsed.
    /// </summary>
    private bool runningHSparry;
    /// <summary>
    /// Set true when startImpulse finishes its rising arc; framesFight clears it when an attack
    /// starts and again when it ends.
    /// </summary>
    public bool canCancelToAirRecovery;
    /// <summary>
    /// Handoff flag from startImpulse to framesFight: when set, the running phase is cut short by
    /// moving tStart just past that phase's end boundary, and the flag is then cleared.
    /// </summary>
    private bool continueNextFase;
    /// <summary>
    /// Attack phases in the order framesFight walks through them.
    /// </summary>
    public enum faseAnimaGolpe
    {
        startup,
        active,
        recovery
    }
    /// <summary>
    /// Serves as both the minimum ray step and the inward ray start offset in DrawRayPreventGround,
    /// so the snapped position always sits this far from the surface found.
    /// </summary>
    private float minDistRayDash = 0.7f;
    /// <summary>
    /// Caches the controller and its Animator; framesFight depends on both being set.
    /// </summary>
    private void Start()
    {
        Character = GetComponent<randallCharacterController>();
        if (Character != null && Character.anim != null)
        {
            anim = Character.anim;
        }
    }
    /// <summary>
    /// Casts two vertical rays across the character's width and snaps its local Y so that it stays
    /// a fixed gap from any level, non-trigger surface they hit; framesFight calls it each step
    /// while a "minero" character is in "dashAir", including paused steps.
    /// </summary>
    private void DrawRayPreventGround()
    {
        bool adjustPosition = false;
        bool groundFound = false;
        // Rays go upward when _randall's Y scale is positive and downward otherwise.
        bool castUp = false;
        float newY = 0f;
        if (Character._randall.transform.localScale.y > 0f)
        {
            castUp = true;
        }
        float minDist = minDistRayDash;
        // Vertical distance covered in one physics step. Anything shorter than minDist is replaced
        // by -minDist, so the ray is always at least 0.7 + 0.7 = 1.4 long. Example: velocity.y -10
        // with a 0.02 step gives -0.2, which is raised to -0.7 (length 1.4); velocity.y -60 gives
        // -1.2 and length 1.9.
        float rayStep = Character.velocity.y * Time.fixedDeltaTime;
        float rayLength = 1f;
        float rayOffset = minDistRayDash;
        int rayCount = 2;
        // Ray spacing from the object's X scale. With scale 1: 1 / 2 = 0.5, then 0.5 + 0.5 / 1 =
        // 1.0, and startOffset = -1 * 1.0 + 0.5 = -0.5, so the rays fall at x - 0.5 and x + 0.5.
        float spacing = base.transform.localScale.x / (float)rayCount;
        // rayCount - 1 is the divisor here, so rayCount must stay above 1.
        spacing += spacing / (float)(rayCount - 1);
        int hits = 0;
        float startOffset = (float)(-(rayCount / 2)) * spacing + spacing / 2f;
        if (Mathf.Abs(rayStep) < minDist)
        {
            rayStep = -minDist;
        }
        rayLength = Mathf.Abs(rayStep) + rayOffset;
        float edgeFactor = 1f;
        // Downward rays start minDistRayDash above the pivot, so a surface slightly above the
        // pivot is still found.
        float originY = base.transform.position.y + rayOffset;
        Vector3 direction = Vector3.down;
        if (castUp)
        {
            // Upward rays start minDistRayDash below the top of the object, where the top is the
            // pivot plus the Y scale.
            originY = base.transform.position.y + base.transform.localScale.y - rayOffset;
            direction = Vector3.up;
        }
        // edgeScale is 1, so both edge factors come out as 1 and the rays are spaced evenly; a
        // different value would pull the first ray in and push the last one out.
        float edgeScale = 1f;
        for (int i = 0; i < rayCount; i++)
        {
            if (i == 0)
            {
                edgeFactor = edgeScale;
            }
            else if (i == rayCount - 1)
            {
                edgeFactor = 2f - edgeScale;
            }
            else
            {
                edgeFactor = 1f;
            }
            Vector3 origin = new Vector3(base.transform.position.x + (float)i * spacing + startOffset * edgeFactor, originY, base.transform.position.z);
            RaycastHit raycastHit;
            Ray ray = new Ray(origin, direction);
            // Clears this ray's slot in the GameController collection before casting, so the
            // collection must hold at least rayCount entries.
            GameController.Instance.RespawnRayCollection[i].rayHit = false;
            if (Physics.Raycast(ray, out raycastHit, rayLength) && !raycastHit.collider.isTrigger)
            {
                // Colliders whose transform has any Z component in its local rotation are ignored,
                // so only unrotated surfaces can move the character.
                if (Mathf.Abs(raycastHit.collider.transform.localRotation.z) > 0f)
                {
                    continue;
                }
                if (!castUp)
                {
                    hits++;
                    // The surface lies at pivot + 0.7 - distance, so this places the pivot 0.7
                    // above it. Example: with distance 1.0 the pivot rises by 0.4. When both rays
                    // hit, the later (right-hand) ray decides newY.
                    newY = base.transform.localPosition.y - raycastHit.distance + minDistRayDash + rayOffset;
                }
                else
                {
                    hits++;
                    // Mirror of the downward case: the pivot is placed so that the gap to the
                    // ceiling hit matches the floor case.
                    newY = base.transform.localPosition.y + raycastHit.distance - minDistRayDash - rayOffset;
                }
            }
        }
        if (hits > 0)
        {
            groundFound = true;
            adjustPosition = true;
        }
        if (adjustPosition || groundFound)
        {
            // Z is forced to 0 when snapping, keeping the character on the gameplay plane.
            Character.transform.localPosition = new Vector3(Character.transform.localPosition.x, newY, 0f);
        }
    }
    /// <summary>
    /// Parry freeze, started by name from framesFight with the controller's timeHisStopParry. It
    /// holds the character still with pauseStateByReaction for the given seconds of fixed steps,
    /// which makes framesFight's loop wait. It then releases the pause and starts a fresh fall.
    /// </summary>
    private IEnumerator HSparry(float time)
    {
        runningHSparry = true;
        float tStart = 0f;
        float tEnd = time;
        Character.pauseStateByReaction = true;
        Character.releaseJumpActive = true;
        // Motion is zeroed before the loop so the freeze starts with no drift.
        Character.velocity.y = 0f;
        Character.velocity.x = 0f;
        Character.SpeedX = 0f;
        while (tStart < tEnd)
        {
            // Set again on every step, so any clearing of the pause elsewhere during the window is
            // overridden until the time runs out.
            Character.pauseStateByReaction = true;
            // The hurt box stays enabled for the whole window, and initParry and
            // animaPreventMultiple are cleared each step.
            Character.myHurtBox.GetComponent<hurtBox_a_randall>()._enabled = true;
            // Time advances by fixed steps. Example: time 0.1 with a 0.02 step runs five
            // iterations.
            tStart += Time.fixedDeltaTime;
            Character.initParry = false;
            Character.animaPreventMultiple = false;
            yield return new WaitForFixedUpdate();
        }
        Character.velocity.y = 0f;
        Character.velocity.x = 0f;
        Character.SpeedX = 0f;
        Character.pauseStateByReaction = false;
        runningHSparry = false;
        // Any running fall coroutine is stopped before a new one is started, so JumpDownCoroutine
        // always refers to the only active jumpDw.
        if (Character.JumpDownCoroutine != null)
        {
            StopCoroutine(Character.JumpDownCoroutine);
        }
        Character.JumpDownCoroutine = StartCoroutine(Character.jumpDw(0f, -1f, false));
    }
    /// <summary>
    /// Puts the character into an airborne jump state, detaches it from any platform and starts the
    /// impulse arc. framesFight calls this at most once per attack, when the current phase matches
    /// the impulse's phase.
    /// </summary>
    private void doImpulseCharacter(float velY, float velX, string fase)
    {
        Character.jumpActive = true;
        Character.isGrounded = false;
        Character.jumpFalling = false;
        Character.releasePlatform();
        StartCoroutine(startImpulse(velY, velX, fase));
        Debug.Log("/");
    }
    /// <summary>
    /// Rising arc for an attack impulse: vertical speed starts at velY and drops each unpaused step
    /// by accY * fixedDeltaTime * AceleracionGeneral. Horizontal speed is velX in the facing
    /// direction. Example: velY 10, accY 50, factor 1 and a 0.02 step lower it by 1 per step, so
    /// about ten steps.
    /// </summary>
    private IEnumerator startImpulse(float velY, float velX, string fase)
    {
        float _SpeedY = velY;
        // The arc stops when speed falls to 0.01 or below, when a reaction starts, or when
        // something else clears jumpActive.
        while (_SpeedY > 0.01f && (!Character.reactionActive && Character.jumpActive))
        {
            // While paused or in hit stop, velocity is zeroed and _SpeedY is not lowered, so the
            // arc resumes at the same speed afterwards.
            if (!Character.pauseStateByReaction)
            {
                if (!Character.hitStop)
                {
                    Character.SpeedXGolpes = velX * Character._randall.transform.localScale.x;
                    Character.velocity.x = Character.SpeedXGolpes;
                    _SpeedY -= Character.accY * Time.fixedDeltaTime * Character.AceleracionGeneral;
                    Character.velocity.y = _SpeedY;
                }
                else
                {
                    Character.velocity.y = 0f;
                    Character.velocity.x = 0f;
                    Character.SpeedXGolpes = 0f;
                }
            }
            else
            {
                Character.velocity.y = 0f;
                Character.velocity.x = 0f;
                Character.SpeedXGolpes = 0f;
            }
            yield return new WaitForFixedUpdate();
        }
        // Signals framesFight to skip to the next phase now that the rise is over.
        canCancelToAirRecovery = true;
        continueNextFase = true;
        Character.jumpFalling = false;
        Character.jumpActive = false;
        // SpeedX uses the opposite sign to velocity.x, so velocity.x ends up equal to SpeedXGolpes
        // and the horizontal speed carries into the fall.
        Character.SpeedX = -Character.SpeedXGolpes;
        Character.velocity.x = -Character.SpeedX;
        // jumpFalling was cleared just above, so in practice the fall starts only when no reaction
        // is active.
        if (!Character.jumpFalling && !Character.reactionActive)
        {
            Character.endDown = false;
            if (Character.JumpDownCoroutine != null)
            {
                StopCoroutine(Character.JumpDownCoroutine);
            }
            Character.JumpDownCoroutine = StartCoroutine(Character.jumpDw(0f, -1f, false));
        }
    }
    /// <summary>
    /// Coroutine that plays one attack. anima supplies phase times and frame counts, hit boxes,
    /// invincible and movement frame ranges, FX, audio and cancel flags. curr is the starting
    /// frame, and useAnima controls whether locomotion parameters are reset and FightActive is
    /// driven. Each unpaused fixed step adds fixedDeltaTime to tStart; the phase is chosen by
    /// comparing tStart with the startup and active end times. The loop stops when normalized
    /// progress reaches 1, when changeAnima is raised, or on respawn. Cleanup then hands off to the
    /// next queued key or returns to idle.
    /// </summary>
    public IEnumerator framesFight(PeleaReacciones.ClassGolpe anima, float curr = 0f, bool useAnima = true)
    {
        // The object named "RandallCC" gets hit counting and HUD combo tracking; the matching
        // EndComboHit runs at the end of this coroutine.
        if (Character.name == "RandallCC")
        {
            // Moves that may hit several targets turn hit counting off; all others count hits from
            // zero.
            if (anima.AllowHitMultipleTargets)
            {
                Character.bUseHitCount = false;
            }
            else
            {
                Character.bUseHitCount = true;
            }
            if (anima.DenyGrabTargetReaction)
            {
                Character.bDenyGrabReaction = true;
            }
            else
            {
                Character.bDenyGrabReaction = false;
            }
            Character.hitCount = 0;
            RandallHUDFrame.Instance.ObjetoBarras.StartComboHit(anima.NAME);
        }
        // Clears the handoff flags left by a previous attack's impulse.
        continueNextFase = false;
        canCancelToAirRecovery = false;
        if (Character.ContainsParam(anim, "CancelToJumpRecovery"))
        {
            anim.SetBool("CancelToJumpRecovery", false);
        }
        // For these listed moves the limit area is forced to exit and is disabled; after the loop
        // it is re-enabled for any move other than "posesionGround".
        if (Character.limitArea != null && (anima.NAME == "fierceAirPound" || anima.NAME == "Pound" || anima.NAME == "hop" || anima.NAME == "dash" || anima.NAME == "dashDw" || anima.NAME == "GrabAirOk" || anima.NAME == "GrabGroundOk" || anima.NAME == "GrabDashOk" || anima.NAME == "posesionGround" || anima.NAME == "parry"))
        {
            Character.limitArea.GetComponent<AreaLimite>().exitObligado();
            Character.limitArea.SetActive(false);
        }
        // Cancel flags from a previous attack are cleared so they cannot end this one early.
        anim.SetBool("useRecoveryRegular", false);
        Character.CancelHitToRecovery = false;
        Character.CancelAnima = false;
        // An underground spider starts its exit animation and turns on its height mask.
        if (Character.isSpider && Character.spiderUnderGround)
        {
            if (Character._effectSpiderUnderGround != null && Character._effectSpiderUnderGround.GetComponent<Animator>() != null)
            {
                Character._effectSpiderUnderGround.GetComponent<Animator>().SetBool("Exit", true);
            }
            GetComponent<HeightMaskTick>().EnableMask(true);
        }
        // Recolector characters have Animator layer 1 turned off while attacking; it is turned
        // back on after the loop unless a reaction is active.
        if (Character.isRecolector)
        {
            anim.SetLayerWeight(1, 0f);
        }
        // With useAnima, locomotion parameters and frame counters are zeroed so that walk or run
        // blending cannot mix into the attack. Without it, FightActive is cleared and the loop
        // never sets it.
        if (useAnima)
        {
            anim.SetFloat("TypeMotion", 0f);
            anim.SetBool("LocomotionActive", false);
            anim.SetFloat("SpeedMotion", 0f);
            anim.SetFloat("FrameMotion", 0f);
            Character._frameIn = 0;
            Character._frameOut = 0;
            Character._frameLoop = 0;
        }
        else
        {
            anim.SetBool("FightActive", false);
        }
        Character.currentGolpe = anima;
        // Total frame count across the three phases; it is the final frame currF is compared with.
        // Example: 5 + 3 + 10 = 18.
        float tF = anima._FaseStartup.frameS + anima._FaseActive.frameA + anima._FaseRecovery.frameR;
        float currTime = 0f;
        Character.currF = curr;
        Character.timeDashActive = 0f;
        Character.timeDashDwActive = 0f;
        // Total time plus one step; progress is tStart divided by this. Example: 0.1 + 0.05 + 0.2
        // + 0.02 = 0.37.
        float newTotalTime = anima._FaseStartup.timeS + anima._FaseActive.timeA + anima._FaseRecovery.timeR + Time.fixedDeltaTime;
        float newCurrTime = 0f;
        // End times of startup and active; tStart up to the first is startup, up to the second is
        // active, and beyond that is recovery.
        float _timeTotF1 = anima._FaseStartup.timeS;
        float _timeTotF2 = anima._FaseStartup.timeS + anima._FaseActive.timeA;
        // Time spent inside each phase, advanced only while that phase runs, so each phase's frame
        // count starts at 1 on its own first step.
        float _t1 = 0f;
        float _t2 = 0f;
        float _t3 = 0f;
        // Frame rate used when a phase freezes on its last frame: frames then advance at 60 per
        // second and hold at the phase's last frame.
        float thisFPS = 60f;
        // Direction changes in the air are blocked if this attack follows an air hit or a shared
        // freeze.
        if (Character.hitGolpeInAir || Character.runningSharedFreeze)
        {
            Character.GolpeAirWithChangeDir = false;
        }
        else
        {
            Character.GolpeAirWithChangeDir = anima.canChangeDir;
        }
        float timeHitStop = 0f;
        Character.currTimeAnima = 0f;
        float tStart = 0f;
        // When true, the hit box is collapsed to zero for this step and later ones until something
        // clears it again.
        bool noHitBox = false;
        Character.extraTimePoundActive = false;
        // Records that hit stop happened during the active phase; the grab-success switches and
        // the post-attack air lockout depend on it.
        bool Hitio = false;
        Character.NoGolpeInAir = false;
        Character._frameLoopPelea = 0;
        anim.SetFloat("FrameGolpeLoop", 0f);
        // Both limits are 0, so during a dash animaPreventMultiple is set only when tStart is 0 or
        // at the very end of the total time.
        float limit_1Dash = 0f;
        float limit_2Dash = 0f;
        if (Character.isVolante)
        {
            GetComponent<movesVolador>().cancelByGolpe();
        }
        // The hurt box is disabled while the spider is underground and enabled otherwise; the same
        // rule is applied again after the loop.
        if (Character.spiderUnderGround)
        {
            Character.myHurtBox.GetComponent<hurtBox_a_randall>()._enabled = false;
        }
        else
        {
            Character.myHurtBox.GetComponent<hurtBox_a_randall>()._enabled = true;
        }
        // Delay counter for hitBoxForever moves: after hit stop hides the hit box, it is kept live
        // and the active steps are counted; on the second one it is hidden and the counter reset.
        int countNextFramesHStrike = 0;
        int nextFramesHStrike = 2;
        bool cuentaDelayHStrike = false;
        _faseAnimaGolpe = faseAnimaGolpe.startup;
        // Parries set their state directly and start HSparry. Because the pause flag is set, the
        // main loop waits on paused steps until HSparry clears it.
        if (anima.NAME == "parry" || anima.NAME == "parryAir")
        {
            Character.ANIM = anima.NAME;
            // FASE is already "startup" here, so a parry's first startup step does not spawn
            // startup FX.
            Character.FASE = "startup";
            Character.FASE_CANCEL = "cancel";
            Character.pauseStateByReaction = true;
            anim.SetBool("FightActive", true);
            anim.SetFloat("FrameGolpe", 0f);
            StartCoroutine("HSparry", Character.timeHisStopParry);
        }
        bool doImpulse = false;
        GameObject fxFaseS = null;
        GameObject fxFaseA = null;
        GameObject fxFaseR = null;
        // A move that freezes in the air during startup marks the fall as ended, unless this
        // attack follows an air hit.
        if (anima.freezeInAirStartup && !Character.endDown && !Character.hitGolpeInAir)
        {
            Character.endDown = true;
        }
        // The held-dash state is captured once; after the axis is released during the loop it
        // stays false, and this ends the active-phase hold below.
        bool dashAxisActive = false;
        if (Character.dashSostenido && Character.axisDash)
        {
            dashAxisActive = true;
        }
        while (currTime < 1f && !Character.changeAnima && !Character.respawnActive)
        {
            // Paused steps make no progress and change no state, except the minero "dashAir"
            // ground snap.
            if (Character.pauseStateByReaction)
            {
                if (Character.isMinero && Character.ANIM == "dashAir")
                {
                    DrawRayPreventGround();
                }
                yield return new WaitForFixedUpdate();
                continue;
            }
            if (Character.dashSostenido && !Character.axisDash)
            {
                dashAxisActive = false;
            }
            if (useAnima)
            {
                // "dash", "dashDw" and "hop" run without FightActive; every other move sets it
                // each step.
                if (anima.NAME != "dash" && anima.NAME != "dashDw" && anima.NAME != "hop")
                {
                    anim.SetBool("FightActive", true);
                }
                else
                {
                    anim.SetBool("FightActive", false);
                }
            }
            // Character.ANIM is read before it is set to this move's name below, so on the first
            // step these checks see the previous move.
            if (Character.ANIM == "dash" || Character.ANIM == "dashDw")
            {
                if (tStart <= limit_1Dash || tStart >= newTotalTime - limit_2Dash)
                {
                    Character.animaPreventMultiple = true;
                }
                else
                {
                    Character.animaPreventMultiple = false;
                }
            }
            if (Character.ANIM == "dashAir")
            {
                Character.animaPreventMultiple = false;
            }
            Character.ANIM = anima.NAME;
            Character.ANIM_NAME = Character.ANIM;
            // Sends the frame computed on the previous step, or curr on the first step, to the
            // Animator.
            anim.SetFloat("FrameGolpe", Character.currF);
            Character.totFrame = tF;
            Character.currTimeAnima += Time.fixedDeltaTime;
            // In hit stop after startup, tStart is lowered by one step, and the increment at the
            // end of the step cancels it, so the attack's timeline stays frozen.
            if ((Character.hitStop || Character.preHitStop) && tStart > _timeTotF1)
            {
                tStart -= Time.fixedDeltaTime;
            }
            // Air pounds and air grabs are held at the end of the active phase while airborne,
            // because tStart is reset each step, and they start a fast fall at
            // DwSpeedGolpesAzotones. Recovery begins only once grounded.
            if ((anima.NAME == "fierceAirPound" || anima.NAME == "GrabAirOk") && Character.FASE == "active" && !Character.isGrounded)
            {
                tStart = anima._FaseStartup.timeS + anima._FaseActive.timeA;
                if (!Character.jumpFalling)
                {
                    Character.timeJumpDw = 0.05f;
                    Character.DwSpeed = Character.DwSpeedGolpesAzotones;
                    Character.endDown = false;
                    Character.hitGolpeInAir = false;
                    if (Character.JumpDownCoroutine != null)
                    {
                        StopCoroutine(Character.JumpDownCoroutine);
                    }
                    Character.JumpDownCoroutine = StartCoroutine(Character.jumpDw(Character.DwSpeedGolpesAzotones, -1f, false));
                }
            }
            // Generic airborne attacks: canDw decides whether the fall starts this step. It turns
            // true once the attack leaves the last phase that freezes in the air. Example: with
            // only freezeInAirStartup set, canDw is false in startup and true in active. With no
            // freeze flags and no shared freeze it is always true.
            if (!Character.isGrounded && anima.NAME != "fierceAirPound" && anima.NAME != "GrabAirOk" && anima.NAME != "dash" && anima.NAME != "hop")
            {
                bool canDw = false;
                canDw = (anima.freezeInAirStartup && Character.FASE == "active" && !anima.freezeInAirActive) || (anima.freezeInAirActive && Character.FASE == "recovery" && !anima.freezeInAirRecovery);
                if (Character.FASE == "startup" || Character.FASE == "active")
                {
                    if (anima.freezeInAirStartup && anima.freezeInAirActive)
                    {
                        canDw = false;
                    }
                }
                else if (Character.FASE == "recovery" && !anima.freezeInAirRecovery)
                {
                    canDw = true;
                }
                if (!Character.runningSharedFreeze && !anima.freezeInAirStartup && !anima.freezeInAirActive && !anima.freezeInAirRecovery)
                {
                    canDw = true;
                }
                if (!Character.jumpFalling && canDw && !Character.hitGolpeInAir)
                {
                    Character.timeJumpDw = Character.timeJumpDwOriginal;
                    Character.DwSpeed = Character.DwSpeedOriginal;
                    Character.endDown = false;
                    bool bajadaEspecial = false;
                    int numBajadaAnim = 0;
                    // A minero's "dashAir" uses a separate fall with TypeJump 2 and the last
                    // jumpDw argument true.
                    if (Character.isMinero && anima.NAME == "dashAir")
                    {
                        bajadaEspecial = true;
                        numBajadaAnim = 2;
                    }
                    if (!bajadaEspecial)
                    {
                        // A volante character whose ANIM is "especial" does not get the normal
                        // fall here.
                        if (!Character.isVolante || !(Character.ANIM == "especial"))
                        {
                            if (Character.JumpDownCoroutine != null)
                            {
                                StopCoroutine(Character.JumpDownCoroutine);
                            }
                            Character.JumpDownCoroutine = StartCoroutine(Character.jumpDw(0f, -1f, false));
                        }
                    }
                    else
                    {
                        anim.SetFloat("TypeJump", numBajadaAnim);
                        if (Character.JumpDownCoroutine != null)
                        {
                            StopCoroutine(Character.JumpDownCoroutine);
                        }
                        Character.JumpDownCoroutine = StartCoroutine(Character.jumpDw(0f, numBajadaAnim, true));
                    }
                }
            }
            // Progress counts one step ahead. Example: tStart 0.35 with total 0.37 and a 0.02 step
            // gives (0.35 + 0.02) / 0.37 = 1, so the loop ends after this step.
            newCurrTime = tStart / newTotalTime + Time.fixedDeltaTime / newTotalTime;
            currTime = Mathf.Clamp(newCurrTime, 0f, 1f);
            int _frameFreeze = 0;
            int _frameNormal = 0;
            // Startup phase: the hit box is collapsed to zero so that nothing can be hit before
            // the active phase.
            if (tStart <= _timeTotF1)
            {
                Character.triggerHitBox.transform.localPosition = Vector3.zero;
                Character.triggerHitBox.transform.localScale = Vector3.zero;
                // Startup FX spawn only on the first startup step, detected by FASE still holding
                // a different phase name.
                if (Character.FASE != "startup" && Singleton<PoolFXManager>.Instance != null)
                {
                    fxFaseS = Singleton<PoolFXManager>.Instance.GetPooledObject(anima._FaseStartup.FXFase);
                    if (fxFaseS != null)
                    {
                        // FX flagged usePosAsigned are placed at the character's world position
                        // with its facing. The others are parented under FXGolpes, or under
                        // _randall when FXGolpes is null, keeping their own scale.
                        if (fxFaseS.GetComponent<efectoPelea>() && fxFaseS.GetComponent<efectoPelea>().usePosAsigned)
                        {
                            fxFaseS.transform.position = Character.transform.position;
                            fxFaseS.transform.localScale = Character._randall.transform.localScale;
                        }
                        else
                        {
                            Vector3 localScale = fxFaseS.transform.localScale;
                            if (Character.FXGolpes != null)
                            {
                                fxFaseS.transform.parent = Character.FXGolpes.transform;
                            }
                            else
                            {
                                fxFaseS.transform.parent = Character._randall.transform;
                            }
                            fxFaseS.transform.localScale = localScale;
                            fxFaseS.transform.localPosition = fxFaseS.transform.position + new Vector3(1.5f, 0f, 0f);
                        }
                        fxFaseS.SetActive(value: true);
                    }
                }
                Character.FASE = "startup";
                // Frame from phase time. The freeze formula reduces to floor(_t1 * 60) + 1; the
                // normal one spreads frameS over timeS minus one step. Both are clamped to
                // 1..frameS. Example: frameS 6, timeS 0.2, step 0.02, _t1 0.09 gives 6 with freeze
                // and floor(0.09 / 0.18 * 6) + 1 = 4 without.
                _frameFreeze = Mathf.Clamp(Mathf.FloorToInt(_t1 / (anima._FaseStartup.frameS / thisFPS) * (float)anima._FaseStartup.frameS) + 1, 1, anima._FaseStartup.frameS);
                _frameNormal = Mathf.Clamp(Mathf.FloorToInt(_t1 / (anima._FaseStartup.timeS - Time.fixedDeltaTime) * (float)anima._FaseStartup.frameS) + 1, 1, anima._FaseStartup.frameS);
                // Phase audio plays once, on the step where the phase timer is still zero.
                if (_t1 == 0f && Character.audios != null && Character.audiosActive)
                {
                    Character.audios.playSound(anima._FaseStartup.Audio, true);
                }
                _t1 += Time.fixedDeltaTime;
                if (anima._FaseStartup.freezeLastFrameS)
                {
                    Character.currF = _frameFreeze;
                }
                else
                {
                    Character.currF = _frameNormal;
                }
                _faseAnimaGolpe = faseAnimaGolpe.startup;
                // Dashes can be cancelled from startup; for any other move the startup cancel
                // label is empty.
                if (anima.NAME == "dash" || anima.NAME == "dashDw" || anima.NAME == "dashAir")
                {
                    Character.FASE_CANCEL = "cancel";
                }
                else
                {
                    Character.FASE_CANCEL = string.Empty;
                }
                // After an impulse finishes, tStart jumps one step past the startup end.
                if (continueNextFase)
                {
                    tStart = _timeTotF1 + Time.fixedDeltaTime;
                    continueNextFase = false;
                }
            }
            else if (tStart > _timeTotF1 && tStart <= _timeTotF2)
            {
                if (anima.NAME == "parry" || anima.NAME == "parryAir")
                {
                    Character.animaPreventMultiple = false;
                }
                // A held dash pins tStart 0.034 before the active end, and newTotalTime is set to
                // 1000 so progress stays near zero. Releasing the axis stops the pin; the recovery
                // branch restores the real total.
                if (Character.dashSostenido && (anima.NAME == "dash" || anima.NAME == "dashAir") && dashAxisActive && tStart >= _timeTotF2 - 0.034f)
                {
                    tStart = _timeTotF2 - 0.034f;
                    newTotalTime = 1000f;
                }
                // First active step: any looping startup FX is stopped and the active FX is
                // chosen. "mino" especial spawns none; "carcelero" especial spawns a bomb aimed
                // between the player's and this character's positions.
                if (Character.FASE != "active")
                {
                    if (fxFaseS != null && fxFaseS.name.Contains("Loop"))
                    {
                        fxFaseS.GetComponent<efectoPelea>().DisabledAndRestart();
                    }
                    if (Singleton<PoolFXManager>.Instance != null)
                    {
                        if (Character.isMino && anima.NAME == "especial")
                        {
                            fxFaseA = null;
                        }
                        else if (Character.isCarcelero && anima.NAME == "especial")
                        {
                            GameObject pooledObject = Singleton<PoolFXManager>.Instance.GetPooledObject(anima._FaseActive.FXFase);
                            if (pooledObject != null)
                            {
                                fxFaseA = null;
                                pooledObject.SetActive(value: true);
                                pooledObject.GetComponent<bombaCarcelero>().init(EncounterController.Instance.ThePlayerController.transform.position, Character.transform.position);
                            }
                        }
                        else
                        {
                            fxFaseA = Singleton<PoolFXManager>.Instance.GetPooledObject(anima._FaseActive.FXFase);
                        }
                        if (anima._FaseActive.UseShakeCameraNoHit)
                        {
                            EncounterController.Instance.CameraShakeController.Shake(anima._FaseActive.ShakeDecay, anima._FaseActive.CoefShakeIntencity);
                        }
                        if (fxFaseA != null)
                        {
                            if (fxFaseA.GetComponent<efectoPelea>() && fxFaseA.GetComponent<efectoPelea>().usePosAsigned)
                            {
                                fxFaseA.transform.position = Character.transform.position;
                                fxFaseA.transform.localScale = Character._randall.transform.localScale;
                            }
                            else
                            {
                                Vector3 localScale2 = fxFaseA.transform.localScale;
                                if (Character.FXGolpes != null)
                                {
                                    fxFaseA.transform.parent = Character.FXGolpes.transform;
                                }
                                else
                                {
                                    fxFaseA.transform.parent = Character._randall.transform;
                                }
                                fxFaseA.transform.localScale = localScale2;
                                fxFaseA.transform.localPosition = fxFaseA.transform.position;
                                // FXFasePosStage reparents the effect to the character's parent,
                                // so it stays where it spawned instead of following the character.
                                if (anima._FaseActive.FXFasePosStage)
                                {
                                    fxFaseA.transform.parent = Character.transform.parent;
                                }
                            }
                            fxFaseA.SetActive(value: true);
                        }
                    }
                }
                Character.FASE = "active";
                // During hit stop the frame is computed one step earlier, horizontal speed is
                // stopped and the hit box is hidden; fierceAirPound keeps its hit box through hit
                // stop.
                float aAHitStop = 0f;
                if (Character.hitStop || Character.preHitStop)
                {
                    aAHitStop = Time.fixedDeltaTime;
                    Character.velocity.x = 0f;
                    Character.SpeedX = 0f;
                    noHitBox = true;
                }
                if (anima.NAME == "fierceAirPound" && (Character.hitStop || Character.preHitStop))
                {
                    noHitBox = false;
                }
                // hitBoxForever moves override the hide: the hit box stays live, hitStrike is
                // cleared and the delay counter starts.
                if (anima.hitBoxForever && noHitBox)
                {
                    cuentaDelayHStrike = true;
                    noHitBox = false;
                    Character.hitStrike = false;
                }
                if (cuentaDelayHStrike)
                {
                    countNextFramesHStrike++;
                }
                if (countNextFramesHStrike >= nextFramesHStrike)
                {
                    Character.hitStrike = false;
                    noHitBox = true;
                    cuentaDelayHStrike = false;
                    countNextFramesHStrike = 0;
                }
                // Enemy attacks, meaning any object not named "RandallCC", lose their hit box once
                // the player has escaped a dash attack.
                if (EncounterController.Instance.ThePlayerController.RandallHasEscapedDashAttack && base.gameObject.name != "RandallCC")
                {
                    noHitBox = true;
                }
                // Same frame formulas as startup, using the active phase's own timer and then
                // offset by frameS into absolute frames.
                _frameFreeze = Mathf.Clamp(Mathf.FloorToInt((_t2 - aAHitStop) / (anima._FaseActive.frameA / thisFPS) * (float)anima._FaseActive.frameA) + 1, 1, anima._FaseActive.frameA) + anima._FaseStartup.frameS;
                _frameNormal = Mathf.Clamp(Mathf.FloorToInt((_t2 - aAHitStop) / (anima._FaseActive.timeA - Time.fixedDeltaTime) * (float)anima._FaseActive.frameA) + 1, 1, anima._FaseActive.frameA) + anima._FaseStartup.frameS;
                if (_t2 == 0f && Character.audios != null && Character.audiosActive)
                {
                    Character.audios.playSound(anima._FaseActive.Audio, true);
                }
                // The active timer does not advance during hit stop. For "RandallCC" some moves
                // also drive FrameGolpeLoop through _frameLoopPeleaFN with a per-move range;
                // enemies do so only for "jabLow".
                if (!Character.hitStop && !Character.preHitStop)
                {
                    _t2 += Time.fixedDeltaTime;
                    if (base.gameObject.name == "RandallCC")
                    {
                        if (anima.NAME == "fierceAirPound")
                        {
                            anim.SetFloat("FrameGolpeLoop", Character._frameLoopPeleaFN(0, 25));
                        }
                        if (anima.NAME == "GrabAirOk")
                        {
                            anim.SetFloat("FrameGolpeLoop", Character._frameLoopPeleaFN(0, 23));
                        }
                        if (anima.NAME == "especial" && Character.isSpider)
                        {
                            anim.SetFloat("FrameGolpeLoop", Character._frameLoopPeleaFN(0, 28));
                        }
                    }
                    else if (anima.NAME == "jabLow")
                    {
                        anim.SetFloat("FrameGolpeLoop", Character._frameLoopPeleaFN(0, 29));
                    }
                }
                if (anima._FaseActive.freezeLastFrameA)
                {
                    Character.currF = _frameFreeze;
                }
                else
                {
                    Character.currF = _frameNormal;
                }
                // A grab that connects stops movement, hides the hit box and sets progress to 1,
                // so the loop exits after this step.
                if (Character.hitGrab)
                {
                    Character.velocity.x = 0f;
                    Character.SpeedX = 0f;
                    noHitBox = true;
                    currTime = 1f;
                }
                if (!noHitBox)
                {
                    if (anima.NAME != "hop")
                    {
                        // Hit box k applies from active frame FStart+1 through the next entry's
                        // FStart+1, and the last entry through frameA. Example: FStart 0 and 2
                        // with frameA 5 give frames 1–3 and 3–5; on frame 3 the later entry wins.
                        // Frames with no match keep the previous step's box.
                        for (int k = 0; k < anima.HIT_BOX.Length; k++)
                        {
                            int nextLimit = 0;
                            int prevLimit = anima.HIT_BOX[k].FStart + 1;
                            if (k < anima.HIT_BOX.Length - 1)
                            {
                                nextLimit = anima.HIT_BOX[k + 1].FStart + 1;
                            }
                            else
                            {
                                nextLimit = anima._FaseActive.frameA;
                            }
                            float frameActive = Character.currF - anima._FaseStartup.frameS;
                            if (frameActive >= (float)prevLimit && frameActive <= (float)nextLimit)
                            {
                                Character.triggerHitBox.transform.localPosition = new Vector3(anima.HIT_BOX[k].hitBoxPosition.x, anima.HIT_BOX[k].hitBoxPosition.y, 0f);
                                Character.triggerHitBox.transform.localScale = new Vector3(anima.HIT_BOX[k].hitBoxScale.x, anima.HIT_BOX[k].hitBoxScale.y, 0.1f);
                            }
                        }
                    }
                }
                else
                {
                    Character.triggerHitBox.transform.localPosition = Vector3.zero;
                    Character.triggerHitBox.transform.localScale = Vector3.zero;
                }
                if (Character.hitStop)
                {
                    Hitio = true;
                }
                // Cancel-to-recovery moves tStart to the active end; the end-of-step increment
                // then puts the next step in recovery.
                if (Character.CancelHitToRecovery)
                {
                    tStart = _timeTotF2;
                }
                if (continueNextFase)
                {
                    tStart = _timeTotF2 + Time.fixedDeltaTime;
                    continueNextFase = false;
                }
                _faseAnimaGolpe = faseAnimaGolpe.active;
                Character.FASE_CANCEL = "cancel";
            }
            else if (tStart > _timeTotF2)
            {
                if (newTotalTime == 1000f)
                {
                    newTotalTime = anima._FaseStartup.timeS + anima._FaseActive.timeA + anima._FaseRecovery.timeR + Time.fixedDeltaTime;
                }
                continueNextFase = false;
                if (anima.NAME == "parry" || anima.NAME == "parryAir")
                {
                    Character.animaPreventMultiple = false;
                }
                // Air pounds and air grabs stop any shared air freeze when recovery begins;
                // without a hit, hitGolpeInAir is cleared for every move.
                if (anima.NAME == "fierceAirPound" || anima.NAME == "GrabAirOk")
                {
                    if (Character.runningSharedFreeze)
                    {
                        Character.StopCoroutine("sharedAirFreeze");
                    }
                    Character.hitGolpeInAir = false;
                }
                if (!Hitio)
                {
                    Character.hitGolpeInAir = false;
                }
                Character.triggerHitBox.transform.localPosition = Vector3.zero;
                Character.triggerHitBox.transform.localScale = Vector3.zero;
                // First recovery step: looping active FX are stopped and released, and recovery FX
                // are spawned under the same placement rules as the other phases.
                if (Character.FASE != "recovery")
                {
                    if (fxFaseA != null && fxFaseA.name.Contains("Loop"))
                    {
                        fxFaseA.GetComponent<efectoPelea>().DisabledAndRestart();
                        fxFaseA = null;
                    }
                    if (Singleton<PoolFXManager>.Instance != null)
                    {
                        fxFaseR = Singleton<PoolFXManager>.Instance.GetPooledObject(anima._FaseRecovery.FXFase);
                        if (fxFaseR != null)
                        {
                            if (fxFaseR.GetComponent<efectoPelea>() && fxFaseR.GetComponent<efectoPelea>().usePosAsigned)
                            {
                                fxFaseR.transform.position = Character.transform.position;
                                fxFaseR.transform.localScale = Character._randall.transform.localScale;
                            }
                            else
                            {
                                Vector3 localScale3 = fxFaseR.transform.localScale;
                                if (Character.FXGolpes != null)
                                {
                                    fxFaseR.transform.parent = Character.FXGolpes.transform;
                                }
                                else
                                {
                                    fxFaseR.transform.parent = Character._randall.transform;
                                }
                                fxFaseR.transform.localScale = localScale3;
                                fxFaseR.transform.localPosition = fxFaseR.transform.position;
                                if (anima._FaseRecovery.FXFasePosStage)
                                {
                                    fxFaseR.transform.parent = Character.transform.parent;
                                }
                            }
                            fxFaseR.SetActive(value: true);
                        }
                    }
                }
                Character.FASE = "recovery";
                // Recovery frames are offset by frameS + frameA. Example: 6 startup and 3 active
                // frames make recovery frame 1 absolute frame 10.
                _frameFreeze = Mathf.Clamp(Mathf.FloorToInt(_t3 / (anima._FaseRecovery.frameR / thisFPS) * (float)anima._FaseRecovery.frameR) + 1, 1, anima._FaseRecovery.frameR) + anima._FaseStartup.frameS + anima._FaseActive.frameA;
                _frameNormal = Mathf.Clamp(Mathf.FloorToInt(_t3 / (anima._FaseRecovery.timeR - Time.fixedDeltaTime) * (float)anima._FaseRecovery.frameR) + 1, 1, anima._FaseRecovery.frameR) + anima._FaseStartup.frameS + anima._FaseActive.frameA;
                if (_t3 == 0f && Character.audios != null && Character.audiosActive)
                {
                    Character.audios.playSound(anima._FaseRecovery.Audio, true);
                }
                _t3 += Time.fixedDeltaTime;
                if (anima._FaseRecovery.freezeLastFrameR)
                {
                    Character.currF = _frameFreeze;
                }
                else
                {
                    Character.currF = _frameNormal;
                }
                _faseAnimaGolpe = faseAnimaGolpe.recovery;
                Character.FASE_CANCEL = "cancel";
            }
            // The impulse fires once per attack, on the first step whose phase name equals
            // yMove_FASE; an empty phase name disables it.
            if (!doImpulse && anima.frameRangeImpulse.yMove_FASE != string.Empty && anima.frameRangeImpulse.yMove_FASE == Character.FASE)
            {
                doImpulse = true;
                doImpulseCharacter(anima.frameRangeImpulse.yMove_VEL, anima.frameRangeImpulse.xMove_VEL, anima.frameRangeImpulse.yMove_FASE);
            }
            Character.currFrame = Character.currF;
            // Invincible range inv covers absolute frames from its _FStart up to, but not
            // including, the next range's start, and the last range runs through tF. The hurt box
            // is enabled exactly when that range is not invincible. SpeedX is zeroed on every step
            // for any move that has ranges.
            for (int inv = 0; inv < anima.frameRangeInvencible.Length; inv++)
            {
                Character.SpeedX = 0f;
                int nextLimit = 0;
                int prevLimit = anima.frameRangeInvencible[inv]._FStart;
                if (inv < anima.frameRangeInvencible.Length - 1)
                {
                    nextLimit = anima.frameRangeInvencible[inv + 1]._FStart;
                }
                else
                {
                    nextLimit = (int)tF + 1;
                }
                if (Character.currF >= (float)prevLimit && Character.currF < (float)nextLimit)
                {
                    Character.myHurtBox.GetComponent<hurtBox_a_randall>()._enabled = !anima.frameRangeInvencible[inv]._Invencible;
                }
            }
            // Scripted horizontal motion for all moves except dashes and hop. Grounded speed is
            // zeroed first, and each frameRangeMoves entry uses the same half-open frame rule as
            // the invincible ranges. Speed is xMove_VEL times facing, negated.
            if (anima.NAME != "dash" && anima.NAME != "dashDw" && anima.NAME != "hop" && useAnima)
            {
                if (Character.isGrounded)
                {
                    Character.SpeedXGolpes = 0f;
                    Character.velocity.x = 0f;
                    Character.SpeedX = 0f;
                }
                for (int k = 0; k < anima.frameRangeMoves.Length; k++)
                {
                    int nextLimit = 0;
                    int prevLimit = anima.frameRangeMoves[k].xMove_FStart;
                    if (k < anima.frameRangeMoves.Length - 1)
                    {
                        nextLimit = anima.frameRangeMoves[k + 1].xMove_FStart;
                    }
                    else
                    {
                        nextLimit = (int)tF + 1;
                    }
                    if (Character.currF >= (float)prevLimit && Character.currF < (float)nextLimit)
                    {
                        Character.SpeedXGolpes = anima.frameRangeMoves[k].xMove_VEL * Character._randall.transform.localScale.x * -1f;
                        // For enemies, movement is frozen for both sides while the player is
                        // caught on a dash attack during the time-scale-in. Otherwise it is
                        // stopped when the caught player is against a wall, at either move limit,
                        // or respawning.
                        if (base.gameObject.name != "RandallCC")
                        {
                            if (Character.IObj.GetComponent<EnemyStateControllerBase>().BehaviourComponent.RandallCaughtOnDashAttack && EncounterController.Instance.runningScaleTimeIn)
                            {
                                Character.velocity.x = 0f;
                                Character.SpeedXGolpes = 0f;
                                EncounterController.Instance.ThePlayerController.pauseVelocityReactionStun = true;
                                EncounterController.Instance.ThePlayerController.SpeedX = 0f;
                                EncounterController.Instance.ThePlayerController.velocity.x = 0f;
                            }
                            else
                            {
                                if ((Character.IObj.GetComponent<EnemyStateControllerBase>().BehaviourComponent.RandallCaughtOnDashAttack && (EncounterController.Instance.ThePlayerController.collisionWallRight || EncounterController.Instance.ThePlayerController.collisionWallLeft)) || !EncounterController.Instance.ThePlayerController.canMoveLimitLeft || !EncounterController.Instance.ThePlayerController.canMoveLimitRight || GameController.Instance.RandallIsRespawning)
                                {
                                    Character.velocity.x = 0f;
                                    Character.SpeedXGolpes = 0f;
                                }
                                EncounterController.Instance.ThePlayerController.pauseVelocityReactionStun = false;
                            }
                        }
                        if (!Character.hitStop)
                        {
                            Character.velocity.x = Character.SpeedXGolpes;
                            // StopInLimitPiso moves stop when facing into a side whose move limit
                            // is blocked.
                            if (anima.StopInLimitPiso && (!Character.canMoveLimitLeft && Character._randall.transform.localScale.x == -1f || !Character.canMoveLimitRight && Character._randall.transform.localScale.x == 1f))
                            {
                                Character.velocity.x = 0f;
                                Character.SpeedXGolpes = 0f;
                            }
                        }
                        else
                        {
                            Character.velocity.x = 0f;
                            Character.SpeedXGolpes = 0f;
                        }
                        // A side collision from the CharacterController marks the wall on the side
                        // given by the sign of SpeedXGolpes: positive marks left and negative
                        // marks right. Zero speed clears both.
                        if ((Character.controller.collisionFlags & CollisionFlags.Sides) != 0 && Character.SpeedXGolpes != 0f)
                        {
                            if (Character.SpeedXGolpes > 0f)
                            {
                                Character.collisionWallRight = false;
                                Character.collisionWallLeft = true;
                            }
                            else
                            {
                                Character.collisionWallRight = true;
                                Character.collisionWallLeft = false;
                            }
                        }
                        else if (Character.SpeedXGolpes == 0f)
                        {
                            Character.collisionWallRight = false;
                            Character.collisionWallLeft = false;
                        }
                    }
                }
            }
            // The hit-box component gets this move's reactions and name only in the active phase;
            // startup clears the reactions. canPound is turned off in startup and recovery.
            if (Character.FASE == "startup")
            {
                if (anima.NAME == "parryAir" || anima.NAME == "parry")
                {
                    Character.initParry = false;
                }
                Character.triggerhitBoxCode.infoReacciones = null;
                Character.canPound = false;
            }
            else if (Character.FASE == "active")
            {
                if (anima.NAME == "parryAir" || anima.NAME == "parry")
                {
                    Character.initParry = false;
                }
                Character.triggerhitBoxCode.infoReacciones = anima.reacciones;
                Character.triggerhitBoxCode.NombreDelGolpe = anima.NAME;
            }
            else if (Character.FASE == "recovery")
            {
                Character.canPound = false;
            }
            // When a grab reaches hit stop, its success variant is queued and the current key is
            // removed, so the loop ends and the success move plays next.
            if (Character.ANIM == "GrabAir" && Hitio)
            {
                Character.addGrabOk();
                Character.removeKey(Character.ANIM);
                Character.changeAnima = true;
            }
            if (Character.ANIM == "GrabDash" && Hitio)
            {
                Character.addGrabDashOk();
                Character.removeKey(Character.ANIM);
                Character.changeAnima = true;
            }
            if (Character.ANIM == "GrabGround" && Hitio)
            {
                Character.chargeEnd();
                Character.addGrabGroundOk();
                Character.removeKey(Character.ANIM);
                Character.changeAnima = true;
            }
            // Whiff-cancellable moves: when another key is queued (keys.Count > 1, newest last),
            // the current key is removed and changeAnima ends the loop. Triggers: a queued dash in
            // recovery, the final frame in recovery, especial in recovery, a queued "dashAir"
            // before recovery, "dashAir" into a non-dash key, and a parry in recovery.
            if (anima.WHIFF_CANCEL)
            {
                if (Character.FASE == "recovery" && Character.keys.Count > 1 && Character.currF <= tF && (string)Character.keys[Character.keys.Count - 1] == "dash")
                {
                    Character.removeKey(Character.ANIM);
                    Character.changeAnima = true;
                }
                else if (Character.FASE == "recovery" && Character.keys.Count > 1 && Character.currF == tF)
                {
                    Character.removeKey(Character.ANIM);
                    Character.changeAnima = true;
                }
                else if (Character.FASE == "recovery" && Character.keys.Count > 1 && Character.currF <= tF && (Character.ANIM == "especialGround" || Character.ANIM == "especialAir"))
                {
                    Character.removeKey(Character.ANIM);
                    Character.changeAnima = true;
                }
                else if (Character.FASE != "recovery" && Character.keys.Count > 1 && Character.currF <= tF && (string)Character.keys[Character.keys.Count - 1] == "dashAir")
                {
                    Character.removeKey(Character.ANIM);
                    Character.changeAnima = true;
                }
                else if (Character.ANIM == "dashAir" && Character.keys.Count > 1 && (string)Character.keys[Character.keys.Count - 1] != "dashDw" && (string)Character.keys[Character.keys.Count - 1] != "dash" && (string)Character.keys[Character.keys.Count - 1] != "dashAir")
                {
                    Character.removeKey(Character.ANIM);
                    Character.changeAnima = true;
                }
                else if ((Character.ANIM == "parry" || Character.ANIM == "parryAir") && Character.keys.Count > 1 && Character.FASE == "recovery")
                {
                    Character.removeKey(Character.ANIM);
                    Character.changeAnima = true;
                }
            }
            else if (Character.keys.Count > 1)
            {
                if (Character.FASE == "recovery" && Character.ANIM != "dash" && Character.ANIM != "dashDw" && Character.currF <= tF && (string)Character.keys[Character.keys.Count - 1] == "dash")
                {
                    Character.removeKey(Character.ANIM);
                    Character.changeAnima = true;
                }
                else if (Character.FASE == "recovery" && Character.ANIM != "dash" && Character.ANIM != "dashDw" && Character.currF == tF)
                {
                    Character.removeKey(Character.ANIM);
                    Character.changeAnima = true;
                }
                else
                {
                    if (Character.ANIM == "dash" && Character.keys[Character.keys.Count - 1] != Character.keys[Character.keys.Count - 2] && (string)Character.keys[Character.keys.Count - 1] != "dashDw")
                    {
                        // A dash cancelled into hop primes the jump parameters for the hop;
                        // DashActive is kept on only when the queued key is "parry".
                        if ((string)Character.keys[Character.keys.Count - 1] == "hop")
                        {
                            anim.SetFloat("TypeJump", 8f);
                            anim.SetFloat("JumpUpDown", 0f);
                            anim.SetFloat("FrameJumpUp", 0f);
                            anim.SetFloat("FrameJumpDw", 0f);
                            anim.SetBool("hopActive", true);
                        }
                        if ((string)Character.keys[Character.keys.Count - 1] == "parry")
                        {
                            Character.anim.SetBool("DashActive", true);
                        }
                        else
                        {
                            Character.anim.SetBool("DashActive", false);
                        }
                        Character.removeKey(Character.ANIM);
                        Character.changeAnima = true;
                    }
                    // On a confirmed hit (hitStrike set, hit stop over), moves can cancel into a
                    // queued dash, and especial moves or fierceAirPound can cancel into anything.
                    // On a whiff, especial moves can cancel only into a dash.
                    if (Character.ANIM != "dash" && Character.ANIM != "dashDw" && Character.currF <= tF && ((string)Character.keys[Character.keys.Count - 1] == "dashAir" || (string)Character.keys[Character.keys.Count - 1] == "dash") && !Character.hitStop && Character.hitStrike)
                    {
                        Character.removeKey(Character.ANIM);
                        Character.changeAnima = true;
                    }
                    else if ((Character.ANIM == "especialAir" || Character.ANIM == "especialGround" || Character.ANIM == "especialUpAir" || Character.ANIM == "especialFrontAir" || Character.ANIM == "fierceAirPound" || Character.ANIM == "especialUpGround" || Character.ANIM == "especialFrontGround") && Character.currF <= tF && !Character.hitStop && Character.hitStrike)
                    {
                        Character.removeKey(Character.ANIM);
                        Character.changeAnima = true;
                    }
                    else if ((Character.ANIM == "especialAir" || Character.ANIM == "especialGround" || Character.ANIM == "especialUpAir" || Character.ANIM == "especialFrontAir" || Character.ANIM == "fierceAirPound" || Character.ANIM == "especialUpGround" || Character.ANIM == "especialFrontGround") && Character.currF <= tF && ((string)Character.keys[Character.keys.Count - 1] == "dashAir" || (string)Character.keys[Character.keys.Count - 1] == "dash") && !Character.hitStop && !Character.hitStrike)
                    {
                        Character.removeKey(Character.ANIM);
                        Character.changeAnima = true;
                    }
                }
            }
            // CancelAnima ends the attack as completed: progress is set to 1 and the frame to tF,
            // which selects the normal finish path after the loop.
            if (Character.CancelAnima)
            {
                currTime = 1f;
                Character.currF = tF;
            }
            // Hop ends early in these cases: landing after frame 3 while falling, parkour or a
            // ledge grab, dropping more than 0.01 below its start height, or a queued key while
            // hop cancelling is allowed.
            if (Character.ANIM == "hop")
            {
                if (Character.currF > 3f && Character.velocity.y < 0f && Character.isGrounded)
                {
                    currTime = 1f;
                    Character.currF = tF;
                }
                if (Character.canParkour || Character.ledgeGrabbed)
                {
                    currTime = 1f;
                    Character.currF = tF;
                }
                if (Character.startPosHop - Character.transform.position.y > 0.01f && !Character.isGrounded)
                {
                    Character.Acceleration = Character.AccelerationJump;
                    Character.Deceleration = Character.DecelerationJump;
                    currTime = 1f;
                    Character.currF = tF;
                }
                if (Character.canCancelHop && Character.keys.Count > 1)
                {
                    Character.cancelHop = true;
                    Character.Acceleration = Character.AccelerationJump;
                    Character.Deceleration = Character.DecelerationJump;
                    Character.removeKey(Character.ANIM);
                    Character.changeAnima = true;
                }
            }
            // A ground dash ends as soon as the character leaves the ground.
            if (Character.ANIM == "dash" || Character.ANIM == "dashDw")
            {
                if (!Character.isGrounded)
                {
                    currTime = 1f;
                    Character.currF = tF;
                }
            }
            // Dash link window. Once timeDashActive passes timeDashMove + timeR - timeDashLink,
            // linking is allowed with no queued key and refused if the last two keys match.
            // Example: 0.3, 0.1 and 0.05 open the window after 0.35; with a 0.02 step the dash
            // ends or chains at 0.38.
            if (Character.ANIM == "dash")
            {
                if (Character.timeDashActive > Character.timeDashMove + anima._FaseRecovery.timeR - Character.timeDashLink)
                {
                    if (Character.keys.Count > 1)
                    {
                        if (Character.keys[Character.keys.Count - 1] == Character.keys[Character.keys.Count - 2])
                        {
                            Character.canLinkDash = false;
                        }
                    }
                    else
                    {
                        Character.canLinkDash = true;
                    }
                }
                else
                {
                    Character.canLinkDash = false;
                }
                if (Character.timeDashActive >= Character.timeDashMove + (anima._FaseRecovery.timeR - Time.fixedDeltaTime))
                {
                    if (Character.keys.Count > 1)
                    {
                        // A repeated dash key chains into a new dash; any other queue simply ends
                        // this one.
                        if (Character.ANIM == "dash" && Character.keys[Character.keys.Count - 1] == Character.keys[Character.keys.Count - 2])
                        {
                            Character.removeKey(Character.ANIM);
                            Character.changeAnima = true;
                        }
                        else
                        {
                            currTime = 1f;
                            Character.currF = tF;
                        }
                    }
                    else
                    {
                        currTime = 1f;
                        Character.currF = tF;
                    }
                }
            }
            if (Character.ANIM == "dashDw")
            {
                Character.canLinkDash = false;
            }
            bool hitStopActive = false;
            // Hit stop lasts timehitStopGolpe seconds of active steps and is then cleared.
            // Air_Reset and MentalAir reactions take their shared freeze from
            // bounceReaction[0].timeUp, and any positive shared freeze restarts sharedAirFreeze
            // while airborne.
            if (_faseAnimaGolpe == faseAnimaGolpe.active && Character.hitStop)
            {
                timeHitStop += Time.fixedDeltaTime;
                if (timeHitStop >= Character.timehitStopGolpe)
                {
                    Character.hitStop = false;
                    hitStopActive = false;
                    if (Character.reactionAttacker.TypeReaccion == PeleaReacciones.reactionObject.ReaacionType.Air_Reset || Character.reactionAttacker.TypeReaccion == PeleaReacciones.reactionObject.ReaacionType.MentalAir)
                    {
                        Character.reactionAttacker.sharedFreeze = Character.reactionAttacker.bounceReaction[0].timeUp;
                    }
                    if (Character.reactionAttacker.sharedFreeze > 0f)
                    {
                        if (Character.runningSharedFreeze)
                        {
                            Character.StopCoroutine("sharedAirFreeze");
                        }
                        if (!Character.isGrounded)
                        {
                            Character.StartCoroutine("sharedAirFreeze", Character.reactionAttacker.sharedFreeze);
                        }
                    }
                    timeHitStop = 0f;
                }
            }
            // tStart advances here on every step without preHitStop; in hit stop the decrement
            // earlier in the step cancels this.
            if (!hitStopActive && !Character.preHitStop)
            {
                tStart += Time.fixedDeltaTime;
            }
            if (Character.isMinero && Character.ANIM == "dashAir")
            {
                DrawRayPreventGround();
            }
            yield return new WaitForFixedUpdate();
        }
        bool grabFullVel = false;
        // A finished dash grab either keeps its facing, when the stick angle agrees with it and
        // gives a full-speed run on the ground, or turns around; both use the regular recovery
        // animation.
        if (Character.ANIM == "GrabDashOk")
        {
            if (Character._axisAngleActive && !Character.changeAnima)
            {
                if ((Character.direction < 0f && Character._axisAngle < -22.5f) || (Character.direction > 0f && Character._axisAngle > -22.5f))
                {
                    grabFullVel = true;
                }
                else
                {
                    Character.direction = Character.direction * -1f;
                    Character.directionRandy = Character.direction;
                    Character._randall.transform.localScale = new Vector3(Character.direction, 1f, 1f);
                }
            }
            else
            {
                Character.direction = Character.direction * -1f;
                Character.directionRandy = Character.direction;
                Character._randall.transform.localScale = new Vector3(Character.direction, 1f, 1f);
            }
            anim.SetBool("useRecoveryRegular", true);
        }
        if (Character.limitArea != null && Character.ANIM != "posesionGround")
        {
            Character.limitArea.SetActive(value: true);
            Character.limitArea.GetComponent<AreaLimite>().inGround();
        }
        // Looping FX from any phase are stopped and released, because they do not end on their
        // own.
        doImpulse = false;
        if (fxFaseS != null && fxFaseS.name.Contains("Loop"))
        {
            fxFaseS.GetComponent<efectoPelea>().DisabledAndRestart();
            fxFaseS = null;
        }
        if (fxFaseA != null && fxFaseA.name.Contains("Loop"))
        {
            fxFaseA.GetComponent<efectoPelea>().DisabledAndRestart();
            fxFaseA = null;
        }
        if (fxFaseR != null && fxFaseR.name.Contains("Loop"))
        {
            fxFaseR.GetComponent<efectoPelea>().DisabledAndRestart();
            fxFaseR = null;
        }
        Character.GolpeAirWithChangeDir = false;
        // An airborne attack that reached recovery without a freeze starts falling at its current
        // vertical speed; freezeInAirRecovery moves also fall when the floor rays see nothing.
        if (!Character.runningSharedFreeze && !anima.freezeInAirRecovery && Character.FASE == "recovery" && !Character.jumpFalling && !Character.isGrounded)
        {
            Character.timeJumpDw = Character.timeJumpDwOriginal;
            Character.DwSpeed = Character.DwSpeedOriginal;
            Character.endDown = false;
            if (Character.JumpDownCoroutine != null)
            {
                StopCoroutine(Character.JumpDownCoroutine);
            }
            Character.JumpDownCoroutine = StartCoroutine(Character.jumpDw(Character.velocity.y, -1f, true));
        }
        if (anima.freezeInAirRecovery && !Character.isGrounded && !Character.RaysFloorHit && !Character.jumpFalling)
        {
            Character.timeJumpDw = Character.timeJumpDwOriginal;
            Character.DwSpeed = Character.DwSpeedOriginal;
            Character.endDown = false;
            if (Character.JumpDownCoroutine != null)
            {
                StopCoroutine(Character.JumpDownCoroutine);
            }
            Character.JumpDownCoroutine = StartCoroutine(Character.jumpDw(Character.velocity.y, -1f, true));
        }
        Character.endActiveGolpe = false;
        Character.CancelHitToRecovery = false;
        canCancelToAirRecovery = false;
        if (Character.ContainsParam(anim, "CancelToJumpRecovery"))
        {
            anim.SetBool("CancelToJumpRecovery", false);
        }
        if (Character.isRecolector && !Character.reactionActive)
        {
            anim.SetLayerWeight(1, 1f);
        }
        // After an air hit with no follow-up, new air attacks are blocked for the remaining freeze
        // plus ten steps. Example: 0.5 total, 0.2 elapsed and a 0.02 step give 0.5.
        if (Hitio && !Character.changeAnima && !Character.isGrounded)
        {
            Character.NoGolpeInAir = true;
            float delayTime = Character.totalTimeFreeze - Character.currTimeFreeze + 10f * Time.fixedDeltaTime;
            StartCoroutine(Character.delayNewGolpe(delayTime));
        }
        // Hit flags are cleared so the next attack starts without a pending hit stop or strike.
        Character.hitStop = false;
        Character.preHitStop = false;
        Character.hitStrike = false;
        if (!Character.initParry)
        {
            anim.SetBool("FightActiveDash", false);
        }
        else
        {
            anim.SetBool("FightActiveDash", true);
        }
        // Dash moves end with DashActive off and initParry cleared; an airborne dash sets
        // rebotePorDash.
        if (Character.ANIM == "dash" || Character.ANIM == "dashDw" || Character.ANIM == "dashSpecial")
        {
            anim.SetBool("DashActive", false);
            Character.initParry = false;
            if (!Character.isGrounded)
            {
                Character.rebotePorDash = true;
            }
        }
        else if (Character.isGrounded)
        {
            // Run start after a dash grab. SpeedX is -50 times the facing, clamped to MaxSpeed,
            // and velocity.x is its negative. Example: facing 1 and MaxSpeed 12 give SpeedX -12
            // and velocity.x 12.
            if (grabFullVel)
            {
                Character.accActive = true;
                Character.decActive = false;
                Character.canRun = true;
                anim.SetFloat("FrameMotion", 0f);
                anim.SetFloat("SpeedMotion", 1f);
                Character._frameOut = 0;
                Character._frameLoop = 0;
                Character._frameIn = Character.framesStartRun + 1;
                Character.SpeedX = -50f * Character.direction;
                Character.SpeedX = Mathf.Clamp(Character.SpeedX, 0f - Character.MaxSpeed, Character.MaxSpeed);
                Character.velocity.x = 0f - Character.SpeedX;
            }
            else
            {
                Character.velocity.x = 0f;
                Character.SpeedX = 0f;
                anim.SetFloat("TypeMotion", 0f);
                anim.SetBool("LocomotionActive", false);
                anim.SetFloat("SpeedMotion", 0f);
                anim.SetFloat("FrameMotion", 0f);
                Character._frameIn = 0;
                Character._frameOut = 0;
                Character._frameLoop = 0;
                Character.accActive = false;
                Character.decActive = false;
            }
        }
        // Frame rounding can leave currF below tF when progress reaches 1; snapping it makes the
        // completed path below run.
        if (currTime == 1f && Character.currF < tF)
        {
            Character.currF = tF;
        }
        if (Character.spiderUnderGround)
        {
            Character.myHurtBox.GetComponent<hurtBox_a_randall>()._enabled = false;
        }
        else
        {
            Character.myHurtBox.GetComponent<hurtBox_a_randall>()._enabled = true;
        }
        // Invincible ranges may have disabled the hurt box, so it is restored by the underground
        // rule and IsInvencible is cleared.
        Character.IsInvencible = false;
        if (Character.ANIM == "especialOk")
        {
            Character.endEspecialOk();
        }
        if (Character.ANIM == "GrabSpider")
        {
            Character.direction = Character.direction * -1f;
        }
        // Three outcomes. A queued change plays the next key, if any remain. A connected grab
        // leaves FightActive untouched. Any other interruption, such as respawn, just clears
        // FightActive. Only an attack that reached tF takes the completed path.
        if (Character.currF != tF || Character.changeAnima || Character.hitGrab)
        {
            if (Character.changeAnima)
            {
                if (Character.keys.Count > 0)
                {
                    Character.playNewAnimArray();
                }
            }
            else if (!Character.hitGrab)
            {
                anim.SetBool("FightActive", false);
            }
        }
        else
        {
            // Completed attack: the key is removed, phases reset and charging ended. GrabAirOk
            // then jumps, with jumpEfective when attackerAction is 2 and a back-dash jump
            // otherwise. fierceAirPound crouches if it is on or near the floor.
            if (!Character.isGrounded && !Character.RaysFloorHit)
            {
                Character.getAngleJoystickFight(true);
            }
            bool doCrouch = false;
            bool doJump = false;
            if (Character.ANIM == "fierceAirPound" && (Character.isGrounded || Character.RaysFloorHit))
            {
                doCrouch = true;
            }
            if (Character.ANIM == "GrabAirOk")
            {
                doJump = true;
            }
            Character.removeKey(Character.ANIM);
            Character.resetFasesAnima();
            if (!Character.inGrabOfChango)
            {
                Character.hitGolpeInAir = false;
            }
            anim.SetBool("FightActive", false);
            Character.chargeEnd();
            if (doJump)
            {
                Character.SpeedX = 0f;
                Character.velocity.x = 0f;
                Character.endDown = false;
                Character.hitGolpeInAir = false;
                if (Character.attackerAction == 2)
                {
                    Character.jumpEfective(false, 0f, 0f);
                }
                else
                {
                    Character.Acceleration = Character.AccelerationRun;
                    Character.Deceleration = Character.DecelerationRun;
                    anim.SetFloat("TypeJump", 0f);
                    anim.SetFloat("FrameJumpUp", 0f);
                    anim.SetFloat("FrameJumpDw", 0f);
                    StartCoroutine(Character.jumpBackDash(Character.BackDashTimeUp, Character.BackDashJumpSpeed, Character.BackDashVelX));
                    Character.endDown = false;
                }
            }
            if (doCrouch && (Character.isGrounded || Character.RaysFloorHit || Character.RaysFloorHitUp))
            {
                anim.SetBool("CrouchActive", true);
                StartCoroutine(Character.crouchDw(true));
            }
        }
        // Energy-wave specials restart the delay bar's automatic refill once the attack ends.
        if (anima.NAME == "especialEnergyWave" && Character.IObj.barraDelayAccion != null)
        {
            Character.IObj.barraDelayAccion.StartAutoReplenish = true;
        }
        if (Character.name == "RandallCC")
        {
            RandallHUDFrame.Instance.ObjetoBarras.EndComboHit(anima.NAME);
        }
    }
}
