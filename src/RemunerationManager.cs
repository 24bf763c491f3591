/*
 * Applies rewards to the player. Gauge pieces, regeneration and strength boosts, and ability flags
 * are written straight onto the player controller reached through EncounterController.Instance.
 * Credits are the only value this class holds itself, so every other call acts on whatever player
 * controller is current at that moment.
 */
using UnityEngine;

public class RemunerationManager
{
    /// <summary>
    /// Changed only through setCredits and removeCredits. Adding is done by callers passing Credits
    /// plus the amount, and nothing here stops the balance going below zero.
    /// </summary>
    private float credits;

    public float Credits
    {
        get
        {
            return this.credits;
        }
    }

    /// <summary>
    /// Adds a flat 0.5, unlike the set...RegenBoost methods, which multiply.
    /// </summary>
    public void addMentalRegenerationBoost()
    {
        EncounterController.Instance.ThePlayerController.MentalGauge.AR_Seconds += 0.5f;
    }

    public void setHeartPiece(int ammount)
    {
        // The refill runs after the addition, so it reads whatever maximum the addition left.
        // Callers pass 4 for a full container and 1 for a piece.
        EncounterController.Instance.ThePlayerController.LifeGauge.AddFractionToPortion(ammount);
        EncounterController.Instance.ThePlayerController.LifeGauge.CurrentValue = EncounterController.Instance.ThePlayerController.LifeGauge.CurrentMaxValue;
    }

    public void setMentalEnergyPiece(int ammount)
    {
        EncounterController.Instance.ThePlayerController.MentalGauge.AddFractionToPortion(ammount);
        EncounterController.Instance.ThePlayerController.MentalGauge.CurrentValue = EncounterController.Instance.ThePlayerController.MentalGauge.CurrentMaxValue;
    }

    public void setCredits(float ammount)
    {
        this.credits = ammount;
    }

    public void removeCredits(float ammount)
    {
        this.credits -= ammount;
    }

    public void RestoreMentalPower(float amount)
    {
        // The HUD bar and the gauge are separate values, so both get the same amount to stay in
        // step.
        RandallHUDFrame.Instance.ObjetoBarras.BarraControlMental.AddToCurrentValue(amount);
        EncounterController.Instance.ThePlayerController.MentalGauge.AddToCurrentValue(amount);
    }

    public void setCollectable(RandallCharItems item)
    {
        RandallGame.Instance.CharData.AddItem(item);
    }

    public void setHealRegenBoost()
    {
        // Multipliers compound: an AR_Seconds of 2 becomes 3 after one call and 4.5 after two.
        EncounterController.Instance.ThePlayerController.LifeGauge.AR_Seconds *= 1.5f;
    }

    public void setEnergyRegenBoost()
    {
        EncounterController.Instance.ThePlayerController.MentalGauge.AR_Seconds *= 1.2f;
    }

    public void setHealthRegenBoost()
    {
        EncounterController.Instance.ThePlayerController.LifeGauge.AR_Seconds *= 1.5f;
    }

    public void setForceBoost()
    {
        // Each call stacks another 0.3 linearly.
        EncounterController.Instance.ThePlayerController.BuyedPhysicalStrengthBoost += 0.3f;
        UnityEngine.Debug.LogError("agregado fuerza" + EncounterController.Instance.ThePlayerController.BuyedPhysicalStrengthBoost);
    }

    public void setMentalBoost()
    {
        EncounterController.Instance.ThePlayerController.BuyedMentalStrengthBoost += 0.3f;
    }

    public void setPosesionTimeBoost()
    {
        EncounterController.Instance.ThePlayerController.SegundosPosesionPorPiezaMental += 0.3f;
    }

    public void setWallCollisionActive()
    {
        // This class only ever sets these flags to true. RemunerationTrigger.Start reads them to
        // hide pickups the player already has.
        EncounterController.Instance.ThePlayerController.hasWallCollision = true;
    }

    public void setMentalPunchActive()
    {
        EncounterController.Instance.ThePlayerController.hasMentalPunch = true;
    }

    public void setPuppetActive()
    {
        EncounterController.Instance.ThePlayerController.hasPuppet = true;
    }

    public void setSpecialsActive()
    {
        EncounterController.Instance.ThePlayerController.hasSpecials = true;
    }

    public void setLedgeActive()
    {
        // The flag is inverted: clearing DontUse_ledge is what turns ledge grabbing on.
        EncounterController.Instance.ThePlayerController.IObj.DontUse_ledge = false;
    }
}
