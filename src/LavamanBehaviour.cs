/*
 * Handles the lava boss's own actions: a one-shot special attack, two dizziness animations, and
 * show/hide hooks that toggle body invincibility. The special attack waits until the body is
 * grounded and FASE is empty, starts the SuperBlast animation, and holds until StopSuperBlast is
 * set from outside. It then ends the animation and raises CanLowerPlatform. The dizziness routines
 * put the enemy into Communicating, play animator triggers, then turn the sensor off and restore
 * EnemyActive.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DarkTonic.MasterAudio;

public class LavamanBehaviour : MonoBehaviour {

	public LavamanEventsAnimator eventsAnimator;
    public LavamanSensorScript SensorScript;
    private bool _canLowerPlatform;
    public List<GameObject> ListaFuegos;
    public GameObject CentroLavaman;
    public float probabilidadAtaqueEspecial;
    public EnemyControllerBasico enemyControllerBasico;
    public GunCannon gunPilarDeFuego;
    public bool flagAccion;
    public int faseEnemigo;
    public bool activarInvulnerabilidad;

    private EnemyStateControllerBase _botController;
    private InputControlObject _myIObj;
    private randallCharacterController _myBodyController;
    private bool isShowingBody = true;
    private bool _canMoveFire;
    private bool _stopSuperBlast;

        public bool CanLowerPlatform
    {
        get { return _canLowerPlatform; }
        set { _canLowerPlatform = value; }
    }

    public EnemyStateControllerBase botController
    {
        get { return _botController; }
        set { _botController = value; }
    }
    public InputControlObject myIObj
    {
        get { return _myIObj; }
        set { _myIObj = value; }
    }
    public randallCharacterController myBodyController
    {
        get { return _myBodyController; }
        set { _myBodyController = value; }
    }

    public bool IsShowingBody
    {
        get { return isShowingBody; }
    }

    public bool CanMoveFire
    {
        get { return _canMoveFire; }
        set { _canMoveFire = value; }
    }
    /// <summary>
    /// Caches the state controller here, because Start reads its bodyController.
    /// </summary>
    void Awake ()
	{
        botController = GetComponent<EnemyStateControllerBase>();
        flagAccion=false;
		activarInvulnerabilidad=true;
	}
	
	void Start () {
        myBodyController = botController.bodyController;
        // Both modifiers start at 1 for this boss.
        myBodyController.VulnerabilityModifier = 1;
        myBodyController.ResistanceModifier = 1;
        _stopSuperBlast = false;
        myIObj = myBodyController.IObj;    
	}

    /// <summary>
    /// flagAccion blocks repeat starts while true; this class never clears it.
    /// </summary>
    public void StartSpecialAttack()
    {
        if (flagAccion) { return; }
        flagAccion=true;
        _stopSuperBlast = false;
        StartCoroutine("DoSpecialAttack");
        myBodyController.GetComponent<audiosLista>().playSound("6-BOSS_Lava-Fire_loop-Short", true);
        _canMoveFire = true;
    }

    public bool StopSuperBlast
    {
        get { return _stopSuperBlast; }
        set { _stopSuperBlast = value; }
    }

    //======Rutinas seccion de animacion lavaman con mareo
    public void AnimateMareo(int mareoId)
    {
        // Puts the enemy into Communicating and clears attacks and input before either animation
        // runs; an id other than 1 or 2 stops after this reset.
        enemyControllerBasico.SetGeneralState(AwarenessLevel.Communicating);
        botController.bodyController.cancelAnyGolpe();
        botController.bodyController.IObj.ResetController();

        if (mareoId == 1)
        {
            StartCoroutine("Mareo01");
        }
        else if (mareoId == 2)
        {
            StartCoroutine("Mareo02");
        }
    }

    /// <summary>
    /// Waits until the body is grounded and standing, plus one step, then plays the trigger and
    /// holds for 90 physics steps before handing control back.
    /// </summary>
    IEnumerator Mareo01()
    {
        while (true)
        {
            if (botController.bodyController.isGrounded && botController.bodyController.stateRandall == randallCharacterController.State.Stand)
            {
                break;
            }
            yield return new WaitForFixedUpdate();
        }
        yield return new WaitForFixedUpdate();

        eventsAnimator.Skinned.enabled = true;
        botController.bodyController.anim.SetTrigger("LavamanMareo1");
        float frames = 0;

        while (frames < 90)
        {
            yield return new WaitForFixedUpdate();
            frames = frames + 1;
        }

        SensorScript.Activated = false;

        enemyControllerBasico.SetGeneralState(AwarenessLevel.EnemyActive);
    }

    IEnumerator Mareo02()
    {
        while (true)
        {
            if (botController.bodyController.isGrounded && botController.bodyController.stateRandall == randallCharacterController.State.Stand)
            {
                break;
            }
            yield return new WaitForFixedUpdate();
        }
        yield return new WaitForFixedUpdate();
        eventsAnimator.Skinned.enabled = true;

        botController.bodyController.anim.SetTrigger("LavamanMareo2");
        float frames = 0;

        // Drives the animator frame by frame from 0 to 22 and holds frame 10 for 30 extra steps,
        // 52 physics steps in all, before the exit trigger.
        while (frames < 23)
        {
            if (frames ==10)
            {
                int space = 0;

                while (space < 30)
                {
                    botController.bodyController.anim.SetFloat("LavamanFrameMareo", frames);
                    yield return new WaitForFixedUpdate();
                    space = space + 1;
                }
                frames = frames + 1;
            }

            botController.bodyController.anim.SetFloat("LavamanFrameMareo", frames);
            yield return new WaitForFixedUpdate();
            frames = frames + 1;
        }
        
        botController.bodyController.anim.SetTrigger("LavamanMareo2Exit");
        yield return new WaitForSeconds(1);

        SensorScript.Activated = false;

        enemyControllerBasico.SetGeneralState(AwarenessLevel.EnemyActive);
    }
//======Fin Rutinas seccion de animacion

    // CAST DE PLATAFORMA
    IEnumerator DoSpecialAttack()
    {
        // Waits until the body is grounded, then until its FASE string is empty, then 0.1 s,
        // before starting the blast animation.
        enemyControllerBasico.SetGeneralState(AwarenessLevel.Communicating);
        botController.bodyController.cancelAnyGolpe();

        if (!botController.bodyController.isGrounded)
        {
            while (true)
            {
                if (botController.bodyController.isGrounded)
                {
                    break;
                }
                yield return new WaitForFixedUpdate();
            }
        }

        while (true)
        {
            if (botController.bodyController.FASE == string.Empty)
            {
                break;
            }
            yield return new WaitForFixedUpdate();
        }

        yield return new WaitForSeconds(0.1f);

        eventsAnimator.Skinned.enabled = true;
        botController.bodyController.anim.SetTrigger("StartSuperBlast");

        while (true)
        {
            // Waits for StopSuperBlast to be set from outside and clears it, so the next attack
            // starts unset.
            if (_stopSuperBlast)
            {
                _stopSuperBlast = false;
                break;
            }
            yield return new WaitForFixedUpdate();
        }

        botController.bodyController.anim.SetTrigger("EndSuperBlast");

        yield return new WaitForSeconds(0.4f);

        // Tells outside code, through CanLowerPlatform, that the blast animation has ended.
        _canLowerPlatform = true;
    }


    //Codigo de escalado de boss

    public void OnShowBody()
    {
        // The boss can only take damage while its body is shown; OnHideBody makes it invincible
        // again.
        isShowingBody = true;
        _myBodyController.IsInvencible = false;
    }

    public void OnHideBody()
    {
        isShowingBody = false;
        _myBodyController.IsInvencible = true;
    }
}
