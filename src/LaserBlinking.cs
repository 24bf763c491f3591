/*
 * Blinks a beam by toggling its Renderer and Light together. It stays on for onTime seconds and
 * off for offTime seconds; for example, with onTime 2 and offTime 1 the beam repeats a 3-second
 * cycle.
 */
using UnityEngine;

public class LaserBlinking : MonoBehaviour {

    public float onTime;
    public float offTime;
    float timer;

    void Update() {
        timer += Time.deltaTime;
        if (GetComponent<Renderer>().enabled && timer >= onTime) {
            SwitchBeam();
        }

        if (!GetComponent<Renderer>().enabled && timer >= offTime) {
            SwitchBeam();
        }
    }
    void SwitchBeam() {
        timer = 0.0f;
        GetComponent<Renderer>().enabled = !GetComponent<Renderer>().enabled;
        // The Light is flipped on its own rather than set from the Renderer, so if the two start
        // out of step they stay out of step.
        GetComponent<Light>().enabled = !GetComponent<Light>().enabled;
    }

}
