/*
 * On each physics step, while the cheat frame's flags are set, refills the player's mental gauge
 * and the HUD mental-control bar to their current maximum, and refills the life gauge the same
 * way.
 */
using UnityEngine;

public class RandallCheatManager : MonoBehaviour
{
    void FixedUpdate()
    {
        if (RandallCheatFrame.Instance.unlimitedMentalPower)
        {
            EncounterController.Instance.ThePlayerController.MentalGauge.CurrentValue = EncounterController.Instance.ThePlayerController.MentalGauge.CurrentMaxValue;
            Barra mpBar = RandallHUDFrame.Instance.ObjetoBarras.BarraControlMental;
            if (mpBar)
            {
                mpBar.CurrentValue = mpBar.CurrentMaxValue;
            }
        }
        if (RandallCheatFrame.Instance.unlimitedLife)
        {
            EncounterController.Instance.ThePlayerController.LifeGauge.CurrentValue = EncounterController.Instance.ThePlayerController.LifeGauge.CurrentMaxValue;
        }
        
    }

}
