/*
 * Turns a trigger volume into a one-time reward pickup. When the player's hurt box enters, it
 * either grants at once or, with ActivateOnStickUp, shows the stickUp prompt and waits for a Jab
 * press while the player stays inside. ProcessRemuneration records any container in the character
 * data, plays a sound, and passes the reward by type to EncounterController's remunerationManager.
 * It then shows dialog text, optionally plays music and hides the pickup. Awake hides pickups
 * whose container is already owned, and Start, re-run from FixedUpdate once scene startup is done,
 * hides ability pickups the player already has.
 */
using System;
using System.Collections;
using UnityEngine;

public class RemunerationTrigger : MonoBehaviour
{
    public DialogController myDialogBox;

    public string TitleText;

    public string DescriptionText;

    /// <summary>
    /// Gates both triggering and granting. It is cleared when the reward is given and set again on
    /// every OnEnable.
    /// </summary>
    public bool active;

    public RemunerationType remunerationType;

    public RandallCharContainers remunerationContainerValue;

    public int musicThemeId = 8;

    public float musicIntensity = 1f;

    public float duracionMusica = 3f;

    public GameObject objectToSetStatus;

    /// <summary>
    /// When true, entering only arms the prompt, and the reward waits for a Jab press.
    /// </summary>
    public bool ActivateOnStickUp;

    private bool _randallIsInTrigger;

    public bool withMusic;

    public GameObject stickUp;

    public string SoundName;

    [UnityEngine.Range(0f, 1f)]
    public float intensity;

    /// <summary>
    /// Separate from active: it only records that FixedUpdate has re-run Start.
    /// </summary>
    private bool activo;

    /// <summary>
    /// active is updated only when a target object is assigned; with none, the call changes
    /// nothing.
    /// </summary>
    public void SetObjectStatus(bool isActive)
    {
        if (this.objectToSetStatus != null)
        {
            this.objectToSetStatus.SetActive(isActive);
            this.active = isActive;
        }
    }

    private void Start()
    {
        // Player state is read only after scene startup finishes, so before that the checks are
        // left to the FixedUpdate re-run.
        if (!MainSceneController.HasFinishedStartup)
        {
            return;
        }
        if (EncounterController.Instance.ThePlayerController.hasWallCollision && this.remunerationType == RemunerationType.EnableWallCollision)
        {
            this.SetObjectStatus(false);
            return;
        }
        // The ledge flag is inverted: a cleared DontUse_ledge means ledge grabbing is already
        // unlocked.
        if (!EncounterController.Instance.ThePlayerController.IObj.DontUse_ledge && this.remunerationType == RemunerationType.EnableLedgeGrab)
        {
            this.SetObjectStatus(false);
            return;
        }
        if (EncounterController.Instance.ThePlayerController.hasMentalPunch && this.remunerationType == RemunerationType.EnableMentalPunch)
        {
            this.SetObjectStatus(false);
            return;
        }
        if (EncounterController.Instance.ThePlayerController.hasPuppet && this.remunerationType == RemunerationType.EnablePuppet)
        {
            this.SetObjectStatus(false);
            return;
        }
        if (EncounterController.Instance.ThePlayerController.hasSpecials && this.remunerationType == RemunerationType.EnableSpecials)
        {
            this.SetObjectStatus(false);
        }
    }

    private void FixedUpdate()
    {
        // Runs Start once after startup has finished. If startup was already done at Unity's own
        // Start, the checks run twice with the same outcome.
        if (MainSceneController.HasFinishedStartup && !this.activo)
        {
            this.activo = true;
            this.Start();
        }
    }

    private void OnTriggerEnter(Collider col)
    {
        if (!this.active)
        {
            return;
        }
        // Two colliders count: the main character's hurt box when not in spider form, or any
        // object tagged hurtBoxRandall whose hurtBox_a_randall controller isn't named "RandallCC".
        if (col.gameObject == GameController.Instance.randallController.myHurtBox && !GameController.Instance.randallController.randyIsSpider)
        {
            if (this.ActivateOnStickUp)
            {
                this._randallIsInTrigger = true;
                // Started by name, so each entry starts a fresh waitingForInput that ends when the
                // player leaves or presses Jab.
                base.StartCoroutine("waitingForInput");
            }
            else
            {
                this.ProcessRemuneration();
            }
        }
        else if (col.tag == "hurtBoxRandall")
        {
            hurtBox_a_randall component = col.gameObject.GetComponent<hurtBox_a_randall>();
            if (component != null && component.playerCC.name != "RandallCC")
            {
                if (this.ActivateOnStickUp)
                {
                    this._randallIsInTrigger = true;
                    base.StartCoroutine("waitingForInput");
                }
                else
                {
                    this.ProcessRemuneration();
                }
            }
        }
    }

    public void Awake()
    {
        // The RandallGame.Instance check lets this run before the game data exists, in which case
        // the pickup stays.
        if (this.remunerationContainerValue != RandallCharContainers.NONE && RandallGame.Instance != null && RandallGame.Instance.CharData.HasContainer(this.remunerationContainerValue))
        {
            base.gameObject.SetActive(false);
        }
    }

    private void OnEnable()
    {
        // Re-enabling the object makes it grantable again, even after an earlier
        // ProcessRemuneration.
        this.active = true;
    }

    private void OnTriggerExit(Collider col)
    {
        if (!this.active)
        {
            return;
        }
        if (col.gameObject == GameController.Instance.randallController.myHurtBox && !GameController.Instance.randallController.randyIsSpider)
        {
            // Clearing the flag is what ends the waitingForInput loop and hides the prompt.
            this._randallIsInTrigger = false;
        }
        else if (col.tag == "hurtBoxRandall")
        {
            hurtBox_a_randall component = col.gameObject.GetComponent<hurtBox_a_randall>();
            if (component != null && component.playerCC.name != "RandallCC")
            {
                this._randallIsInTrigger = false;
            }
        }
    }

    private IEnumerator waitingForInput()
    {
        bool _buttonPressed = false;
        if (this.stickUp != null)
        {
            this.stickUp.SetActive(true);
        }
        while (true)
        {
            if (!this._randallIsInTrigger)
            {
                if (this.stickUp != null)
                {
                    this.stickUp.SetActive(false);
                }
                break;
            }
            // WasPressed is read once per fixed step while the player stays inside.
            _buttonPressed = RandallInputManager.Instance.CharacterActions.Jab.WasPressed;
            if (_buttonPressed)
            {
                this.ProcessRemuneration();
                if (this.stickUp != null)
                {
                    this.stickUp.SetActive(false);
                }
                break;
            }
            yield return new WaitForFixedUpdate();
        }
        yield break;
    }

    public void ProcessRemuneration()
    {
        // The active check, and the clear right after it, make each pickup grant only once per
        // enable, whichever path calls in.
        if (this.active)
        {
            if (this.remunerationContainerValue != RandallCharContainers.NONE)
            {
                // Recording the container first means Awake will hide this pickup the next time it
                // loads.
                RandallGame.Instance.CharData.AddContainer(this.remunerationContainerValue);
            }
            this.active = false;
            // A null, empty or single-space name means no sound is played.
            if (this.SoundName != null && this.SoundName != string.Empty && this.SoundName != " ")
            {
                DarkTonic.MasterAudio.MasterAudio.PlaySound(this.SoundName, this.intensity);
            }
            switch (this.remunerationType)
            {
                case RemunerationType.HeartContainer:
                    // A container counts as four pieces: HeartContainer passes 4 and HeartPiece
                    // passes 1, and the mental gauge uses the same split.
                    EncounterController.Instance.remunerationManager.setHeartPiece(4);
                    break;
                case RemunerationType.MentalContainer:
                    EncounterController.Instance.remunerationManager.setMentalEnergyPiece(4);
                    break;
                case RemunerationType.HeartPiece:
                    EncounterController.Instance.remunerationManager.setHeartPiece(1);
                    break;
                case RemunerationType.MentalPiece:
                    EncounterController.Instance.remunerationManager.setMentalEnergyPiece(1);
                    break;
                case RemunerationType.EnergyRestorer:
                    // Types that need extra data read it from a sibling component and grant
                    // nothing when that component is missing.
                    if (base.GetComponent<EnergyRestorerController>() != null)
                    {
                        EncounterController.Instance.remunerationManager.RestoreMentalPower(base.GetComponent<EnergyRestorerController>().EneryToRestore);
                    }
                    break;
                case RemunerationType.CollectableItem:
                    if (base.GetComponent<CollectiblesController>() != null)
                    {
                        EncounterController.Instance.remunerationManager.setCollectable(base.GetComponent<CollectiblesController>().tipo);
                    }
                    break;
                case RemunerationType.HealthRegenBoost:
                    EncounterController.Instance.remunerationManager.setHealRegenBoost();
                    break;
                case RemunerationType.EnergyRegenBoost:
                    EncounterController.Instance.remunerationManager.setEnergyRegenBoost();
                    break;
                case RemunerationType.ForceBoost:
                    EncounterController.Instance.remunerationManager.setForceBoost();
                    break;
                case RemunerationType.EnergyBoost:
                    EncounterController.Instance.remunerationManager.setMentalBoost();
                    break;
                case RemunerationType.MentalTimeBoost:
                    EncounterController.Instance.remunerationManager.setPosesionTimeBoost();
                    break;
                case RemunerationType.EnableWallCollision:
                    EncounterController.Instance.remunerationManager.setWallCollisionActive();
                    break;
                case RemunerationType.EnableMentalPunch:
                    EncounterController.Instance.remunerationManager.setMentalPunchActive();
                    break;
                case RemunerationType.EnablePuppet:
                    EncounterController.Instance.remunerationManager.setPuppetActive();
                    break;
                case RemunerationType.EnableSpecials:
                    EncounterController.Instance.remunerationManager.setSpecialsActive();
                    break;
                case RemunerationType.Credits:
                    if (base.GetComponent<CreditsController>() != null)
                    {
                        // Credits are added to the current balance: 10 held plus a Value of 5
                        // becomes 15.
                        EncounterController.Instance.remunerationManager.setCredits(EncounterController.Instance.remunerationManager.Credits + base.GetComponent<CreditsController>().Value);
                    }
                    break;
                case RemunerationType.EnableLedgeGrab:
                    EncounterController.Instance.remunerationManager.setLedgeActive();
                    break;
            }
            if (this.myDialogBox != null)
            {
                this.myDialogBox.setRewardText(true, this.TitleText, this.DescriptionText);
            }
            if (this.withMusic)
            {
                base.StartCoroutine("triggerMusic");
            }
            // When no linked object is set, the pickup hides its own game object instead.
            this.SetObjectStatus(false);
            if (this.objectToSetStatus == null)
            {
                base.gameObject.SetActive(false);
            }
        }
    }

    private IEnumerator triggerMusic()
    {
        // Switches to the cutscene theme for duracionMusica seconds, then leaves the cutscene.
        psai.net.PsaiCore.Instance.CutSceneEnter(this.musicThemeId, this.musicIntensity);
        yield return new WaitForSeconds(this.duracionMusica);
        psai.net.PsaiCore.Instance.CutSceneLeave(false, false);
        yield break;
    }
}
