/*
 * Fades a sibling sprite to fully transparent when the object named RandallCC enters. Start picks
 * the sibling sprite renderer, and the fade runs once over tiempoAlpha seconds.
 */
using UnityEngine;
using System.Collections;

public class TriggerToAlpha : MonoBehaviour {
	private SpriteRenderer imagenOcultarGraficoEscondido;
	public float tiempoAlpha = 1f;

	private bool cambiando = false;
	
	void Start () {
		// Iterates the parent's children, this object included; if several have a SpriteRenderer,
		// the last one wins.
		foreach(Transform spriteHermano in transform.parent.transform)
		{
			if(spriteHermano.GetComponent<SpriteRenderer>())
			{
				imagenOcultarGraficoEscondido = spriteHermano.GetComponent<SpriteRenderer>();
			}
		}
	}

	void OnTriggerEnter(Collider col){
		if(col.transform.name == "RandallCC" && imagenOcultarGraficoEscondido != null && !cambiando)
		{
			StartCoroutine(cambiaColor());
		}
	}

	IEnumerator cambiaColor()
	{
		// cambiando is never cleared, so the fade starts at most once per instance.
		cambiando = true;
		if(imagenOcultarGraficoEscondido.color.a != 0f)
		{
			Color colorInit = imagenOcultarGraficoEscondido.color;
			Color newColor = imagenOcultarGraficoEscondido.color;
			newColor.a = 0f;
			Color colorFin = newColor;
			Color colorCurrent = colorInit;
			float tiempoX = tiempoAlpha;
			float tStart = 0;
			float tFinal = tiempoX;
			while(Vector4.Distance(colorFin,colorCurrent) > 0f)
			{
				// Progress is elapsed fixed steps over tiempoAlpha; e.g. tiempoAlpha 1 with a 0.02
				// s step reaches full transparency after 50 steps, and Lerp clamps values past 1
				// so the loop ends.
				float _time = tStart / tFinal;
				colorCurrent = Vector4.Lerp (colorInit, colorFin, _time);
				imagenOcultarGraficoEscondido.color = colorCurrent;
				Debug.Log("cambiando color"+colorCurrent.a);
				tStart += Time.fixedDeltaTime;
				yield return new WaitForFixedUpdate();
			}
		}
	}


}
