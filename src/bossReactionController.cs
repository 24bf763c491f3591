/*
 * Plays a boss's hit reaction by stepping Animator floats once per physics step. initReaction
 * records the type and hit-stop time, makes the body invincible and starts reaction. reaction
 * waits out the hit stop, then runs either a single low phase with a pushback, or hard phases: in,
 * a hold, and out. It then clears the body controller's reaction flags, re-enables the hurtbox and
 * starts TimeNoHit, which lifts invincibility a few frames later.
 */
using UnityEngine;
using System.Collections;

//Class controladora de las reacciones del boss
/*********************************REACCIONES EN BOSS**********************
* LOW   DAMAGE =LowDamageTotalFrames
* HARD IN       =HardDamageInTotalFrames  --FASE 0
* HARD LOOP(En este caso no es loop por frames, es tiempo) =secondsHardDamageLoop SEGUNDOS --FASE 1
* HARD OUT      =HardDamageOutTotalFrames --FASE 2
* 
 * '_isLowHardReaction' indica que tipo de reaccion debe recibir el boss (0 = LOW, distinto de 0 = HARD)
 * las fases solo son usadas en las reacciones HARD
 * */
public class bossReactionController : MonoBehaviour
{


    //Propieades que se setean desde el editor de unity, indican valores de frames para las reacciones
    public float LowDamageTotalFrames;
    public float HardDamageInTotalFrames;
    public float HardDamageOutTotalFrames;
    public float xSpeedReaction;
    public float ReactionMovementFrames;
    public float secondsHardDamageLoop;

    /* Audio datas */
    private audiosLista soundPlayer;
    public string LowDamageSound = string.Empty;
    public string HardDamageInSound = string.Empty;
    public string HardDamageLoopSound = string.Empty;
    public string HardDamageOutSound = string.Empty;
    public int invincibleFramesLow = 5;
    public int invincibleFramesHard = 10;

    private randallCharacterController bodyController;
    private bool _doingReaction;
    public bool ReactivateBossExternally;
    private bool _reactivateBoss;
    private float _hitStopTime;
    /// <summary>
    /// Zero selects the low reaction; any other value selects hard. The value is also fed to the
    /// Animator as TypeReactionGround.
    /// </summary>
    private float _isLowHardReaction;

    /*************** UNITY ***************/
    public bool DoingReaction { get { return _doingReaction; } }
    public bool ReactivateBoss { set { _reactivateBoss = value; } }

    void Start()
    {
        bodyController = GetComponent<randallCharacterController>();
        soundPlayer = GetComponent<audiosLista>();
    }

    public void initReaction(float isLowHardReaction, float hitStopTime)
    {
        // Only hard reactions set _doingReaction, so only they block new calls. A low reaction can
        // be started again while one is still running.
        if (_doingReaction) { return; }
        bodyController.IsInvencible = true;
        if (isLowHardReaction != 0)
        {
            _doingReaction = true;
        }
        _hitStopTime = hitStopTime;
        _isLowHardReaction = isLowHardReaction;
        StartCoroutine("reaction");

    }

    private IEnumerator movement()
    {
        float frames = 0;
        // Pushes away from the facing direction. For example, a speed of 5 for 10 frames at a 0.02
        // s fixed step moves 5·0.02·10 = 1 unit.
        float direction = bodyController.direction * -1;

        Vector3 position = bodyController.transform.localPosition;
        Vector3 velocidad = new Vector3(xSpeedReaction * direction, 0, 0);
        CharacterController cc = bodyController.GetComponent<CharacterController>();

        while (frames < ReactionMovementFrames)
        {
            bodyController.NoVelocity();
            cc.Move(velocidad * Time.fixedDeltaTime);
            yield return new WaitForFixedUpdate();
            frames++;
        }
    }


    private void playSound(string sound)
    {
        if (soundPlayer != null && sound != string.Empty)
        {
            soundPlayer.playSound(sound, false);
        }
    }

    private IEnumerator reaction()
    {
        float seconds = 0;
        float frame = 0;
        float fase = 0;

        bodyController.anim.SetFloat("TypeReactionGround", _isLowHardReaction);
        bodyController.anim.SetFloat("FaseReactionBoss", fase);
        bodyController.anim.SetFloat("FrameReactionGround", frame);

        // Hit stop is counted in fixed steps before any animation frame advances. A hitStopTime of
        // 0 breaks at once, with no wait.
        while (true)
        {
            if (seconds >= _hitStopTime) { break; }
            yield return new WaitForFixedUpdate();
            seconds += Time.fixedDeltaTime;
        }




        if (_isLowHardReaction == 0)
        {
            //Movimiento de empuje
            StartCoroutine("movement");
            playSound(LowDamageSound);
            // Each physics step advances FrameReactionGround by one, so the Animator can map the
            // frame count onto its clip.
            while (frame < LowDamageTotalFrames)
            {
                yield return new WaitForFixedUpdate();
                frame++;
                bodyController.anim.SetFloat("FrameReactionGround", frame);
            }
        }
        else
        {
            playSound(HardDamageInSound);
            while (frame < HardDamageInTotalFrames)   //HARD REACTION IN //FASE 0
            {

                yield return new WaitForFixedUpdate();
                frame++;
                bodyController.anim.SetFloat("FrameReactionGround", frame);
            }
            playSound(HardDamageLoopSound);
            bodyController.anim.SetFloat("FaseReactionBoss", 1);//FASE 1, LOOP
            // The frame count is reset here so that the out phase counts from zero.
            frame = 0;

            seconds = 0;
            while (true)
            {
                // In external mode, the hold has no time limit and lasts until ReactivateBoss is
                // set true. The flag is consumed, so a value set before this phase ends the hold
                // on its first check.
                if (ReactivateBossExternally)
                {
                    if (_reactivateBoss)
                    {
                        _reactivateBoss = false;
                        break;
                    }
                    yield return new WaitForFixedUpdate();
                }
                else
                {
                    // Otherwise the hold lasts secondsHardDamageLoop seconds, accumulated in fixed
                    // steps.
                    if (seconds >= secondsHardDamageLoop) break;
                    yield return new WaitForFixedUpdate();
                    seconds += Time.fixedDeltaTime;
                }

             
            }
            playSound(HardDamageOutSound);
            bodyController.anim.SetFloat("FaseReactionBoss", 2);//FASE 2
            while (frame < HardDamageOutTotalFrames)
            {
                
                yield return new WaitForFixedUpdate();
                frame++;
                bodyController.anim.SetFloat("FrameReactionGround", frame);
            }
        }
        // These resets must come after every phase has finished, so the body controller stays in
        // reaction state for the whole animation.
        bodyController.anim.SetBool("ReactionBoss", false);
        bodyController.anim.SetBool("ReactionActive", false);
        bodyController.myHurtBox.GetComponent<hurtBox_a_randall>()._enabled = true;
        bodyController.runningSTUN = false;
        bodyController.runningBounce = false;
        bodyController.reactionActive = false;
        bodyController.cancelOldReaction = false;
        bodyController.underMentalReaction = false;

        if(_isLowHardReaction != 0)
        {
            _doingReaction = false;
        }
        // Invincibility set in initReaction lasts through the reaction and is only lifted by this
        // follow-up coroutine.
        StartCoroutine("TimeNoHit");
    }

    private IEnumerator TimeNoHit()
    {
        int frames = invincibleFramesLow;

        if (_isLowHardReaction != 0)
        {
            frames = invincibleFramesHard;
        }

        // The loop runs while frames >= 0, so it waits one step more than the setting: 5 low
        // frames hold invincibility for 6 fixed steps.
        while (frames >= 0)
        {
            yield return new WaitForFixedUpdate();
            frames--;
        }

        bodyController.IsInvencible = false;
    }
}
