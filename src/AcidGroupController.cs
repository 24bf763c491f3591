/*
 * Fires the drops in DropCollection one after another, spaced by SecondsDelayBetweenDrops, after
 * an initial SecondsStartDelay. It then pauses for SecondsWaitNextWave and repeats the wave
 * indefinitely. All timing lives in one coroutine that counts time down by the fixed time step
 * after each WaitForFixedUpdate.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AcidGroupController : MonoBehaviour {
    public List<AcidDrop> DropCollection;
    public float SecondsStartDelay;
    public float secondsWave;
    public float seconds;
    public int nextDrop;
    public int totalDrops;
    public float SecondsDelayBetweenDrops = 0.4f;
    public float SecondsWaitNextWave = 2.3f;

    private void Start() {
        StartCoroutine("DropCycle");
    }

    private IEnumerator DropCycle() {
        secondsWave = 0f;
        seconds = 0f;
        // The count is read once when the coroutine starts, so drops added to the list later are
        // not included in the waves.
        totalDrops = DropCollection.Count;
        nextDrop = 0;

        while (seconds < SecondsStartDelay) {
            yield return new WaitForFixedUpdate();
            seconds += Time.fixedDeltaTime;
        }
        seconds = 0f;

        while (true) {
            if (secondsWave <= 0f) {
                while (nextDrop != totalDrops) {
                    // seconds is zero when the wave begins, so the first drop fires at once; with
                    // a 0.4 delay, three drops fire at about 0, 0.4 and 0.8 seconds.
                    if (seconds <= 0f) {
                        DropCollection[nextDrop].StartDrop();
                        nextDrop++;
                        seconds = SecondsDelayBetweenDrops;
                    }
                    yield return new WaitForFixedUpdate();
                    seconds -= Time.fixedDeltaTime;
                }
                secondsWave = SecondsWaitNextWave;
                nextDrop = 0;
            }
            yield return new WaitForFixedUpdate();
            secondsWave -= Time.fixedDeltaTime;
        }
    }
}
