/*
 * Sets up an encounter's entry and exit trigger group. Start finds five named children, switches
 * off those whose Disabled flag is set, and chooses the entry direction from this object's own
 * name. InitEncounter reads MyEntryPoint, calls ExitEncounterActions when an encounter ends, and
 * calls Validate after every processed trigger.
 */
using UnityEngine;

/// <summary>
/// Controla el trigger de entrada y salida de los encounters, su función es activar los objetos correspondientes a la entrada y salida del encuentro.
/// Y validar si el trigger será usado una sola ves, entonces se desactiva
/// </summary>

public class InOutTriggerController : MonoBehaviour
{
    public bool UseOnlyOnce, DisabledWall, DisabledMakeHostileTrigger, DisabledMakeIdleTrigger, DisabledStartTrigger, DisabledEndTrigger;
     public enum EntryPoint {LeftToRight, RightToLeft, Up_Down, Down_Up }
    private EntryPoint _myEntryPoint;
  
    public EntryPoint MyEntryPoint
    {
        get { return _myEntryPoint; }
        set { _myEntryPoint = value; }
    }

    private Transform hostilizadorIn, hostilizadorOut, wall, startTrigger, endTrigger;
    
    void Start()
    {        
        // FindChild gives null when no child has the name, so every child whose Disabled flag is
        // set must exist.
        hostilizadorIn = transform.FindChild("HostilizarIn");
        hostilizadorOut = transform.FindChild("HostilizarOut");
        wall = transform.FindChild("EncounterWall");
        startTrigger = transform.FindChild("StartEncounterTrigger");
        endTrigger = transform.FindChild("EndEncounterTrigger");

        if (DisabledWall)
        {
            wall.gameObject.SetActive(false);
        }
        if (DisabledMakeHostileTrigger)
        {
            hostilizadorIn.gameObject.SetActive(false);
        }
        if (DisabledMakeIdleTrigger)
        {
            hostilizadorOut.gameObject.SetActive(false);
        }
        if (DisabledStartTrigger)
        {
            startTrigger.gameObject.SetActive(false);
        }
        if (DisabledEndTrigger)
        {
            endTrigger.gameObject.SetActive(false);
        }

        // Any other name leaves _myEntryPoint at its default value, LeftToRight.
        switch (gameObject.name)
        {
            case "InOutTriggerRight":          
                _myEntryPoint = EntryPoint.RightToLeft;
                break;
            case "InOutTriggerLeft":                              
                _myEntryPoint = EntryPoint.LeftToRight;
                break;
            case "InOutTriggerGoingDown":
                _myEntryPoint = EntryPoint.Up_Down;
                break;
            case "InOutTriggerGoingUp":
                _myEntryPoint = EntryPoint.Down_Up;
                break;
        }
    }

    public void Validate()
    {
        if (UseOnlyOnce)
        {
            gameObject.SetActive(false);
        }
    }

    public bool ExitEncounterActions()
    {
       
        // Re-enables the hostility triggers unless their flags keep them off; the null checks
        // cover children not found in Start.
        if (hostilizadorIn != null && !DisabledMakeHostileTrigger)
        {
            hostilizadorIn.gameObject.SetActive(true);
        }
        if (hostilizadorOut != null && !DisabledMakeIdleTrigger)
        {
            hostilizadorOut.gameObject.SetActive(true);
        }
       
        // The count is read once, and each pass destroys and removes index 0, so the list ends
        // empty; with 3 projectiles, three passes each clear the current head.
        var size = EncounterController.Instance.ProjectileCollection.Count;
        for (int a = 0; a < size; a++)
        {
            Destroy(EncounterController.Instance.ProjectileCollection[0]);
            EncounterController.Instance.ProjectileCollection.RemoveAt(0);
        }       
        
  

        // Always returns true.
        return true;
    }

}
