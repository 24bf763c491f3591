/*
 * Handles the character's ledge approach, ledge-grab timing, wall sliding, wall-slide turning and
 * jump dispatch. eventsJumps reads the jump, dash and stick input and filters it against combat,
 * dash and ledge state. It then calls jumpEfective, which picks either a ground, double, ledge,
 * spider or trampoline jump, or a wall (parkour or vertical) jump, and starts the matching jump
 * coroutine. Most routines are coroutines that step on WaitForFixedUpdate, advance their own timer
 * by Time.fixedDeltaTime, and usually stop early when respawnActive is set. They coordinate
 * through shared flags such as ledgeGrabbed, movingToLedgePos, cancelGrabbedTime, inFrenado,
 * DirInFrenadoActive and changeDirInFrenado, and through Animator parameters like TypeJump,
 * TypeCollision and FrameCollision.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public partial class randallCharacterController : MonoBehaviour {
    /// <summary>
    /// Slides the controller linearly from where it stands to an offset of posEnd over
    /// timeMoveToLedgePosition seconds, and writes a rising frame count to the animator float named
    /// by labelFrame. Once it arrives, it keeps counting frames until totFrames so the hang
    /// animation can finish.
    /// </summary>
    private IEnumerator moveToLedgePosition(Vector3 posEnd, float velXRandy, float velYRandy, float totFrames, string labelFrame) {
        // The target is pulled back against the facing direction, and z is flattened so that the
        // lerp and the distance test work only in the x/y plane.
        posEnd.x -= 0.62f * directionRandy;
        posEnd.z = 0;

        // The vertical drop depends on the ledge type: 2.35 for soloLedge, and about 1.907 (2 -
        // 0.0926) for every other type.
        if (tipoLedge == "soloLedge") {
            posEnd.y -= 2.35f;
        } else {
            posEnd.y -= 2 - 0.09259259f;
        }

        // posStart is captured once, so Lerp moves at a constant rate. With tFinal 0.2 and a 0.02
        // step, _time runs 0, 0.1, 0.2 … and reaches posEnd after roughly eleven fixed steps.
        Vector3 posStart = controller.transform.position;
        Vector3 posCurrent = controller.transform.position;

        posCurrent.z = 0;
        posStart.z = 0;

        float tStart = 0f;
        float tFinal = timeMoveToLedgePosition;

        // While this is true, eventsJumps refuses ledge climbs and most ledge jumps.
        movingToLedgePos = true;

        //ANIM ---------
        float _frames = 0f;

        // Vector3.Lerp clamps t to 0..1, and once tStart reaches tFinal the position is set to posEnd,
        // the distance becomes 0 and the loop ends. Releasing the ledge or a respawn stops it
        // earlier.
        while (ledgeGrabbed && Vector3.Distance(posEnd, posCurrent) > 0 && !respawnActive) {
            var _time = tStart / tFinal;
            posCurrent = Vector3.Lerp(posStart, posEnd, _time);
            // This snaps the position exactly onto posEnd so the distance test reaches 0 despite
            // float rounding.
            if (_time >= 1f) {
                posCurrent = posEnd;
            }
            controller.transform.position = posCurrent;

            // For as long as preventLedge stays set, every fixed step starts another
            // timerHitterLedgeRelease.
            if (ledgeGrabbed && preventLedge) {
                StartCoroutine(timerHitterLedgeRelease(0f, true));
            }

            // TypeLedge para optimizar ------
            anim.SetFloat(labelFrame, _frames);
            _frames++;
            //TypeLedge -----------

            tStart += Time.fixedDeltaTime;
            yield return new WaitForFixedUpdate();
        }

        // This is cleared whichever way the loop ended: arriving, releasing the ledge or a
        // respawn.
        movingToLedgePos = false;

        // Grabs become jumpable right away. For ledge types other than soloLedge and wallLedge,
        // timeGrabbedCancel then takes over this flag and may switch it off for a while.
        cancelGrabbedTime = true;
        if (tipoLedge != "soloLedge" && tipoLedge != "wallLedge") {
            StartCoroutine(timeGrabbedCancel());
        }

        // The frame counter continues from where the move stopped. For example, with totFrames 10
        // and 6 frames used while moving, 5 more are written (6 through 10).
        while (ledgeGrabbed && _frames < totFrames + 1) {
            anim.SetFloat(labelFrame, _frames);
            _frames++;
            yield return new WaitForFixedUpdate();
        }
    }

    /// <summary>
    /// Decides the climb speed while hanging. During the first timeBeforeCancelGrabLedge seconds, a
    /// positive vertical tendency gives a Fast climb and keeps jumps allowed. After that the climb
    /// is Slow and cancelGrabbedTime is false, which makes eventsJumps ignore the jump button. The
    /// loop ends after timeFullCancelGrabLedge seconds or when the grab ends.
    /// </summary>
    private IEnumerator timeGrabbedCancel() {
        float tStart = 0f;
        float tCancel = timeBeforeCancelGrabLedge;
        float tEnd = timeFullCancelGrabLedge;
        bool fxActive = false;

        while (ledgeGrabbed && tStart < tEnd && !respawnActive) {
            // Example: with tCancel 0.1 and tEnd 0.5, the first 0.1 s can be Fast, and the
            // remaining 0.4 s are Slow with jumps blocked.
            if (tStart < tCancel && tendenciaVelY == "positive") {
                typeLedgeClimb = "Fast";
                cancelGrabbedTime = true;// ESTO CAMBIA LA VELOCIDAD EN DONDE SUBE
            } else {
                typeLedgeClimb = "Slow";
                cancelGrabbedTime = false;//VELOCIDAD NORMAL DEL CLIP DE ARRIBA A ABAJO

                if (!fxActive) {
                    fxActive = true;
                }
            }

            tStart += Time.fixedDeltaTime;
            yield return new WaitForFixedUpdate();
        }

        // Jumping is re-enabled when the window ends, so the grab never stays locked.
        cancelGrabbedTime = true;
    }

    /// <summary>
    /// Waits tiempo seconds of scaled game time, checking once per frame, and then sets
    /// ledgeGrabbedTime. The flag is set even when a respawn cuts the wait short.
    /// </summary>
    private IEnumerator ledgeTimeGrab(float tiempo) {
        var newTime = Time.time + tiempo;

        while (Time.time < newTime && !respawnActive) {
            yield return 0;
        }

        ledgeGrabbedTime = true;
    }

    //PENALIZACION CUANDO TE VAS A LA PARED AL SOLTAR EL LEDGE SOLO
    private void penalizacionNormal() {
        // The push-back only applies when no rebound is already running, and only for corner and
        // wall ledges. It pushes away from the side given by the sprite's x scale.
        if (!reboteX) {
            if (tipoLedge == "cornerLedge" || tipoLedge == "wallLedge") {

                StartCoroutine(NoMoveSameDirection(_randall.transform.localScale.x, penaNormalTime, penaNormalImpulse));
            }
        }
    }

    /// <summary>
    /// Wall slide. This cancels any attack and zeroes horizontal speed. It then lets the character
    /// slide down, accelerating up to DwSpeed, for as long as it stays airborne against a wall with
    /// no jump, ledge, respawn, queued combat key or wall run. Afterwards it chooses how to fall
    /// away from the wall.
    /// </summary>
    private IEnumerator frenadoinWall(float dir) {
        cancelAnyGolpe();

        float tStart = 0f;
        float tEnd = timeFrenadoPared;

        SpeedX = 0;
        velocity.x = 0;
        inFrenado = true;
        float valStart = 0;
        float valChange = velMaxFrenado;

        float ease = 0f;

        changeDirInFrenado = false;
        velocity.y = -0.1f;

        DirInFrenadoActive = false;

        bool tryChangeDir = false;

        float totFrame = 0.1667f * FPS;

        int countCiclos = 0;
        bool cancelFrenado = false;

        // The sliding sound is skipped while climbing up from a ledge.
        if (audios != null && audiosActive && !uploadToFloorLedgeActive) {
            audios.playSound(audios._audioWallDeslice.nameAudio, true);
        }

        float _SpeedY = 0;
        float _limitSpeedY = DwSpeed;

        // This test matches the loop condition. If any part already fails on entry, the slide is
        // skipped and the exit logic below runs at once.
        if (!isGrounded && !jumpActive && !ledgeGrabbed && _newHitSidesFull && !changeDirInFrenado && !cancelFrenado && !anim.GetBool("RespawnActive") && keys.Count < 1 && !RunningOnWall) {

            while (!isGrounded && !jumpActive && !ledgeGrabbed && _newHitSidesFull && !changeDirInFrenado && !cancelFrenado && !anim.GetBool("RespawnActive") && keys.Count < 1 && !RunningOnWall) {

                // The sliding pose (TypeCollision 6) is forced unless a turn animation is running
                // or the wall-contact animation (1) is playing.
                if (!changeDirectionResbalonActive) {
                    if (anim.GetFloat("TypeCollision") != 1) {
                        anim.SetFloat("TypeCollision", 6f);
                    }
                }

                // Downward speed builds at a quarter of the general acceleration. For example,
                // with accY 50, AceleracionGeneral 1 and a 0.02 step, it drops 0.25 per step, so a
                // limit of 10 is reached after 40 steps.
                _SpeedY -= accY * Time.fixedDeltaTime * (AceleracionGeneral * 0.25f);

                if (_SpeedY < -_limitSpeedY) {
                    _SpeedY = -_limitSpeedY;
                }

                velocity.y = _SpeedY;

                //PARA SABER SI LOS PIES STAN EN "PARED" ASI PODEMOS PARKOUR
                if (_newHitSidesFull) {
                    // The slide only continues while one of the side hits is named "Pared". Any
                    // other surface ends the slide through cancelFrenado.
                    if (colisionNameUp == "Pared" || colisionNameDw == "Pared") {
                        canParkour = true;
                    } else {
                        canParkour = false;
                        cancelFrenado = true;
                    }
                } else {
                    canParkour = false;
                }

                // Pushing away from the wall starts the turn timer once. tryChangeDir stops it
                // from restarting every step. Letting go clears DirInFrenadoActive, which also
                // stops timeDelayChangeDirectionParkour.
                if (DirInFrenado != 0 && DirInFrenado != direction && !_thisIsAnEnemy) {
                    if (!changeDirectionResbalonActive) {
                        if (!AcomodoInWallAnimaActive) {
                            DirInFrenadoActive = true;
                            if (!tryChangeDir) {
                                stopMyAnima = true;
                                changeDirectionResbalonActive = true;
                                StartCoroutine(timeDelayChangeDirectionParkour());
                            }
                            tryChangeDir = true;
                        }
                    }
                } else {
                    tryChangeDir = false;
                    DirInFrenadoActive = false;
                }

                // Facing is pinned to the wall side on every step, so input cannot turn the
                // character mid-slide.
                direction = dir;

                tStart += Time.fixedDeltaTime;
                yield return new WaitForFixedUpdate();
            }
        }

        cancelFrenado = false;

        stopMyAnima = true;

        bool jumpingDown = false;

        inFrenado = false;

        // On landing, the side hit is cleared so a new slide doesn't start from a stale wall
        // contact.
        if (isGrounded) {
            _newHitSidesFull = false;
        }

        // PARA EL JUMP DOWN EN CASO DE QUE SOLO SE CAYENDO POR FALTA DE PARED
        if (!jumpActive) {
            canParkour = false;
            if (!RunningOnWall) {
                anim.SetBool("WallCollisionActive", false);
            }
            if (!isGrounded && !RunningOnWall) {
                // A held turn away from the wall falls with TypeJump 5, using the magnitude of the
                // current vertical speed.
                if (DirInFrenadoActive && DirInFrenado != 0) {
                    anim.SetFloat("TypeJump", 5f);
                    jumpingDown = true;

                    if (jumpDown != null) {
                        StopCoroutine(jumpDown);
                    }

                    jumpDown = StartCoroutine(jumpDw(Mathf.Abs(velocity.y), -1f, false));
                } else {
                    anim.SetFloat("TypeJump", 0f);
                    jumpingDown = true;

                    float vel = velocity.y;
                    // If the wall ran out while vertical speed was almost zero, the fall is kicked
                    // to -25. For example, -0.2 becomes -25, while -4 is kept.
                    if (!_newHitSidesFull && velocity.y >= -0.3 && velocity.y <= 0.3) {
                        velocity.y = -25;
                    }

                    if (jumpDown != null) {
                        StopCoroutine(jumpDown);
                    }

                    jumpDown = StartCoroutine(jumpDw(velocity.y, -1f, false));
                }
            } else {
                // Grounded or wall-running: a neutral fall (TypeJump 1) starting from zero speed.
                anim.SetFloat("TypeJump", 1f);
                jumpingDown = true;

                if (jumpDown != null) {
                    StopCoroutine(jumpDown);
                }

                jumpDown = StartCoroutine(jumpDw(0, -1f, false));
            }
        }

        DirInFrenadoActive = false;
    }

    //PROVIENE DE frenadoinWall
    private IEnumerator timeDelayChangeDirectionParkour() {
        float tStart = 0f;
        float tEnd = timeChangeDirectionInResbalon;

        int _frame = 0;

        // Coming out of the contact animation, the frame is mirrored so the turn continues from
        // the same pose. For example, FrameCollision 3 starts the turn at frame 7.
        if (anim.GetFloat("TypeCollision") == 1) {
            //arribamos al valor
            _frame = 10 - (int)anim.GetFloat("FrameCollision");
        }

        anim.SetFloat("TypeCollision", 4);
        anim.SetFloat("FrameCollision", _frame);

        while (tStart < tEnd && DirInFrenadoActive && inFrenado && !respawnActive) {
            changeDirectionResbalonActive = true;

            anim.SetFloat("FrameCollision", _frame);

            if (_frame < 10) {
                anim.SetFloat("TypeCollision", 4);
                _frame++;
            } else {
                anim.SetFloat("TypeCollision", 2);
            }

            tStart += Time.fixedDeltaTime;
            yield return new WaitForFixedUpdate();
        }
        changeDirectionResbalonActive = false;

        // This is reached only when the full time elapsed. An early exit means the player stopped
        // pushing, the slide ended or a respawn happened.
        if (tStart >= tEnd) {
            changeDirInFrenado = true;
        } else {
            StartCoroutine(noChangeDirWallAnim(_frame));
        }
    }
    //PROVIENE DE timeDelayChangeDirectionParkour
    private IEnumerator noChangeDirWallAnim(int _frameStart = 0) {
        float tStart = 0f;
        float tEnd = 0f;

        anim.SetFloat("TypeCollision", 1);

        int _frame = 10 - _frameStart;

        // The duration gives one 60 Hz frame for each remaining frame, plus one. For example,
        // _frameStart 7 gives frame 3 and tEnd = 8/60 ≈ 0.133 s.
        tEnd = ((11 - _frame) / 60f);

        while (tStart < tEnd && !changeDirectionResbalonActive && !respawnActive) {
            anim.SetFloat("FrameCollision", _frame);
            anim.SetFloat("TypeCollision", 1);

            if (_frame < 10) {
                _frame++;
            }

            tStart += Time.fixedDeltaTime;
            yield return new WaitForFixedUpdate();
        }

        anim.SetFloat("TypeCollision", 6f);
    }

    /// <summary>
    /// Airborne push-back penalty. Horizontal speed eases from velX down to 0 over tiempo seconds,
    /// always opposite to dir. During the push the wall hitter collider is off and parkour is
    /// blocked. Landing or a respawn ends it early. The collider and speeds are restored afterwards
    /// in either case.
    /// </summary>
    private IEnumerator NoMoveSameDirection(float dir, float tiempo, float velX) {
        float tStart = 0f;
        float tEnd = tiempo;

        float valStart = velX;
        float valChange = 0;

        SpeedX = 0;
        velocity.x = 0;

        float ease = valStart;

        reboteX = true;
        hitterWall.GetComponent<Collider>().enabled = false;//PENALIZACION POR RECOVERY
        canParkour = false;

        // The vertical and parkour impulse counters are reset, so the wall jumps that follow start
        // fresh.
        someJumpVert = false;
        parkImpulse = false;
        vertImpulse = false;
        countPV = 0;

        while (tStart < tEnd && !isGrounded && !respawnActive) {
            ease = easeTypes.easeOutQuad(tStart, valStart, valChange - valStart, tEnd);
            // The sign is the opposite of dir, so a character facing right (dir 1) is pushed left.
            velocity.x = ease * -dir;
            SpeedX = ease * -dir;

            // These are reapplied on every step so they hold for the whole penalty.
            reboteX = true;
            canParkour = false;

            tStart += Time.fixedDeltaTime;
            yield return new WaitForFixedUpdate();
        }

        hitterWall.GetComponent<Collider>().enabled = true;
        SpeedX = 0;
        velocity.x = 0;
        reboteX = false;
    }

    public void NoGravity() {
        pauseGravity = true;
    }

    public void NoVelocity() {
        SpeedX = 0;
        velocity.x = 0;
        velocity.y = 0;
    }

    /// <summary>
    /// Drops all jump and parkour states. cancelDirection stays set until jumpEfective clears it on
    /// the next jump.
    /// </summary>
    public void NoDirection() {
        canParkourTime = false;
        cancelDirection = true;
        jumpFalling = false;
        jumpParkour = false;
        releaseJumpActive = false;
        jumpActive = false;
    }

    /// <summary>
    /// Briefly shows iconNoAction as feedback for a refused action, then hides it by setting alpha
    /// to 0. quitNoActionActive lets jumpEfective restart it.
    /// </summary>
    private IEnumerator quitNoAction() {
        float tStart = 0;
        float tEnd = 0.33333334f;

        iconNoAction.GetComponent<SpriteRenderer>().color = new Color(255, 255, 255, 1);
        quitNoActionActive = true;

        while (tStart < tEnd) {
            iconNoAction.GetComponent<SpriteRenderer>().color = new Color(255, 255, 255, 1);
            tStart += Time.fixedDeltaTime;
            yield return new WaitForEndOfFrame();
        }
        quitNoActionActive = false;
        iconNoAction.GetComponent<SpriteRenderer>().color = new Color(255, 255, 255, 0);
    }

    /// <summary>
    /// Runs a chain of guards that can refuse the jump, then takes one of two branches. The first
    /// branch covers possession, grounded, inverted-ground, double, trampoline and non-parkour
    /// ledge jumps. The second covers wall jumps, either vertical or parkour away from the wall.
    /// </summary>
    public void jumpEfective(bool IsTrampoline = false, float var1 = 0, float var2 = 0) {
        // No jump is allowed while a wall-slide turn is pending or has just been confirmed.
        if (DirInFrenadoActive || changeDirInFrenado) {
            return;
        }

        if (GameMapController.Instance.IsRandallOnTeleporter) {
            return;
        }

        bufferNewJump = false;

        if (!jumpActive && !canParkour && !canParkourTime) {
            drawRaysWallCollision();
        }

        if (uploadToFloorLedgeActive) {//SALTAR EN ANIMACIÓN SUBIENDO AL PISO DESDE EL LEDGE
            return;
        }
        if (recoveryNoCancelable) {
            return;
        }

        if (isSpider && spiderUnderGround) {
            return;
        }

        // When held by the chango, only the object named RandallCC can break free by jumping, and
        // only if a parkour or rise jump is possible.
        if (inGrabOfChango) {
            if (gameObject.name == "RandallCC") {
                if (!canParkour && !canParkourRise) {
                    return;
                }
                inGrabOfChango = false;
            } else {
                return;
            }
        }


        bool isJumpFromSpiderOut = false;
        if (inGrabOfSpider) {
            if (!randyIsSpider) {// SI RANDALL NO TIENE EL INTERRUPTOR PRESIONADO
                return;
            }

            // If the tope says jumping is not allowed, the icon flashes and the jump is refused.
            // Because the coroutine was started by name, the string form of StopCoroutine can stop
            // it.
            if (tope != null && !tope.GetComponent<TopeRandallSpiderJump>().canJump) {
                if (iconNoAction != null) {
                    if (quitNoActionActive) {
                        StopCoroutine("quitNoAction");
                    }
                    StartCoroutine("quitNoAction");
                }
                return;
            }
            // Leaving the spider restores the hurtbox, animator scale and flags.
            // isJumpFromSpiderOut later selects the spider jump speed and the dust effect.
            myHurtBox.GetComponent<hurtBox_a_randall>()._enabled = true;
            randyIsSpider = false;
            inGrabOfSpider = false;
            anim.SetBool("InteraccionSpider", false);
            anim.transform.localScale = Vector3.one;
            Spider = null;
            isJumpFromSpiderOut = true;
        }

        bufferNewJump = false;

        if (uploadToFloorLedgeActive) {
            return;
        }

        if (reactionActive) {
            return;
        }

        // PARAR CICLO PARA SALTAR ANDO SOBRE UNA PLATA FORMA CAIDA
        if (_platformTransform != null && _platformTransform.name == "ParedPlataforma") {
            if (isGrounded || isGroundedInverted || raysFloorHit) {
                if (!ledgeGrabbed && Mathf.Abs(_axisAngle) > 157.5f && _axisAngleActive && stateRandall != State.Fighting) {//ESTE IF MANTIENE LA ANIMACIÓN
                    if (!_fallingPlatformCrouch) {
                        _fallingPlatformCrouch = true;
                        StartCoroutine("fallingPlatformCrouch");
                    }
                    return;
                }
            }
        }

        bool isJumpByTramp = false;
        if ((_platformTransform != null && _platformTransform.name == "Trampoline") || IsTrampoline) {
            isJumpByTramp = true;
        }

        // In this condition && binds inside each group. A double jump is allowed only while
        // JumpCounter < jumpsDisponibles and no wall jump is possible.
        if (randyInPosesion || isGrounded || isGroundedInverted || (CanDoubleJump && JumpCounter < jumpsDisponibles && !canParkour) || (isJumpByTramp || (ledgeGrabbed && !canParkour))) {
            float _jumpSpeed = jumpSpeed;
            float _timeMinJumpUp = timeMinJumpUp;

            if (ledgeGrabbed) {
                if (audios != null && audiosActive) { audios.playSound(audios._audioJumpLedge.nameAudio, true); }
            } else {
                if (audios != null && audiosActive) { audios.playSound(audios._audioJump.nameAudio, true); }
            }
            // A ground jump resets the multiplier. Each air jump lowers it by
            // percentDecVelMultiplesJumps, down to a floor of 0.01. For example, with 0.2 and
            // jumpSpeed 20, the first air jump uses 16 and the second uses 12.
            if (isGrounded) {
                JumpCounter = 0;
                valPercentJumpCounter = 1;
                if (fxLista != null) {//Poner poof!!!
                    _fxDeLista = PoolFXManager.Instance.GetPooledObject(fxLista._FxJump.nameFx);
                    if (_fxDeLista != null) {
                        _fxDeLista.transform.position = transform.position;
                        _fxDeLista.transform.localScale = _randall.transform.localScale;
                        _fxDeLista.SetActive(true);
                    }
                }
            } else if (CanDoubleJump) {
                
                JumpCounter++;
                valPercentJumpCounter -= percentDecVelMultiplesJumps;

                if (valPercentJumpCounter < 0.01f) {
                    valPercentJumpCounter = 0.01f;
                }

                _jumpSpeed *= valPercentJumpCounter;
                _timeMinJumpUp *= valPercentJumpCounter;
            }

            anim.SetBool("WallCollisionActive", false);

            countPV = 0;

            cancelDirection = false;
            pauseGravity = false;

            if (ledgeGrabbed) {
                StartCoroutine(ledgeEnabledFn(0.08334f));
                anim.SetFloat("TypeJump", 4f);
            } else {
                anim.SetFloat("TypeJump", 0f);
            }

            //DISPATCH NEW JUMP
            if (isLavaman) {
                anim.SetFloat("TypeJump", 3f);
            }
            ledgeGrabbed = false;
            anim.SetBool("LedgeGrabbed", false);

            float new_dirY = 1;

            // Against a ceiling ("Above"), direction -1 is passed, and only jumpMinero uses it.
            if (collisionType == "Above" || collisionType == "Above +") {
                new_dirY = -1;
            }

            isGrounded = false;
            isGroundedInverted = false;
            jumpFalling = false;
            releaseJumpActive = false;
            jumpActive = true;
            stopUpJump = false;

            Acceleration = AccelerationJump;
            Deceleration = DecelerationJump;

            // The minero starts at zero speed because jumpMinero builds its vertical speed itself.
            if (!isJumpFromSpiderOut) {
                //Jump Efectivo
                if (!isMinero) {
                    velocity.y = _jumpSpeed;
                } else {
                    velocity.y = 0;
                }
            } else {
                velocity.y = jumpSpeedInteracionFisicaSpider;

                //SE hizo esto para evitar el error de que no jala si eres hijo del padre (activo el padre y luego yo)
                GameObject FX_jump_spider = Instantiate(Resources.Load("EfectoPolvito", typeof(GameObject))) as GameObject;
                // The dust effect is parented to the character's parent, not to the character, so
                // it stays where it was spawned.
                FX_jump_spider.transform.parent = transform.parent;

                Vector3 _posTemp = controller.transform.position;

                _posTemp.y = _posTemp.y + 1.5f;
                _posTemp.x += 0.5f * direction;

                FX_jump_spider.transform.position = _posTemp;
            }

            timeActivity = 0f;
            restartTime = false;

            typeOfJump = "Normal";

            // The jump coroutine is chosen in priority order: minero, then spider exit, then
            // shared jump (time and speed scaled by percentJumpUpShared), then the regular jump
            // with the double-jump-scaled values.
            if (isMinero) {
                StartCoroutine(jumpMinero(new_dirY));
            } else if (isJumpFromSpiderOut) {
                if (iconExAction != null) {
                    iconExAction.SetActive(false);
                }

                StartCoroutine(jumpUp(
                    timeJumpInteraccionFisicaSpider,
                    jumpSpeedInteracionFisicaSpider,
                    jumpSpeedInteracionFisicaSpider
                ));
            } else if (jumpUpShared) {
                velocity.y = _jumpSpeed * percentJumpUpShared;

                StartCoroutine(jumpUp(
                    timeJumpUp * percentJumpUpShared,
                    timeJumpUp * percentJumpUpShared,
                    jumpSpeed * percentJumpUpShared
                ));
            } else {
                StartCoroutine(jumpUp(
                    timeJumpUp,
                    _timeMinJumpUp,
                    _jumpSpeed
                ));
            }
        } else if (canParkour ||//SECCION "PERMITE EXECUTAR SALTO EN WALL
                (ledgeGrabbed && !movingToLedgePos && (gameObject.name == "RandallCC" || (_myBotController != null && _myBotController.CanPerformParkour))) &&
                !jumpUpShared) {

            cancelDirection = false;
            pauseGravity = false;

            ledgeGrabbed = false;
            stopUpJump = false;
            jumpFalling = false;
            canParkour = false;
            canParkourRise = false;
            jumpParkourVertical = false;

            someJumpVert = false;

            bool isVerticalJump = false;

            // A vertical wall jump needs the stick inside the angle window on the wall side:
            // facing right, between -angleParkVer_LI and angleParkVer_LS; facing left, the mirror
            // of that. It also needs an active stick, no vertical jump used yet (countPV < 1) and
            // no parkour impulse.
            if ((_axisAngle > -angleParkVer_LI && _axisAngle < angleParkVer_LS && _randall.transform.localScale.x > 0) ||
                (_axisAngle < angleParkVer_LI && _axisAngle > -angleParkVer_LS && _randall.transform.localScale.x < 0)) {

                if (_axisAngleActive && countPV < 1 && !canParkImpulse) {

                    isVerticalJump = true;

                    JumpCounter = 0;
                    valPercentJumpCounter = 1;

                    anim.SetBool("WallCollisionActive", false);
                    anim.SetBool("LedgeGrabbed", false);

                    dirParkour = _randall.transform.localScale.x;

                    someJumpVert = true;

                    SpeedX = 0;
                    velocity.x = 0;

                    // Without canVertImpulse, isVerticalJump is still true here, so neither this
                    // impulse nor the parkour jump below starts.
                    if (canVertImpulse) {
                        if (audios != null && audiosActive) { audios.playSound(audios._audioJumpVertical.nameAudio, true); }

                        restartVarsForNewParkour();

                        typeOfJump = "Vertical";

                        jumpActive = true;
                        jumpParkour = true;
                        // countPV blocks a second vertical jump until a parkour jump, a landing
                        // reset or NoMoveSameDirection sets it back to 0.
                        countPV++;

                        vertImpulse = true;

                        hitterWall.GetComponent<Collider>().enabled = false;

                        showFXRandall("FX3-Vertical", 1, 1);

                        StartCoroutine(ledgeEnabledFn(0.08334f));
                        anim.SetFloat("TypeJump", 2);
                        anim.SetFloat("FrameJumpUp", 1);

                        // The vertical impulse starts at 2.5 times the parkour jump speed.
                        velocity.y = jumpSpeedParkour * 2.5f;

                        StartCoroutine(jumpUp(timeJumpUpImpul, jumpSpeedImpul + 1f, jumpSpeedImpul));
                    }
                }
            }

            if (!isVerticalJump) {
                JumpCounter = 0;
                valPercentJumpCounter = 1;

                anim.SetBool("WallCollisionActive", false);
                anim.SetBool("LedgeGrabbed", false);

                if (audios != null && audiosActive) { audios.playSound(audios._audioJumpParkour.nameAudio, true); }

                restartVarsForNewParkour();

                jumpActive = true;
                jumpParkour = true;

                typeOfJump = "Parkour";

                // A parkour jump goes away from the wall, so the direction is the opposite of the
                // current facing.
                dirParkour = (_randall.transform.localScale.x * -1);

                someJumpVert = false;

                parkImpulse = false;
                vertImpulse = false;
                countPV = 0;

                anim.SetFloat("TypeJump", 1f);

                velocity.y = jumpSpeedParkour;

                StartCoroutine(jumpUp(timeJumpParkourUp, timeMinJumpParkourUp, jumpSpeedParkour));
            }

            if (!someJumpVert) {
                countPV = 0;
            }

            // Fallback for a zero x scale, so that facing is never set to 0.
            if (dirParkour == 0) {
                dirParkour = direction * -1;
            }

            Acceleration = AccelerationJump;
            Deceleration = DecelerationJump;

            // The new facing is applied here: a vertical jump keeps facing the wall, and a parkour
            // jump turns away from it.
            _randall.transform.localScale = new Vector3(dirParkour, _randall.transform.localScale.y, 1);
        }
    }

    /// <summary>
    /// Handles jump input each frame. A jump pressed during a wall impulse is buffered as
    /// _dispatchNewJump. Releasing the button cuts the rise through stopUpJump. A press is filtered
    /// through combat, dash, hop and ledge rules before it reaches jumpEfective.
    /// </summary>
    private void eventsJumps() {
        if (bufferNewJump) {//SI HABIA UN BOTON DISPONIBLE
            if (parkImpulse || vertImpulse) {//SI YA YA HABIA SALTADO
                if (jumpActive && (IObj.ButtonValueDown_jump)) {
                    _dispatchNewJump = true;
                }
            }
        }

        if (_dispatchNewJump && IObj.ButtonValueUp_jump) {
            _stopDispatchJump = true;
        }

        if (IObj.ButtonValueUp_jump) {
            stopUpJump = true;
            drawRaysWallCollision();
        }

        if (IObj.ButtonValueDown_jump) {
            _stopDispatchJump = false;

            if (reactionActive || hitStop || hitGrab) {
                return;
            }

            // Queued combat keys block jumping, except during a dash-down recovery.
            if (keys.Count > 0 && !dashDwRecovery) {
                return;
            }

            if (reboteX) {
                return;
            }

            // A partly pressed dash axis (any nonzero value above -0.8) on the ground, with no
            // queued keys, becomes a hop attack if one is defined. For example, 0.3 and -0.5
            // qualify, but -0.9 does not.
            if (IObj.AxisRawDash > -0.8f && IObj.AxisRawDash != 0f && keys.Count < 1) {
                if (isGrounded) {
                    PeleaReacciones.ClassGolpe GOLPE_HOP_DASH = searchGolpePR("hop");

                    if (GOLPE_HOP_DASH != null) {
                        Golpes.Add(GOLPE_HOP_DASH.NAME);
                        keys.Add(GOLPE_HOP_DASH.NAME);
                        StartCoroutine(_fightComponent.framesFight(GOLPE_HOP_DASH, 0f, true));
                        anim.SetBool("hopActive", true);
                        startHop();
                        return;
                    }
                }
            }

            // Jump together with dash never jumps. It can only start a ground dash, and only when
            // no attack phase or animation is running.
            if (IObj.ButtonValueDown_dash || newAxisDash) {
                if (hitGrab) {
                    return;
                }

                if (ANIM == "dash" && !canLinkDash) {
                    return;
                }

                if (ANIM == "dashDw") {
                    return;
                }

                if (btnJabActive) {
                    return;
                }

                if (isGrounded || raysFloorHit) {
                    PeleaReacciones.ClassGolpe GOLPE_AIR_DASH = searchGolpePR("dash");

                    if (FASE_CANCEL == string.Empty && FASE == string.Empty && ANIM == string.Empty && GOLPE_AIR_DASH != null) {
                        restartTime = false;
                        timeActivity = 0;
                        dashIn();
                    }
                    return;
                }

                return;
            }

            isJumpFromLedgeSolo = false;

            if (ledgeGrabbed) {// SEGURIDAD DE SALTAR PEGADO A LEDGE

                // Pushing the stick past angleLedgeRelease_L lets go of the ledge instead of
                // jumping.
                if (Mathf.Abs(_axisAngle) > angleLedgeRelease_L) {
                    newAxisFire1Release = false;
                    preventLedge = false;
                    StartCoroutine(ledgeEnabledFn(0.1667f));
                    StartCoroutine(timerHitterLedgeRelease(0f, true));

                    return;
                }

                // This is false during timeGrabbedCancel's slow phase, so the press is ignored.
                if (!cancelGrabbedTime) {
                    return;
                }

                // Platform ledge: with no stick input, or with the stick at 22.5° or more toward
                // the facing side, the character climbs up if hitterLedgeCode allows it. The
                // neutral band and the away side fall through to a normal jump once the move to
                // the ledge has finished.
                if (tipoLedge == "platformLedge") {
                    if (!_axisAngleActive) {
                        if (hitterLedgeCode.puedeSubir && !movingToLedgePos) {
                            StartCoroutine(uploadToFloorLedge());
                            hitterLedgeCode.puedeSubir = false;
                        }
                        return;
                    } else if ((_axisAngle >= 22.5f && _randall.transform.localScale.x > 0) || (_axisAngle <= -22.5f && _randall.transform.localScale.x < 0)) {
                        if (hitterLedgeCode.puedeSubir && !movingToLedgePos) {
                            StartCoroutine(uploadToFloorLedge());
                            hitterLedgeCode.puedeSubir = false;
                        }
                        return;
                    } else if (_axisAngle >= -22.5f && _axisAngle <= 22.5f) {
                        if (movingToLedgePos) {
                            return;
                        }
                    } else if ((_axisAngle > 22.5f && _randall.transform.localScale.x < 0) || (_axisAngle < -22.5f && _randall.transform.localScale.x > 0)) {
                        if (movingToLedgePos) {
                            return;
                        }
                    }
                } else if (tipoLedge == "cornerLedge") {
                    if (!_axisAngleActive) {
                        if (hitterLedgeCode.puedeSubir && !movingToLedgePos) {
                            StartCoroutine(uploadToFloorLedge());
                            hitterLedgeCode.puedeSubir = false;
                        }
                        return;
                    } else if ((_axisAngle >= 22.5f && _randall.transform.localScale.x > 0) || (_axisAngle <= -22.5f && _randall.transform.localScale.x < 0)) {
                        if (hitterLedgeCode.puedeSubir && !movingToLedgePos) {
                            StartCoroutine(uploadToFloorLedge());
                            hitterLedgeCode.puedeSubir = false;
                        }
                        return;
                    } else if (_axisAngle >= -22.5f && _axisAngle <= 22.5f) {
                        if (hitterLedgeCode.puedeSubir && !movingToLedgePos) {
                            StartCoroutine(uploadToFloorLedge());
                            hitterLedgeCode.puedeSubir = false;
                        }
                        return;
                    } else if ((_axisAngle > 22.5f && _randall.transform.localScale.x < 0) || (_axisAngle < -22.5f && _randall.transform.localScale.x > 0)) {
                        if (!movingToLedgePos) {
                            canParkour = true;
                        } else {
                            return;
                        }
                    }
                } else if (tipoLedge == "wallLedge") {
                    if (!movingToLedgePos) {
                        canParkour = true;
                    } else {
                        return;
                    }
                } else if (tipoLedge == "soloLedge") {
                    if (movingToLedgePos) {
                        return;
                    }

                    isJumpFromLedgeSolo = true;
                }
            }

            //FUNCIONAMIENTO PARA ESPERAR A QUE TERMINE DE SALTAR
            if (gameObject.name != "RandallCC" && jumpActive) {
                return;
            }

            //SALTAR
            jumpEfective();

            //jump down
            if (colWallRise && !isGrounded && !canParkour) {//Solo para cuando me voy al vacio en contra de la pared
                if (jumpActive || stopUpJump) {
                    StartCoroutine(delayJump());
                }
            }
        }
    }

    /// <summary>
    /// Waits 1/30 s (two fixed steps at a 0.02 step). If no jump has started by then and a wall is
    /// still touched, it tries jumpEfective again.
    /// </summary>
    private IEnumerator delayJump() {
        float tStart = 0f;
        float tEnd = 1f / 30f;

        drawRaysWallCollision();

        while (tStart < tEnd && !respawnActive) {
            tStart += Time.fixedDeltaTime;
            yield return new WaitForFixedUpdate();
        }

        if (!jumpActive) {
            if (colWall || colWallRise) {
                if (!respawnActive) {
                    jumpEfective();
                }
            }
        }
    }

    private void restartVarsForNewParkour() {
        canParkourTime = false;
    }

    /// <summary>
    /// Detaches the character's grandparent platform container. RandallCC is left with none, while
    /// an initialized enemy goes back to its own MyParent.
    /// </summary>
    public void releasePlatform() {
        platIgnoringInCrouch = 0;
        if (gameObject.name == "RandallCC") {
            transform.parent.parent = null;
            plataformContainer = null;
        } else if (IObj.GetComponent<EnemyStateControllerBase>().EnemigoInicializado) {
            transform.parent.parent = IObj.GetComponent<EnemyStateControllerBase>().MyParent;
            plataformContainer = IObj.GetComponent<EnemyStateControllerBase>().MyParent;
        }
    }

    /// <summary>
    /// Minero jump. Instead of a jump impulse, speed accumulates from velInit in its sign's
    /// direction. A positive velInit flips the sprite upside down and accelerates upward until an
    /// "Above" hit. A negative one accelerates downward until a "Below" hit. A reaction, an in-air
    /// hit or endDown also ends it.
    /// </summary>
    private IEnumerator jumpMinero(float velInit) {
        raysFloor();

        bool up = true;

        velocity.y = 0;
        float _SpeedY = velInit;

        bool cancelUp = false;

        if (velInit > 0) {
            _randall.transform.localScale = new Vector3(direction, -1, 1);
        } else {
            _randall.transform.localScale = new Vector3(direction, 1, 1);
        }

        int _frame = 0;

        while (!cancelUp) {
            if (!hitStop && !hitGrab) {
                if (velInit > 0) {
                    // For example, velInit 1, accY 50, AceleracionGeneral 1 and a 0.02 step add 1
                    // per step: 2, 3, 4 …
                    _SpeedY += accY * Time.fixedDeltaTime * (AceleracionGeneral);
                    accActiveY = true;
                    decActiveY = false;
                    jumpActive = true;

                    if (collisionType == "Above" || collisionType == "Above +") {
                        cancelUp = true;
                    }
                } else {
                    _SpeedY -= accY * Time.fixedDeltaTime * (AceleracionGeneral);
                    accActiveY = true;
                    decActiveY = false;
                    jumpActive = true;

                    if (collisionType == "Below") {
                        cancelUp = true;
                    }
                }

                _frame++;
            } else {
                // During hit stop or grab, _SpeedY is left unchanged, and the assignment below
                // restores it, so the speed holds still.
                velocity.y = 0;
            }

            // An in-air hit or endDown zeroes the speed and ends the jump at once.
            if (hitGolpeInAir || endDown) {
                velocity.y = 0;
                _SpeedY = 0;
                cancelUp = true;
            }

            // TypeLedge para optimizar ------
            anim.SetFloat("FrameJumpUp", _frame);
            anim.SetFloat("JumpUpDown", 0);
            //TypeLedge -----------

            velocity.y = _SpeedY;

            if (reactionActive) {
                cancelUp = true;
            }

            yield return new WaitForFixedUpdate();
        }

        // The loop can only exit with cancelUp set, so the jump flags are always cleared here.
        if (cancelUp) {
            jumpActive = false;
            jumpFalling = false;
        }
        cancelUp = false;
    }
}
