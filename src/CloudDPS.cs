/*
 * A damage zone. While the player's hurt box is inside it and the player is not in spider form, it
 * removes a tenth of dps from the life gauge every 0.1 seconds. It also parents a pooled poison or
 * fire effect to the player's hit-effects object. Leaving the zone stops the damage after a 0.2
 * second grace period. When life reaches zero, the KillAndRespawn on the same object evaluates the
 * kill.
 */
using UnityEngine;
using System.Collections;

public class CloudDPS : MonoBehaviour {
    public bool EfectoFuego;
    public bool fadingCloud;
    public float timeOn;
    public float timeOff;

    private bool randallInside;
    private KillAndRespawn killControler;
    private GameObject fxEnvenenamiento;

    /// <summary>
    /// Damage per second, applied in tenths; for example, 20 removes 2 every 0.1 seconds.
    /// </summary>
    public float dps = 20f;

    private void Start() {
        fxEnvenenamiento = Singleton<PoolFXManager>.Instance.GetPooledObject(EfectoFuego ? "reaccion-fuego" : "reaccion-envenamiento");
        killControler = GetComponent<KillAndRespawn>();
    }

    private void OnTriggerEnter(Collider col) {
        if (col.gameObject == EncounterController.Instance.ThePlayerController.myHurtBox
            && !EncounterController.Instance.ThePlayerController.randyIsSpider) {
            // Stopping both coroutines first keeps a single damage loop running and cancels a
            // pending stop when the player re-enters within the grace period.
            StopCoroutine("stopdpsOnRandall");
            StopCoroutine("startdpsOnRandall");
            StartCoroutine("startdpsOnRandall", col);
        }
    }

    private void OnTriggerExit(Collider col) {
        if (col.gameObject == EncounterController.Instance.ThePlayerController.myHurtBox) {
            StartCoroutine("stopdpsOnRandall");
        }
    }

    private IEnumerator startdpsOnRandall(Collider col) {
        if (fxEnvenenamiento == null) {
            // stopdpsOnRandall clears the reference, so re-entering takes a fresh effect from the
            // pool.
            fxEnvenenamiento = Singleton<PoolFXManager>.Instance.GetPooledObject(EfectoFuego ? "reaccion-fuego" : "reaccion-envenamiento");
        }
        fxEnvenenamiento.transform.parent = EncounterController.Instance.ThePlayerController.FXGolpes.transform;
        fxEnvenenamiento.transform.localPosition = new Vector3(0f, 1.5f, 0f);
        fxEnvenenamiento.SetActive(true);

        while (true) {
            EncounterController.Instance.ThePlayerController.LifeGauge.CurrentValue -= dps * 0.1f;
            if (EncounterController.Instance.ThePlayerController.LifeGauge.CurrentValue <= 0f) {
                // After a kill the loop ends and the effect is hidden; damage only resumes on a
                // new enter.
                killControler.evealuaKill(col);
                fxEnvenenamiento.SetActive(false);
                break;
            }
            yield return new WaitForSeconds(0.1f);
        }
    }

    private IEnumerator stopdpsOnRandall() {
        // Grace period; re-entering before it ends cancels this coroutine, so damage continues
        // uninterrupted.
        yield return new WaitForSeconds(0.2f);
        StopCoroutine("startdpsOnRandall");
        if (fxEnvenenamiento != null) {
            fxEnvenenamiento.SetActive(false);
        }
        fxEnvenenamiento = null;
    }
}
