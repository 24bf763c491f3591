/*
 * Maps elapsed time onto an eased value that runs from b to b + c over duration d. Every method
 * stands alone: it takes t, b, c and d, returns a float, and shares no state, so calls need no
 * order. The InOut variants measure t in half-durations (0..2). They use the in-curve for the
 * first half and the mirrored out-curve for the second, and the two meet at b + c/2. Most curves
 * give b at t = 0 and b + c at t = d, but the Expo curves only approach those ends: easeInExpo(0)
 * gives b + c/1024. t is never clamped, so values outside 0..d extrapolate, and the Circ curves
 * then give NaN.
 */
using UnityEngine;

/// <summary>
/// Penner easing functions. Each one is f(t, b, c, d): t the elapsed time, b the start value,
/// c the total change and d the duration (not zero). It holds no state, so it also works when
/// made with new instead of AddComponent. RandallIk inherits them.
/// </summary>
public class easeEquations : MonoBehaviour
{
    // Lineal tween.
    public float linearTween(float t, float b, float c, float d)
    {
        // t/d is the fraction done: t = 1, b = 0, c = 10, d = 4 gives 2.5.
        return c * t / d + b;
    }

    public float easeInQuad(float t, float b, float c, float d)
    {
        t /= d;
        // With the same numbers, t becomes 0.25 and the result is 10 * 0.0625 = 0.625, so the
        // start is slow.
        return c * t * t + b;
    }
    public float easeOutQuad(float t, float b, float c, float d)
    {
        t /= d;
        // -c*t*(t-2) equals c*(1-(1-t)²), the in-curve mirrored: t = 0.25 gives 4.375 for c = 10.
        return -c * t * (t - 2) + b;
    }
    public float easeInOutQuad(float t, float b, float c, float d)
    {
        // t now counts half-durations, so t < 1 means the first half.
        t /= d / 2;
        if (t < 1)
        {
            return c / 2 * t * t + b;
        }
        t--;
        // After t-- the second half runs 0..1, and c/2*(1 + t*(2-t)) climbs from c/2 at the middle
        // to c at the end.
        return -c / 2 * (t * (t - 2) - 1) + b;
    }

    /* Cubic Tweening
     */
    public float easeInCubic(float t, float b, float c, float d)
    {
        t /= d;
        return c * t * t * t + b;
    }
    public float easeOutCubic(float t, float b, float c, float d)
    {
        t /= d;
        // Shifting t to -1..0 makes t³ + 1 rise from 0 to 1 with a flat finish.
        t--;
        return c * (t * t * t + 1) + b;
    }
    public float easeInOutCubic(float t, float b, float c, float d)
    {
        t /= d / 2;
        if (t < 1) return c / 2 * t * t * t + b;
        // t -= 2 puts the second half at -1..0, so t³ + 2 runs 1..2 and half of c times that runs
        // c/2..c.
        t -= 2;
        return c / 2 * (t * t * t + 2) + b;
    }

    /* Quartic Tweening
     */
    public float easeInQuart(float t, float b, float c, float d)
    {
        t /= d;
        return c * t * t * t * t + b;
    }
    public float easeOutQuart(float t, float b, float c, float d)
    {
        t /= d;
        t--;
        return -c * (t * t * t * t - 1) + b;
    }
    public float easeInOutQuart(float t, float b, float c, float d)
    {
        t /= d / 2;
        if (t < 1) return c / 2 * t * t * t * t + b;
        t -= 2;
        return -c / 2 * (t * t * t * t - 2) + b;
    }

    /* Quintic Tweening
     */
    public float easeInQuint(float t, float b, float c, float d)
    {
        t /= d;
        return c * t * t * t * t * t + b;
    }
    public float easeOutQuint(float t, float b, float c, float d)
    {
        t /= d;
        t--;
        return c * (t * t * t * t * t + 1) + b;
    }
    public float easeInOutQuint(float t, float b, float c, float d)
    {
        t /= d / 2;
        if (t < 1) return c / 2 * t * t * t * t * t + b;
        t -= 2;
        return c / 2 * (t * t * t * t * t + 2) + b;
    }

    /* Sinusoidal Tweening
     */
    public float easeInSine(float t, float b, float c, float d)
    {
        // The cosine of a quarter turn falls from 1 to 0, so -c*cos + c rises from 0 to c.
        return -c * Mathf.Cos(t / d * (Mathf.PI / 2)) + c + b;
    }
    public float easeOutSine(float t, float b, float c, float d)
    {
        return c * Mathf.Sin(t / d * (Mathf.PI / 2)) + b;
    }
    public float easeInOutSine(float t, float b, float c, float d)
    {
        // Over a half turn, cos - 1 goes from 0 to -2, and times -c/2 that gives 0..c.
        return -c / 2 * (Mathf.Cos(Mathf.PI * t / d) - 1) + b;
    }

    /* Exponential Tweening
     */
    public float easeInExpo(float t, float b, float c, float d)
    {
        // The exponent runs from -10 to 0: halfway gives 2^-5, one thirty-second of c.
        return c * (float)Mathf.Pow(2, 10 * (t / d - 1)) + b;
    }
    public float easeOutExpo(float t, float b, float c, float d)
    {
        // At t = d this gives b + c * 1023/1024, not exactly b + c.
        return c * (float)(-Mathf.Pow(2, -10 * t / d) + 1) + b;
    }
    public float easeInOutExpo(float t, float b, float c, float d)
    {
        t /= d / 2;
        if (t < 1) return c / 2 * (float)Mathf.Pow(2, 10 * (t - 1)) + b;
        t--;
        return c / 2 * (float)(-Mathf.Pow(2, -10 * t) + 2) + b;
    }

    /* Circular Tweening
     */
    public float easeInCirc(float t, float b, float c, float d)
    {
        t /= d;
        // 1 - sqrt(1 - t²) at half time is about 0.134 of c.
        return -c * ((float)Mathf.Sqrt(1 - t * t) - 1) + b;
    }
    public float easeOutCirc(float t, float b, float c, float d)
    {
        t /= d;
        t--;
        return c * (float)Mathf.Sqrt(1 - t * t) + b;
    }
    public float easeInOutCirc(float t, float b, float c, float d)
    {
        t /= d / 2;
        if (t < 1) return -c / 2 * ((float)Mathf.Sqrt(1 - t * t) - 1) + b;
        t -= 2;
        return c / 2 * ((float)Mathf.Sqrt(1 - t * t) + 1) + b;
    }

    /* Back Tweening: overshoots the end by about 10 % and settles back.
     */
    public float BackEaseOut(float t, float b, float c, float d)
    {
        float s = 1.70158f;
        // t runs -1..0. The cubic is 0 at -1 and 1 at 0, and with this s it peaks at 1.1 near t =
        // -0.42, which is 58 % of d.
        t = t / d - 1;
        return c * (t * t * ((s + 1) * t + s) + 1) + b;
    }
}
