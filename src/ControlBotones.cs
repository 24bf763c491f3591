/*
 * Runs a timed gas-trap and button puzzle during a boss fight. After each enable, initActions
 * waits until the encounter's first enemy is active, caches its controllers and sets isActive, so
 * FixedUpdate can start Sequence whenever the bot is in its big cycle and not dashing. Sequence
 * turns every trap and button on, pauses each trap in turn, and calls ActivateLights if every
 * button has been counted by the end. ActivateLights then runs ActivaObjeto as a timer and
 * ValidaInterseccion as a collision check side by side. _doingSequence is the shared lock that
 * stops FixedUpdate from starting a second Sequence while one is under way.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ControlBotones : MonoBehaviour
{
  
    /// <summary>
    /// Indexed with the same indices as trapCollection in every loop, so it needs at least as many
    /// entries as trapCollection.
    /// </summary>
    public List<BotonAccion> triggerCollection;
    private bool _doingSequence;

    /// <summary>
    /// Counts pressed buttons; it is set from outside through TotalTriggersActive, compared with
    /// triggerCollection.Count to unlock ActivateLights, and picks the poster light in
    /// setPosterLight.
    /// </summary>
    private int _totalTriggersActive;
    /// <summary>
    /// True from ActivateLights until ValidaInterseccion sees the hit, which keeps Sequence from
    /// calling ActivateLights again in the meantime.
    /// </summary>
    private bool _lucesActivas;
    /// <summary>
    /// Gates FixedUpdate; it stays false until initActions has found the bot, so botExtended is
    /// never read before it is set.
    /// </summary>
    private bool isActive;

    public bool DoingSequence
    {
        get { return _doingSequence; }
        set { _doingSequence = value; }
    }

    public int TotalTriggersActive
    {
        get { return _totalTriggersActive; }
        set { _totalTriggersActive = value; }
    }

    private EnemyStateControllerBase botRecolector;
    private recolectorExtendedController botExtended;



    public LowerLedgesController ControladorLedgesColgados;
    private bool _animationShown;
	public int minFrequency = 45, maxFrequency = 65;
    public GameObject posterLight1,posterLight2,posterLight3,ojosRecolector,ObjetoActivable,TriggerAreaRecolector;
    public float SecondsTriggerActive = 1.8f;
    public float SecondsActiveTrigger;
    private Vector3 _posOjos;
    public float SecondsTrapSequence = 2f, SecondsTrapCalm = 2f;
    public List<GasController> trapCollection = new List<GasController>();

    // Use this for initialization
    private void OnEnable()
    {
        // The setup runs again on every enable; OnDisable stops it together with every other
        // running coroutine.
        StartCoroutine("initActions");
    }

    private void OnDisable()
    {
        // Stopping all coroutines first ends any running Sequence, ActivaObjeto or
        // ValidaInterseccion before the state below is reset.
        StopAllCoroutines();
        ObjetoActivable.SetActive(false);
        TriggerAreaRecolector.SetActive(false);
        isActive = false;
        for (int a = 0; a < trapCollection.Count; a++)
        {
            trapCollection[a].StopGas();
            triggerCollection[a].SetStatus(false, true);
            triggerCollection[a].neutral.SetActive(true);
        }
        _totalTriggersActive = 0;
        setPosterLight();
        _lucesActivas = false;
        _doingSequence = false;
        // The ledges are lowered only when this object is disabled after the bot has died.
        if (botRecolector != null && botRecolector.IsEnemeyDead)
        {
            ControladorLedgesColgados.StartLowering();
        }
    }

    IEnumerator initActions()
    {
        yield return new WaitForSeconds(.1f);
        // Buttons start unpressed with their neutral visuals shown.
        for (int i = 0; i < trapCollection.Count; i++)
        {             
            triggerCollection[i].SetStatus(false, true);
            triggerCollection[i].neutral.SetActive(true);
        }
        // Polls once per physics step until the encounter's first enemy is active; there is no
        // other way out of this loop.
        while (true)
        {
            if (EncounterController.Instance.enemyCollection.Count > 0 &&
                EncounterController.Instance.enemyCollection[0].GetComponent<EnemyStateControllerBase>().
                    isActiveAndEnabled)
            {
             
                botRecolector = EncounterController.Instance.enemyCollection[0].GetComponent<EnemyStateControllerBase>();
                botExtended = botRecolector.GetComponent<recolectorExtendedController>();
                botExtended.reset();
                break;
            }
            yield return new WaitForFixedUpdate();
        }
        _doingSequence = false;
        isActive = true;
    }

    void FixedUpdate()
    {        
        // Leaving the encounter deactivates this object, which runs OnDisable and its full reset.
        if (EncounterController.Instance.currentEncounterObject == null)
        {
            isActive = false;
            gameObject.SetActive(false);            
            return;
        }
        if (!isActive)
        {
            return;
        }

        // Starts at most one Sequence per big cycle, because _doingSequence stays true until
        // Sequence finishes or ValidaInterseccion clears it.
        if (botExtended.DoingBigCycle && !_doingSequence && !botExtended.DoingDash)
        {
            _doingSequence = true;
            StartCoroutine("Sequence");
        }
    }

    IEnumerator Sequence()
    {
        float seconds = 0f;

        
        // Opens every trap and arms every button at once.
        for (int i = 0; i < trapCollection.Count; i++)
        {  
            trapCollection[i].InitGas();
            triggerCollection[i].SetStatus(true, false);
            triggerCollection[i].neutral.SetActive(false);          
        }

        yield return new WaitForSeconds(1f);
        seconds = 0f;
        int nextTrap = 0;
        // Pauses each trap for 2.7 s, restarts it, then waits 1.4 s before moving to the next;
        // with three traps this phase takes 3 × 4.1 = 12.3 s after the opening second.
        while (true)
        {                      
            if (nextTrap >= trapCollection.Count)
            {
                break;
            }
            trapCollection[nextTrap].StopGas();
            yield return new WaitForSeconds(2.7f);
            trapCollection[nextTrap].InitGas();          
            yield return new WaitForSeconds(1.4f);
            nextTrap++;
        }

        seconds = 0f;

        // Waits until the summed fixed time exceeds SecondsTrapCalm, which is about 100 physics
        // steps for 2 s at 0.02 s per step.
        while (true)
        {
            if (seconds > SecondsTrapCalm)
            {
                break;
            }
            yield return new WaitForFixedUpdate();
            seconds += Time.fixedDeltaTime;
        }
        // Success path: the coroutine ends here with _doingSequence still true, and the flag is
        // cleared only when ValidaInterseccion detects the hit, or by OnDisable.
        if (_totalTriggersActive == triggerCollection.Count && !_lucesActivas)
        {            
            ActivateLights();
            yield break;
        }

        // Failure path: the traps stay on while the buttons and the counter are reset, so the next
        // big cycle starts a fresh attempt.
        for (int i = 0; i < trapCollection.Count; i++)
        {
            trapCollection[i].InitGas();
            triggerCollection[i].SetStatus(false, true);
            triggerCollection[i].neutral.SetActive(true);
        }

        _totalTriggersActive = 0;
        setPosterLight();        
        _lucesActivas = false;
        botExtended.StopShootingGun();
        _doingSequence = false;
    }

    /// <summary>
    /// Lights one poster per count from 1 to 3; any count above 3 leaves the lights as they were.
    /// </summary>
    public void setPosterLight()
    {
        switch (_totalTriggersActive)
        {
            case 0:
                posterLight1.SetActive(false);
                posterLight2.SetActive(false);
                posterLight3.SetActive(false);
                break;
            case 1:
                posterLight1.SetActive(true);
                posterLight2.SetActive(false);
                posterLight3.SetActive(false);
                break;
            case 2:
                posterLight1.SetActive(false);
                posterLight2.SetActive(true);
                posterLight3.SetActive(false);
                break;
            case 3:
                posterLight1.SetActive(false);
                posterLight2.SetActive(false);
                posterLight3.SetActive(true);
                break;
        }
    }

    public void ActivateLights()
    {
        // Does nothing until every button is counted, so callers can invoke it after each press.
        if (_totalTriggersActive != triggerCollection.Count)
        {
            return ;
        }
        for (int a = 0; a < trapCollection.Count; a++)
        {
            trapCollection[a].InitGas();
            triggerCollection[a].SetStatus(false, false);
        }

        _totalTriggersActive = 0;
        setPosterLight();
        _lucesActivas = true;

        // Refreshes the cached bot and its extended controller from the encounter's first enemy
        // before ValidaInterseccion reads them.
        botRecolector = EncounterController.Instance.enemyCollection[0].GetComponent<EnemyStateControllerBase>();
        botExtended = botRecolector.GetComponent<recolectorExtendedController>();
      
        TriggerAreaRecolector.SetActive(true);
        StartCoroutine("ActivaObjeto");
        StartCoroutine("ValidaInterseccion");
    }

    /// <summary>
    /// Keeps ObjetoActivable on for SecondsActiveTrigger of fixed time. If the timer runs out
    /// first, it stops ValidaInterseccion and restores the neutral buttons, but leaves
    /// _doingSequence and _lucesActivas unchanged.
    /// </summary>
    private IEnumerator ActivaObjeto()
    {
        ObjetoActivable.SetActive(true);        
        float seconds = 0f;

        while (true)
        {        
            if (seconds >= SecondsActiveTrigger)
            {
                StopCoroutine("ValidaInterseccion");
                ObjetoActivable.SetActive(false);
                TriggerAreaRecolector.SetActive(false);
                for (int i = 0; i < trapCollection.Count; i++)
                {
                    triggerCollection[i].SetStatus(false, true);
                    triggerCollection[i].neutral.SetActive(true);
                }
                
                break;
            }
            yield return new WaitForFixedUpdate();
            seconds += Time.fixedDeltaTime;
        }
    }

    /// <summary>
    /// Each physics step places ojosRecolector 5.3 units above the bot's body and tests it against
    /// TriggerAreaRecolector. A hit stops Sequence, ends the big cycle, turns every trap on and
    /// starts the dash 0.2 s later.
    /// </summary>
    private IEnumerator ValidaInterseccion()
    {
        while (true)
        {
            _posOjos = botRecolector.body.transform.position;
            _posOjos.y += 5.3f;
            ojosRecolector.transform.position = _posOjos;
            if (EncounterController.Instance.ObjectsColliding(ojosRecolector, TriggerAreaRecolector))
            {
                StopCoroutine("Sequence");
                TriggerAreaRecolector.SetActive(false);
                botExtended.StopShootingGun();
                botExtended.DoingBigCycle = false;
                for (int i = 0; i < trapCollection.Count; i++)
                {
                    trapCollection[i].InitGas();
                }
                botRecolector.bodyController.cancelAnyGolpe();
                yield return new WaitForSeconds(.2f);
                botRecolector.GetComponent<recolectorExtendedController>().StartDash();
                // Clearing both flags lets FixedUpdate start a new Sequence in the bot's next big
                // cycle.
                _lucesActivas = false;
                _doingSequence = false;
                break;
            }
            yield return new WaitForFixedUpdate();
        }
    }
}
