/*
 * On the player's first hurt-box entry, gives the warden's WardenBehavior the fight's
 * ControlWarden and a fresh copy of its platform list, provided the encounter's first enemy is of
 * class EnemigoWarden. The trigger then deactivates itself so this happens only once.
 */
using UnityEngine;
using System.Collections.Generic;

public class TriggerInicioControlWarden : MonoBehaviour
{
    public ControlWarden peleaWardenController;

    void OnTriggerEnter(Collider col)
    {
        if (col.gameObject == EncounterController.Instance.ThePlayerController.myHurtBox)
        {
            if (EncounterController.Instance.enemyCollection != null && EncounterController.Instance.enemyCollection.Count > 0)
            {
                var auxBot = EncounterController.Instance.enemyCollection[0];
                if (auxBot.GetComponent<EnemyStateControllerBase>().MyClass == EnemyClass.EnemigoWarden)
                {
                    WardenBehavior wardenBehavior = auxBot.GetComponent<WardenBehavior>();
                    wardenBehavior.ControlPeleaWarden = peleaWardenController;
                    // A new list is built instead of sharing PlataformasWarden, so changes to
                    // platformList do not alter the ControlWarden's list.
                    wardenBehavior.platformList = new List<WardenPlatform>();
                    for (int a = 0; a < peleaWardenController.PlataformasWarden.Count; a++)
                    {
                        wardenBehavior.platformList.Add(peleaWardenController.PlataformasWarden[a]);
                    }
                }
            }            
            // Deactivated even when no warden was found.
            gameObject.SetActive(false);
        }
    }
}
