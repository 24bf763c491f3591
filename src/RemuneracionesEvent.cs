/*
 * Shows a points popup by growing a GUI transform's scale from 0 to 1 with an eased coroutine,
 * keeps it up for TimeShow seconds, then shrinks it back to 0. ShowRemuneracion is the entry
 * point. It writes the text, starts the grow animation only when the popup isn't already at full
 * size, and restarts the hide timer, so repeated calls extend how long the popup stays visible.
 * Instance points at the most recently awakened component.
 */
using UnityEngine;
using System.Collections;

public class RemuneracionesEvent : MonoBehaviour {

	//--------
	//PUBLICOS
	//--------
	public static RemuneracionesEvent Instance;

	//--------
	//NO PUBLICOS
	//--------
	private easeEquations easeEqVar;
	public RemuneracionGUI remuneracionGUI;
	
	private IEnumerator showHideDisplayCoroutine = null;
	private IEnumerator hideDisplay = null;

	public float TimeTransitionRemun = 0.5f;
	public float TimeShow = 2f;
	

	void Awake(){
		Instance = this;	
	}

	// Use this for initialization
	void Start () {

		// easeEqVar is assigned only here, so the scale animation needs Start to have run first.
		easeEqVar = this.gameObject.AddComponent<easeEquations>();
		
	}
		
	// Update is called once per frame
	void Update () {
	}

	/// <summary>
	/// Muestra los puntos obtenidos y los oculta despues de TimeShow segundos
	/// </summary>
	/// <param name="puntos">cantidad de puntos</param>
	public void ShowRemuneracion(float puntos)
	{
		if(remuneracionGUI == null)
			return;

		//DETIENE TODAS LAS COROUTINES
		if (hideDisplay != null) {
			StopCoroutine (hideDisplay);
		}
		if (showHideDisplayCoroutine != null) {
			StopCoroutine (showHideDisplayCoroutine);
		}
		// A value of 5 shows as "+5".
		remuneracionGUI.puntosTxt.text = "+" + puntos.ToString();

        if (remuneracionGUI.thisObj.localScale.x != 1)
        {
            showHideDisplayCoroutine = ShowHideDisplayCoroutine("muestra");
            StartCoroutine(showHideDisplayCoroutine);
        }
		hideDisplay = HideDisplay ();
		StartCoroutine (hideDisplay);
	}


    public IEnumerator HideDisplay()
    {
        yield return new WaitForSeconds(TimeShow);
        StartCoroutine("ShowHideDisplayCoroutine", "oculta");
    }

    public IEnumerator ShowDisplayCoroutine()
    {
        StartCoroutine("ShowHideDisplayCoroutine", "muestra");
        yield return new WaitForFixedUpdate();
    }

    public IEnumerator ShowHideDisplayCoroutine(string tipo)
    {
        Debug.Log("-------------" + tipo);
        float valorInicial = 0;
        float valorFinal = 1;
        float valorCurrent = valorInicial;
        Vector3 ScaleDisplay = remuneracionGUI.thisObj.localScale;

        float tiempoInicial = 0;
        float tiempoFinal = tipo == "muestra" ? TimeTransitionRemun : TimeTransitionRemun;

        float tiempoCurrent = tiempoInicial;
        float easeValor = 0.0f;
        // Each step waits for a fixed update, so time advances by Time.fixedDeltaTime. With a
        // fixed step of 0.02 s, the default 0.5 s transition runs 25 steps.
        while (tiempoCurrent < tiempoFinal)
        {
            // The eased value is used as a 0 to 1 progress figure: it is taken directly as the
            // scale when showing, and as 1 minus it when hiding.
            easeValor = easeEqVar.easeOutExpo(tiempoCurrent, valorInicial, valorFinal - valorInicial, tiempoFinal);
            valorCurrent = easeValor;

            tiempoCurrent += Time.fixedDeltaTime;
            if (tipo == "muestra")
            {
                ScaleDisplay.x = ScaleDisplay.y = ScaleDisplay.z = valorCurrent;
            }
            else
            {
                ScaleDisplay.x = ScaleDisplay.y = ScaleDisplay.z = 1f - valorCurrent;
            }
            remuneracionGUI.thisObj.localScale = ScaleDisplay;
            yield return new WaitForFixedUpdate();

        }
        // The loop exits before reaching its last time step, so the scale is snapped here to its
        // exact end value of 1 or 0.
        if (tipo == "muestra")
        {
            ScaleDisplay.x = ScaleDisplay.y = ScaleDisplay.z = 1f;
        }
        else
        {
            ScaleDisplay.x = ScaleDisplay.y = ScaleDisplay.z = 0f;
        }
        remuneracionGUI.thisObj.localScale = ScaleDisplay;
    }

    public IEnumerator BrincaPuntos()
    {

        yield return new WaitForFixedUpdate();        
    }
}
