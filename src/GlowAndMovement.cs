/*
 * Makes an object pulse and bob. The child Light's intensity ramps linearly between maxIntensity
 * and minIntensity over time seconds, back and forth without end. The object also rises and falls
 * on a sine wave around the height it had when movement started. Both effects run as coroutines
 * started on enable and step once per fixed update.
 */
using UnityEngine;
using System.Collections;

public class GlowAndMovement : MonoBehaviour
{
    public float maxIntensity;
    public float minIntensity;

    private Light luz;

    private float tempVal;

    private Vector3 tempPos;

    public bool withGlow = true;
    public bool withMovement = true;

    public float time = 2f;
    public float amplitude = 0.3f;
    private float speed = 1f;

    // Use this for initialization
    void Awake()
    {
        luz = gameObject.GetComponentInChildren<Light>();
        if (luz != null)
        {
            luz.intensity = minIntensity;
        }
    }

    void OnEnable()
    {
        if (withGlow && luz != null)
        {
            StartCoroutine("GlowOut");
        }
        if (withMovement)
        {
            StartCoroutine("Move");
        }
    }

    public IEnumerator GlowOut()
    {
        float seconds = time;
        // The line is m·seconds+b, with seconds counting down from time: max 4, min 1 and time 2
        // give m 1.5, so intensity is 4 at the start, 2.5 after one second and 1 at the end.
        float m = (maxIntensity - minIntensity) / time;
        float b = minIntensity;
        while (seconds >= 0)
        {
            luz.intensity = m * seconds + b;
            seconds -= Time.fixedDeltaTime;
            yield return new WaitForFixedUpdate();
        }
        // GlowOut and GlowIn start each other, so the glow never stops on its own.
        StartCoroutine("GlowIn");
    }

    public IEnumerator GlowIn()
    {
        float seconds = 0;
        float m = (maxIntensity - minIntensity) / time;
        float b = minIntensity;
        while (seconds <= time)
        {
            luz.intensity = m * seconds + b;
            seconds += Time.fixedDeltaTime;
            yield return new WaitForFixedUpdate();
        }
        StartCoroutine("GlowOut");
    }

    public IEnumerator Move()
    {
        // The base height is taken when Move starts, so each enable bobs around the current
        // position.
        tempVal = transform.position.y;
        tempPos = transform.position;
        while (true)
        {
            tempPos.y = tempVal + amplitude * Mathf.Sin(speed * Time.time);
            transform.position = tempPos;
            yield return new WaitForFixedUpdate();
        }
    }

    private float easeInSine(float t, float b, float c, float d)
    {
        return -c * Mathf.Cos(t / d * (Mathf.PI / 2)) + c + b;
    }
}
