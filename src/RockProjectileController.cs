/*
 * Animates a rock projectile with two endless coroutines started in Start: one rotates it about Z,
 * flipping direction after each random span between minSeconds and maxSeconds, and the other walks
 * myLight's intensity toward random targets between minIntensity and maxIntensity.
 */
using UnityEngine;
using System.Collections;

public class RockProjectileController : MonoBehaviour 
{

    public Light myLight;
    public float minIntensity = 0.3f;
    public float maxIntensity = 1.4f;
    public float interval = 0.1f;
    public int framesPerInterval = 4;

    public float minSeconds = 0.1f;
    public float maxSeconds = 0.3f;
    
    public float rotationSpeed = 0.2f;

	void Start () 
    {
        StartCoroutine("lightProcess");
        StartCoroutine("rockRotate");
	}

    IEnumerator rockRotate()
    {
        float seconds = 0f;
        while (true)
        {
            seconds = Random.Range(minSeconds, maxSeconds);
            rotationSpeed *= -1;

            while (seconds > 0f)
            {
                // rotationSpeed is in degrees per second and is negated at the start of each span.
                transform.Rotate(Vector3.forward,rotationSpeed * Time.deltaTime);

                yield return new WaitForFixedUpdate();
                seconds -= Time.fixedDeltaTime;
            }
            yield return null;
        }
    }

    IEnumerator lightProcess()
    {
        int currentFrames = 0;
        float nextIntensity = 0;
        while(true)
        {
            nextIntensity = Random.Range(minIntensity, maxIntensity);
            // Intensity moves in steps of interval, each followed by one frame and
            // framesPerInterval physics steps, until it passes the target, so it can overshoot:
            // from 1.0 toward 0.75 with 0.1 steps it stops at 0.7.
            if (myLight.intensity > nextIntensity)
            {
                while (myLight.intensity > nextIntensity)
                {
                    currentFrames= 0;
                    myLight.intensity -= interval;
                    yield return null;
                    while (currentFrames < framesPerInterval)
                    {
                        yield return new WaitForFixedUpdate();
                        currentFrames++;
                    } 
                }
            }
            else     
            {
                while (myLight.intensity < nextIntensity)
                {
                    currentFrames = 0;
                    myLight.intensity += interval;
                    yield return null;
                    while (currentFrames < framesPerInterval)
                    {
                        yield return new WaitForFixedUpdate();
                        currentFrames++;
                    }
                }
            }
        }
    }

}
