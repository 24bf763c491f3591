/*
 * Flamethrower hazard that switches a flame particle system, the children of a child named Danios,
 * and an optional sound. Each enable stops its coroutines and runs onStart. onStart finds the
 * children by name and sets the first on or off state from encendidoStart. With autoStart, it then
 * waits TimeDeleyInit seconds and calls StartFlame. StartFlame either begins an endless on/off
 * cycle or, when autoActivateDeactivate is off, turns the flame on and enables damage after
 * DamageActivationDelay; StopFlame ends that state.
 */
using UnityEngine;

public class Lanzallamas : MonoBehaviour
{
    public float tiempoApagado = 0.5f;
	public float tiempoEncendido = 1;
	public bool autoStart = true;
    public bool autoActivateDeactivate = true;
    public bool encendidoStart;
    private GameObject danios;
    private ParticleSystem flama;
    public float TimeDeleyInit;
    private bool daniosPrendidos;
    private AudioHazzardController audioController;

    private bool active;
    public bool Active { get { return active; } }

    public float DamageActivationDelay = 0.1f;

    void Awake()
    {
        audioController = GetComponent<AudioHazzardController>();
    }

    void OnEnable () 
    {
        StopAllCoroutines();
        onStart();
    }

    void OnDisable()
    {
        StopAllCoroutines();
    }
	
	public void onStart () 
    {
		// Only direct children are searched. If several share a name, the last one found is used.
		foreach(Transform child in transform)
        {
			if(child.gameObject.name == "Danios")
            {
                danios = child.gameObject; 
            }
            if (child.gameObject.name == "StageFX-lansallamas")
            {
                flama = child.GetComponent<ParticleSystem>();
            }
		}
        daniosPrendidos = false;
        if (encendidoStart)
        {
            if (audioController != null)
            {
                audioController.PlaySound();    
            }

            active = true;
            // An emission rate of 200 means on in this class, and 0 means off.
            flama.emissionRate = 200;
            daniosPrendidos = true;
        }
        else
        {
			flama.emissionRate = 0;
            if (audioController != null)
            {
                audioController.StopSound();
            }

            active = false;
        }

        if (danios != null)
        {
            foreach (Transform hijoDanio in danios.transform)
            {
                hijoDanio.gameObject.SetActive(daniosPrendidos);
            }
        }
        
        // If the named flame child is missing, the emissionRate lines above fail before this is
        // reached.
        if (autoStart)
			StartCoroutine(EsperaInit());
	}

    public void StartFlame()
    {

        if (autoActivateDeactivate)
        {
            StartCoroutine(CambiandoFlama());
        }
        else
        {
            active = true;
            flama.emissionRate = 200;
            if (audioController != null)
            {
                audioController.PlaySound();   
            }
            
            // Damage comes on after the delay. StopFlame cancels this pending call if it runs
            // first.
            Invoke("DamageStarter", DamageActivationDelay);
        }
    }

    void DamageStarter()
    {
        if (danios != null)
        {
            foreach (Transform hijoDanio in danios.transform)
            {
                hijoDanio.gameObject.SetActive(true);
            }
        }

        daniosPrendidos = true;
    }
    
    public void StopFlame()
    {
        CancelInvoke("DamageStarter");
        flama.emissionRate = 0;

        if (danios != null)
        {
            foreach (Transform hijoDanio in danios.transform)
            {
                hijoDanio.gameObject.SetActive(false);
            }
        }

        daniosPrendidos = false;

        if (audioController != null)
        {
            audioController.StopSound();    
        }

        active = false;
    }
	
	System.Collections.IEnumerator EsperaInit()
    {
		yield return new WaitForSeconds (TimeDeleyInit);
        StartFlame();
	}


	System.Collections.IEnumerator CambiandoFlama()
    {
		float tiempo = 0;
		// daniosPrendidos here names the phase being entered: true shows the flame for
		// tiempoEncendido, and false hides it for tiempoApagado.
		if(daniosPrendidos)
        {
            active = true;
            flama.emissionRate = 200;

            if (audioController != null)
            {
                audioController.PlaySound();    
            }
		    tiempo = tiempoEncendido;
		}
        else
        {
			flama.emissionRate = 0;

            if (audioController != null)
            {
                audioController.StopSound();   
            }
            
            tiempo = tiempoApagado;
            active = false;
		}

        // When turning on, damage lags the flame by 0.35 s. When turning off, damage changes at
        // once.
        float tiempoDanios = 0f;
        if (daniosPrendidos)
        {
            tiempoDanios = 0.35f;
        }

        yield return new WaitForSeconds(tiempoDanios);

        if (danios != null)
        {
            foreach (Transform hijoDanio in danios.transform)
            {
                hijoDanio.gameObject.SetActive(daniosPrendidos);
            }
        }

		// Flip the flag for the next phase. With encendidoStart false, the first phase is off for
		// 0.5 s by default, then on for 0.35 + 1 s, and so on, until coroutines are stopped.
		daniosPrendidos = !daniosPrendidos;

		yield return new WaitForSeconds (tiempo);
		StartCoroutine(CambiandoFlama());
	}
}
