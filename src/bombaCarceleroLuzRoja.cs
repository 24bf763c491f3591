/*
 * Blinks objeto by flipping its active state every segundos seconds, counted in fixed physics
 * steps. Unity stops coroutines when the object is disabled, so OnEnable restarts the loop;
 * isActive is not reset, so blinking resumes from its last state.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// LUZ ROJA DE CARCELERO BOMBA
/// </summary>
public class bombaCarceleroLuzRoja : MonoBehaviour
{
    public GameObject objeto;

    public float segundos;

    private bool isActive;

    private void OnEnable()
    {
        StartCoroutine("intermision");  
    }

    private IEnumerator intermision()
    {
        float currentSeconds = 0;
        while (true)
        {
            if (currentSeconds >= segundos)
            {
                currentSeconds = 0;
                isActive = !isActive;
                objeto.SetActive(isActive);
            }
            
            yield return new WaitForFixedUpdate();
            currentSeconds += Time.fixedDeltaTime; //0.01666f sale en 60fps
        }
    }
}
