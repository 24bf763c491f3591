/*
 * Cycles a group of traps. Each on phase starts every trap's encenderTrampa coroutine, counts
 * tiempoEncendidas in fixed steps, then starts the off phase. The off phase starts apagarTrampa on
 * each trap and, while the group is on, counts tiempoApagadas and starts the on phase again. Start
 * turns the group on at once. apagarGrupo stops the loop, clears Encendido and runs one off phase
 * that does not loop back.
 */
using UnityEngine;
using System.Collections;

public class GrupoTrampas : MonoBehaviour 
{
    public Trampa[] trampas;

    public float tiempoEncendidas;
    public float tiempoApagadas;
    public bool encendido;

	// Use this for initialization
	void Start () 
    {
        encenderGrupo();
	}

    public void encenderGrupo()
    {
        Encendido = true;
        StartCoroutine("activarTrampas");
    }

    public void apagarGrupo()
    {
        // This stops only the group's own loop. The traps' coroutines run on their own components,
        // so they are not affected.
        StopAllCoroutines();
        Encendido= false;
        StartCoroutine("desactivarTrampas");
    }

    public IEnumerator activarTrampas()
    {
        foreach(Trampa trampa in trampas)
        {
            trampa.StartCoroutine("encenderTrampa");
        }

        float seconds = 0;

        while (true)
        {
            if (seconds >= tiempoEncendidas)
            {
                StartCoroutine("desactivarTrampas");
                break;
            }

            yield return new WaitForFixedUpdate();
            // Time is added after each wait, so a limit of 0 passes on the first check without
            // waiting.
            seconds += Time.fixedDeltaTime;
        }
        
    }

    public IEnumerator desactivarTrampas()
    {
        foreach (Trampa trampa in trampas)
        {
            trampa.StartCoroutine("apagarTrampa");
        }

        if (Encendido)
        {
            float seconds = 0;

            while (true)
            {
                if (seconds >= tiempoApagadas)
                {
                    StartCoroutine("activarTrampas");
                    break;
                }

                yield return new WaitForFixedUpdate();
                seconds += Time.fixedDeltaTime;
            }
        }
   
    }

    public bool Encendido
    {
        get { return encendido; }
        set { encendido = value; }
    }
}
