/*
 * Single trap switched by GrupoTrampas. encenderTrampa sets the particle emission to
 * intensidadEmision and enables the Danios child after tiempoActivarDanios seconds counted in
 * fixed steps. apagarTrampa sets emission to 0 and disables that child after the same delay. Start
 * finds the first particle system on this object or its children, and the Danios child. With no
 * particles, the emission changes are skipped.
 */
using UnityEngine;
using System.Collections;

public class Trampa : MonoBehaviour 
{
    public float intensidadEmision;
    public float tiempoActivarDanios;

    private ParticleSystem particulasTrampa;
    private GameObject daniosTrampa;

    private bool tieneParticulas;
    private bool encendido;

	// Use this for initialization
	void Start () 
    {
        particulasTrampa = GetComponentInChildren<ParticleSystem>();
        daniosTrampa = transform.Find("Danios").gameObject;

        if (particulasTrampa != null)
        {
            TieneParticulas = true;
        }
        else
        {
            TieneParticulas = false;
            intensidadEmision = 0;
        }
	}

    public IEnumerator encenderTrampa()
    {
        // Encendida becomes true at once when switching on, but becomes false only when damage is
        // switched off after the delay.
        Encendida = true;

        if (TieneParticulas)
        {
            particulasTrampa.emissionRate = intensidadEmision;
        }

        float seconds = 0;

        while (true)
        {
            if (seconds >= tiempoActivarDanios)
            {
                daniosTrampa.SetActive(true);
                break;
            }

            yield return new WaitForFixedUpdate();
            // Time is added after each wait, so with tiempoActivarDanios 0 the damage switches
            // without waiting.
            seconds += Time.fixedDeltaTime;
        }               
    }

    public IEnumerator apagarTrampa()
    {
        if (TieneParticulas)
        {
            particulasTrampa.emissionRate = 0;
        }

        float seconds = 0;

        while (true)
        {
            if (seconds >= tiempoActivarDanios)
            {
                daniosTrampa.SetActive(false);
                Encendida = false;
                break;
            }

            yield return new WaitForFixedUpdate();
            seconds += Time.fixedDeltaTime;
        }     
    }

    public bool Encendida
    {
        get { return encendido; }
        set { encendido = value; }
    }


    public bool TieneParticulas
    {
        get{return tieneParticulas; }
        set{ tieneParticulas = value; }
    }
}
