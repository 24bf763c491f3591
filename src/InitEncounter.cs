/*
 * Starts or ends an encounter when a collider leaves this trigger on the far side of its crossing
 * direction. OnTriggerExit compares the collider's position with the trigger's along the axis
 * given by the parent InOutTriggerController's MyEntryPoint, and reverses the sense for end
 * triggers. The player, and enemies under player control, go on to processTrigger; other enemies
 * die if the current encounter has doors. processTrigger either closes a different running
 * encounter and starts this one after a short delay, or ends this encounter. It then lets the
 * parent disable itself if it is single-use.
 */
using UnityEngine;
using System.Collections.Generic;

public class InitEncounter : MonoBehaviour
{    
    public int EncounterId = -1;
    /// <summary>
    /// True makes this a start trigger; false makes it an end trigger that counts crossings in the
    /// opposite direction.
    /// </summary>
    public bool TriggerStartsEncounter = true  ;    
    public string ActivateWithTag = string.Empty;
    public List<GameObject> ObjetosActivables = new List<GameObject>();
    public bool KillAllControlledEnemiesOnEnd;

    private bool killingAll;


    private InOutTriggerController myController;
    public InOutTriggerController MyController
    {
        get { return myController; }
        set { myController = value; }
    }

    void Start()
    {        
        // The parent must carry an InOutTriggerController, since its MyEntryPoint is read on every
        // exit.
        myController = transform.parent.GetComponent<InOutTriggerController>();    
    }

    void OnTriggerExit(Collider col)
    {
        var pueMeVaPues = false;
        // Start trigger: an exit counts only on the side the collider was heading toward. For
        // LeftToRight with the trigger at x = 10, leaving at x = 12 counts, while leaving at x = 8
        // means it backed out and nothing happens.
        if (TriggerStartsEncounter)
        {
            if (myController.MyEntryPoint == InOutTriggerController.EntryPoint.LeftToRight)
            {
                if (col.transform.position.x > transform.position.x)
                {
                    pueMeVaPues = true;
                }
            }
            else if (myController.MyEntryPoint == InOutTriggerController.EntryPoint.RightToLeft)
            {
                if (col.transform.position.x < transform.position.x)
                {
                    pueMeVaPues = true;
                }
            }
            else if (myController.MyEntryPoint == InOutTriggerController.EntryPoint.Up_Down)
            {
                if (col.transform.position.y < transform.position.y)
                {
                    pueMeVaPues = true;
                }
            }
            else if (myController.MyEntryPoint == InOutTriggerController.EntryPoint.Down_Up)
            {
                if (col.transform.position.y > transform.position.y)
                {
                    pueMeVaPues = true;
                }
            }
        }
        else
        {
            // End trigger: the test is mirrored, so with LeftToRight the encounter ends only when
            // the collider leaves at an x below the trigger's.
            if (myController.MyEntryPoint == InOutTriggerController.EntryPoint.LeftToRight)
            {
                if (col.transform.position.x < transform.position.x)
                {
                    pueMeVaPues = true;
                }
            }
            else if (myController.MyEntryPoint == InOutTriggerController.EntryPoint.RightToLeft)
            {
                if (col.transform.position.x > transform.position.x)
                {
                    pueMeVaPues = true;
                }
            }
            else if (myController.MyEntryPoint == InOutTriggerController.EntryPoint.Up_Down)
            {
                if (col.transform.position.y > transform.position.y)
                {
                    pueMeVaPues = true;
                }
            }
            else if (myController.MyEntryPoint == InOutTriggerController.EntryPoint.Down_Up)
            {
                if (col.transform.position.y < transform.position.y)
                {
                    pueMeVaPues = true;
                }
            }
        }
        if (pueMeVaPues)
        {
            // The player is matched by exact object name.
            if (col.gameObject.name == "RandallCC" || col.gameObject.name == "Area")
            {
                processTrigger();

            }
            else if (col.tag == "RandallCC" && col.name != "RandallCC")
            {
                var enemy = col.GetComponent<randallCharacterController>();
                if (enemy.ThisIsAnEnemy)
                {
                    if (enemy.PLAYERCONTROLLED)
                    {
                        processTrigger();
                    }
                    else
                    {
                        // Enemies that are not player-controlled and leave in this direction are
                        // killed, but only while the current encounter has at least one door.
                        if (EncounterController.Instance.currentEncounterObject != null
                            && EncounterController.Instance.currentEncounterObject.EncounterDoorCollection.Count > 0)
                        {
                            enemy.MyBotController.Die();
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Cierra el encounter actual, y despues de 0.05 segundos inicia el nuevo encounter.
    /// </summary>
    private void closeEncounterBeforeStartingOther()
    {
        EncounterController.Instance.endEncounter(EncounterController.Instance.currentEncounterObject.EncounterId,false,false);
        // Invoke looks up processStartEncounter by name, so renaming that method silently breaks
        // this call.
        Invoke("processStartEncounter", 0.05f);
    }

    /// <summary>
    /// Inicia el nuevo encounter
    /// </summary>
    private void processStartEncounter()
    {
        EncounterController.Instance.startEncounter(EncounterId);
        if (ObjetosActivables != null && ObjetosActivables.Count > 0)
        {
            for (int a = 0; a < ObjetosActivables.Count; a++)
            {
                ObjetosActivables[a].SetActive(true);
            }
        }
    }
    
    /// <summary>
    /// Procesa la activación o desactivación del encounter, dependiendo de lo que queremos hacer
    /// </summary>
    private void processTrigger()
    {

        if (TriggerStartsEncounter)
        {
            // When no encounter is running, or the running one has this id, the start happens
            // immediately.
            if (EncounterController.Instance.currentEncounterObject != null &&
                EncounterController.Instance.currentEncounterObject.EncounterId != EncounterId)
            {
                closeEncounterBeforeStartingOther();
            }
            else
            {
                processStartEncounter();
            }
        }
        else
        {
            // The two branches differ only in the third argument passed to endEncounter, which
            // this setting turns on.
            if (KillAllControlledEnemiesOnEnd)
            {
                EncounterController.Instance.endEncounter(EncounterId, false, true);
                myController.ExitEncounterActions();
            }
            else
            {
                EncounterController.Instance.endEncounter(EncounterId,false,false);
                myController.ExitEncounterActions();
            }          

           // End triggers turn off the same kind of list that start triggers turn on.
           if (ObjetosActivables != null && ObjetosActivables.Count > 0)
            {
                for (int a = 0; a < ObjetosActivables.Count; a++)
                {
                    ObjetosActivables[a].SetActive(false);
                }
            }
        }
        // Runs for start and end triggers alike, so a single-use group is disabled after its first
        // crossing in either role.
        myController.Validate();
    }
}
