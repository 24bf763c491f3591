/*
 * Slides two ledges down by distanceToLowerLedges over secondsToLowerLedges, one fixed step at a
 * time, then deactivates this object.
 */
using UnityEngine;
using System.Collections;

public class LowerLedgesController : MonoBehaviour
{
    public GameObject Ledge1, Ledge2;
    public float distanceToLowerLedges, secondsToLowerLedges;

    public void StartLowering()
    {
        StartCoroutine("LowerLedges");
    }

    IEnumerator LowerLedges()
    {
        float seconds = 0f;
        // Speed in units per second: 4 units over 2 s gives 2, so each 0.02 s step lowers both
        // ledges by 0.04. With secondsToLowerLedges at zero, the loop exits before this value is
        // used.
        float yPortion = distanceToLowerLedges / secondsToLowerLedges;
        Vector3 ledge1Pos = Ledge1.transform.localPosition;
        Vector3 ledge2Pos = Ledge2.transform.localPosition;

        while (true)
        {
            if (seconds >= secondsToLowerLedges)
            {
                break;
            }

            // Moves before the first wait and stops once the summed step time reaches
            // secondsToLowerLedges.
            float myDeltaTime = Time.fixedDeltaTime;
            ledge1Pos.y -= yPortion * myDeltaTime;
            ledge2Pos.y -= yPortion * myDeltaTime;

            Ledge1.transform.localPosition = ledge1Pos;
            Ledge2.transform.localPosition = ledge2Pos;

            yield return new WaitForFixedUpdate();
            seconds += myDeltaTime;
        }
        gameObject.SetActive(false);
    }
}
