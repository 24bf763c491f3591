/*
 * When the player's hurt box enters this trigger and the character holds item, the Recolector
 * encounter and dialog are switched off and the ledges are lowered. The trigger then deactivates
 * itself either way, so the check happens once.
 */
using UnityEngine;

public class PostEncounterProcessorRecolector : MonoBehaviour
{

    public LowerLedgesController ledgesController;
    public GameObject RecolectorEncounter, RecolectorDialog;
    public RandallCharItems item;
    void OnTriggerEnter(Collider col)
    {
        if (col.gameObject == EncounterController.Instance.ThePlayerController.myHurtBox)
        {
            if (RandallGame.Instance.CharData.HasItem(item))
            {
                RecolectorEncounter.SetActive(false);
                RecolectorDialog.SetActive(false);
                ledgesController.StartLowering();
            }
            
          gameObject.SetActive(false);  
        }      
    }
}
