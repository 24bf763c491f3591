/*
 * Resolves the Pound attack of the actor in Attacker during the active phase of fierceAirPound.
 * readyForPound loads the Pound reactions and shows a pooled phase effect. It then tests the pound
 * hit box against the player and each non-boss enemy. Each target hit gets the reaction matching
 * its state through hitTriggerRandall, and a running counter lets only the first hit trigger the
 * attacker's own reaction. When nothing is hit, failHitPound plays the Ground reactions instead.
 * Start must have run so AttackerCode is set.
 */
using UnityEngine;
using System.Linq; // For sorting array

public class hitBox_Pound_randall : MonoBehaviour
{
    public GameObject Attacker;
    public randallCharacterController AttackerCode;
    public randallCharacterController RecieverCode;

    public string TagToReact;
    public PeleaReacciones.reactionObject[] infoReacciones;

    PeleaReacciones.ClassGolpe _anima;

    public GameObject fxFase;

    void Start()
    {
        AttackerCode = Attacker.GetComponent<randallCharacterController>();
    }

    /// <summary>
    /// Uses only the first reaction whose TypeGolpe equals the receiver's stateRandy. A receiver
    /// not named RandallCC is skipped when it is a boss. counts is the number of targets already
    /// hit in this pound.
    /// </summary>
    void hitTriggerRandall(randallCharacterController RecieverCode, int counts)
    {
        bool isEnemyRandall = RecieverCode.name == "RandallCC";

        for (int i = 0; i < infoReacciones.Length; i++)
        {
            //reconociendo la reaccion para el estado actual del enemigo  randy
            if (infoReacciones[i].TypeGolpe == RecieverCode.stateRandy)
            {
                if (isEnemyRandall || (!isEnemyRandall && !RecieverCode.isBoss))
                {
                    AttackerCode.hitStrike = true;

                    // A mental special attack scales by the attacker's mental boost. Otherwise a
                    // player-controlled attacker scales by its ally strength boost, and any other
                    // attacker deals the base value. Example: Damage 10 with a boost of 1.5 gives
                    // 15.
                    float finalDamage = 1;
                    if (!infoReacciones[i].IsMentalSpecialAttack)
                    {
                        if (AttackerCode.PLAYERCONTROLLED)
                        {
                            finalDamage = infoReacciones[i].Damage * AttackerCode.BuyedAllyStrenghtBoost;
                        }
                        else
                        {
                            finalDamage = infoReacciones[i].Damage;
                        }
                    }
                    else
                    {
                        finalDamage = infoReacciones[i].Damage * AttackerCode.BuyedMentalStrengthBoost;
                    }

                    // A receiver still in a bounce, HS or stun reaction has it cancelled and the
                    // new one started through coroutines. Otherwise both reactions run at once.
                    if (RecieverCode.runningBounce || RecieverCode.runningHS || RecieverCode.runningSTUN)
                    {
                        //atacante
                        if (counts == 0)
                        {
                            AttackerCode.preHitStop = true;
                            AttackerCode.StartCoroutine(AttackerCode.waitForNewReactionA(infoReacciones[i], Vector3.zero));
                        }

                        RecieverCode.cancelOldReaction = true;
                        RecieverCode.StartCoroutine(
                            RecieverCode.waitForNewReactionR(
                                infoReacciones[i],
                                AttackerCode.currentGolpe.ActiveFxElectrocutada,
                                AttackerCode.currentGolpe.ActiveFxVeneno,
                                AttackerCode.currentGolpe.ActiveFxFuego,
                                AttackerCode.currentGolpe.ActiveFxHumo,
                                finalDamage
                            ));
                    }
                    else
                    {
                        //atacante
                        if (counts == 0)
                        {
                            AttackerCode.attackerReaction(infoReacciones[i], Vector3.zero, true);
                        }
                        //reciber - aqui siempre debe inicar para que momento gap funcione correctamente evitando repetir opciones, lo vuelvo a hacer
                        RecieverCode.receiverReaction(infoReacciones[i], AttackerCode.currentGolpe.ActiveFxElectrocutada, AttackerCode.currentGolpe.ActiveFxVeneno, AttackerCode.currentGolpe.ActiveFxFuego, AttackerCode.currentGolpe.ActiveFxHumo, finalDamage, false);
                    }

                    // Set on every successful hit, whether or not the attacker reacted.
                    AttackerCode.extraTimePoundActive = true;
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Plays the attacker reaction of every Ground entry, not just the first, passing false where a
    /// hit passes true.
    /// </summary>
    void failHitPound()
    {
        for (int i = 0; i < infoReacciones.Length; i++)
        {
            if (infoReacciones[i].TypeGolpe == PeleaReacciones.reactionObject.GolpeType.Ground)
            {
                AttackerCode.attackerReaction(infoReacciones[i], Vector3.zero, false);
            }
        }
    }

    public void readyForPound()
    {
        // Only an attacker named RandallCC, or one flagged isMinero or isCarcelero, proceeds, and
        // only in the active phase of fierceAirPound.
        bool isEnemyRandall = Attacker.name == "RandallCC";
        bool isLocalNonRandallPlayer = isEnemyRandall || AttackerCode.isMinero || AttackerCode.isCarcelero;
        if (isLocalNonRandallPlayer && AttackerCode.FASE == "active" && AttackerCode.ANIM_NAME == "fierceAirPound")
        {
            //ready pound

            PeleaReacciones.ClassGolpe _anima = AttackerCode.searchGolpePR("Pound");
            infoReacciones = _anima.reacciones;

            // Display Fase Effect
            if (PoolFXManager.Instance != null)
            {
                // The pooled effect keeps its own local scale when reparented under FXGolpes, or
                // under _randall when FXGolpes is null. It may then move to the stage parent, and
                // it always ends 3 units above the player's FXGolpes.
                fxFase = PoolFXManager.Instance.GetPooledObject(_anima._FaseActive.FXFase);
                if (fxFase != null)
                {
                    Vector3 fxFaseLocalScale = fxFase.transform.localScale;

                    if (AttackerCode.FXGolpes != null)
                    {
                        fxFase.transform.parent = AttackerCode.FXGolpes.transform;
                    }
                    else {
                        fxFase.transform.parent = AttackerCode._randall.transform;
                    }

                    fxFase.transform.localScale = fxFaseLocalScale;
                    fxFase.transform.localPosition = fxFase.transform.position;

                    if (_anima._FaseActive.FXFasePosStage)
                    {
                        fxFase.transform.parent = AttackerCode.transform.parent;
                    }
                    fxFase.transform.position = EncounterController.Instance.ThePlayerController.FXGolpes.transform.position + new Vector3(0, 3, 0);
                    fxFase.SetActive(true);
                }
            }

            int counts = 0;

            // The player is a target only when the attacker is not RandallCC. Enemies count only
            // if their hurt box overlaps the pound hit box, carries the tag TagToReact and is not
            // a boss. counts is passed before it grows.
            if (!isEnemyRandall)
            {
                randallCharacterController target = EncounterController.Instance.ThePlayerController;
                if (AttackerCode.intersectObjects(target.myHurtBox, AttackerCode.triggerHitBoxPound))
                {
                    hitTriggerRandall(target, counts);
                    counts++;
                }
            }

            for (int i = 0; i < EncounterController.Instance.EnemyControllerCollection.Count; i++)
            {
                randallCharacterController target = EncounterController.Instance.EnemyControllerCollection[i];
                if (AttackerCode.intersectObjects(target.myHurtBox, AttackerCode.triggerHitBoxPound))
                {
                    if (target.myHurtBox.tag == TagToReact)
                    {
                        if (target.isBoss == false)
                        {
                            hitTriggerRandall(target, counts);
                            counts++;
                        }
                    }
                }
            }

            // No target was hit, so the Ground reactions play instead.
            if (counts == 0)
            {
                failHitPound();
            }
        }//if FASE
    }



}
