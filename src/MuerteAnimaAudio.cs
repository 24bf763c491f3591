/*
 * On every enable, waits secondsDelay and plays one of two generic death sounds.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DarkTonic.MasterAudio;


public class MuerteAnimaAudio : MonoBehaviour
{
    public float secondsDelay = 1.0f;
    void OnEnable()
    {        
        StartCoroutine("PlayDeathSound");
    }

    IEnumerator PlayDeathSound()
    {
        yield return new WaitForSeconds(secondsDelay);
        int rand = Random.Range(0, 100);
        // Range(0, 100) yields 0 to 99, so 51 of the 100 values pick the long sound.
        if (rand < 51)
        {
            MasterAudio.PlaySound("MuerteGenericaLargo", 1f);
        }
        else
        {
            MasterAudio.PlaySound("MuerteGenericaCorto", 1f);
        }
    }
}
