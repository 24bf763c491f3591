/*
 * Fades scene lights toward per-index targets in lightProps when RandallCC enters the trigger or
 * ActivateTrigger is called. Each enabled index that is not already changing gets a color fade and
 * an intensity fade on its Light. The exception is index 5, which fades
 * RenderSettings.ambientLight instead. Fades step once per fixed update, and cambiando and
 * lightProps must be at least as long as LAS.LucesList.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class LightsTrigger : MonoBehaviour {
	public LightsActivateSystem LAS;
	public LightsPropiedades[] lightProps;
	public bool[] cambiando;
	public float tiempoLuz=0.5f;
	public float tiempoInten=0.5f;

	
	void OnTriggerEnter(Collider other){
		if (other.gameObject.name == "RandallCC") {
			for (int i=0; i<LAS.LucesList.Length; i++) {
				if (!cambiando [i] && lightProps [i].on_off) {
					// Index 5 never reads its LucesList entry; only its color target is used.
					if (i != 5) {
						StartCoroutine (cambiaColor (i));
						StartCoroutine (cambiaIntensidad (i));
					} else {
						StartCoroutine (cambiaColorAmbient (i));
					}
				}
			}

		}
	}
	IEnumerator cambiaColor(int i){
		// Only the color fades set cambiando, so the intensity fade started with it shares that
		// guard.
		cambiando [i] = true;
		Light luz = LAS.LucesList [i].GetComponent<Light> ();
		LightsPropiedades luzProps = lightProps [i];
		Color colorInit= luz.color;
		Color colorFin = luzProps.color;
		Color colorCurrent=colorInit;
		float diferencia = (1 - 0f);
		// diferencia is always 1, so the fade lasts tiempoLuz; at 0 the loop is skipped and the
		// color jumps straight to its target.
		float tiempoX = diferencia*tiempoLuz;
		float tStart = 0f;
		float tFinal = tiempoX;
		// Ends on its time and lands on colorFin exactly: a lerp at t = 1 can stop a float step
		// short of it.
		while(tStart < tFinal){
			float _time = tStart / tFinal;
			colorCurrent= Vector4.Lerp (colorInit, colorFin, _time);
			luz.color = colorCurrent;
			// With tiempoLuz 0.5 and a 0.02 fixed step this gives about 25 steps, t rising by 0.04
			// each.
			tStart += Time.fixedDeltaTime;				
			yield return new WaitForFixedUpdate ();;
		}
		luz.color = colorFin;
		cambiando [i] = false;
	}
	IEnumerator cambiaIntensidad(int i){
		
		Light luz = LAS.LucesList [i].GetComponent<Light> ();
		LightsPropiedades luzProps = lightProps [i];
		float lightInit= luz.intensity;
		float lightFin = luzProps.intensidad;
		float lightCurrent=lightInit;
		float diferencia = (1 - 0f);
		float tiempoX = diferencia*tiempoInten;
		float tStart = 0f;
		float tFinal = tiempoX;
		while(tStart < tFinal){
			float _time = tStart / tFinal;
			lightCurrent= Mathf.Lerp (lightInit, lightFin, _time);
			luz.intensity = lightCurrent;
			tStart += Time.fixedDeltaTime;
			yield return new WaitForFixedUpdate ();;
		}
		luz.intensity = lightFin;
	}
	IEnumerator cambiaColorAmbient(int i){
		cambiando [i] = true;
		Color luz = RenderSettings.ambientLight;
		LightsPropiedades luzProps = lightProps [i];
		Color colorInit= luz;
		Color colorFin = luzProps.color;
		Color colorCurrent=colorInit;
		float diferencia = (1 - 0f);
		float tiempoX = diferencia*tiempoLuz;
		float tStart = 0f;
		float tFinal = tiempoX;
		while(tStart < tFinal){
			float _time = tStart / tFinal;
			colorCurrent= Vector4.Lerp (colorInit, colorFin, _time);
			RenderSettings.ambientLight = colorCurrent;
			tStart += Time.fixedDeltaTime;				
			yield return new WaitForFixedUpdate ();;
		}
		RenderSettings.ambientLight = colorFin;
		cambiando [i] = false;
	}
	public void ActivateTrigger(){
		for (int i=0; i<LAS.LucesList.Length; i++) {
			// Same rule as the trigger path, so other scripts can start the fades without the
			// player entering.
			if (!cambiando [i] && lightProps [i].on_off) {
				if (i != 5) {
					StartCoroutine (cambiaColor (i));
					StartCoroutine (cambiaIntensidad (i));
				} else {
					StartCoroutine (cambiaColorAmbient (i));
				}
			}
		}
	}
}


/// <summary>
/// Targets for one light index; nombre is not read here.
/// </summary>
[System.Serializable]
public class LightsPropiedades{
	public float intensidad;
	public Color color;
	public bool on_off;
	public string nombre;
}
