/*
 * Fades every sprite and Ferr2D terrain under a transform to white, and on the next call fades
 * them back to the colours they had at first. Each call flips the `original` flag, which picks the
 * direction. The first call in white mode records each child and its colour in two parallel lists.
 * Each renderer gets its own coroutine that lerps its colour once per fixed step over `tiempo`
 * seconds. The fade-back coroutines find their target colour by looking up the child's index in
 * those lists.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CambioColorTodo : MonoBehaviour
{
	/// <summary>
	/// True when the next ACambiarColorYa call fades toward white, recording colours on the first
	/// such call. False when it fades back to the recorded colours.
	/// </summary>
	public bool original = true;
	/// <summary>
	/// Parallel to listaColorsVector: the colour at index i there belongs to the child at index i
	/// here.
	/// </summary>
	public List<Transform> listaColors = new List<Transform>();
	public List<Vector4> listaColorsVector = new List<Vector4>();

	void Start ()
	{
	}

	void FixedUpdate ()
	{
	}
	
	public void ACambiarColor (){
		ACambiarColorYa (transform);
	}

	public void ACambiarColorYa (Transform contenedor){
		bool registrar = false;
		// GetComponentsInChildren returns contenedor itself as well as descendants at every depth.
		Transform[] childs = contenedor.GetComponentsInChildren<Transform>();
		// Recording happens only on a fade-to-white call while the list is empty, so later cycles
		// keep the first colours seen. Both lists are recreated together so their indices stay
		// paired.
		if (original && listaColors.Count==0) {
			listaColors = new List<Transform>();
			listaColorsVector = new List<Vector4>();
			registrar = true;
		}
		foreach (Transform child in childs) {
			if (child.GetComponent<SpriteRenderer> ()) {
				if (original) {
					SpriteRenderer spriteChild = child.GetComponent<SpriteRenderer> ();
					if (registrar) {
						listaColors.Add (child);
						listaColorsVector.Add (spriteChild.color);
					}
					// Each renderer gets its own coroutine, so all children fade at the same time
					// rather than one after another.
					StartCoroutine (bajaColor (1f, spriteChild));
				} else {
					SpriteRenderer spriteChild = child.GetComponent<SpriteRenderer> ();
					StartCoroutine (bajaColorRegreso (1f, spriteChild, child));
				}
			} else if (child.GetComponent<Ferr2DT_PathTerrain> ()) {
				if (original) {
					Ferr2DT_PathTerrain spriteChild = child.GetComponent<Ferr2DT_PathTerrain> ();
					if (registrar) {
						listaColors.Add (child);
						listaColorsVector.Add (spriteChild.vertexColor);
					}
					StartCoroutine (bajaColorpluma (1f, spriteChild));
				} else {
					Ferr2DT_PathTerrain spriteChild = child.GetComponent<Ferr2DT_PathTerrain> ();
					StartCoroutine (bajaColorplumaRegreso (1f, spriteChild, child));
				}
			}
		}
		// The flag flips as soon as the coroutines have started, so the next call reverses
		// direction even if this fade is still running.
		if (original) {
			original = false;
		} else {
			original = true;
		}
	}

	public void CambiaColorCorutina(){
	}

	IEnumerator bajaColor (float tiempo, SpriteRenderer srChild)
	{
		Color colorInit = srChild.color;  
		Color colorFin =  new Vector4(1f,1f,1f,1f);    
		Color colorCurrent = colorInit;
		float diferencia =1f;
		float tiempoX = diferencia * tiempo;
			float tStart = 0;
			float tFinal = tiempoX;
			// Vector4.Lerp clamps its factor to 0..1, so once tStart reaches tFinal the colour
			// equals white exactly and the loop ends. With tiempo 1 and a 0.02 s fixed step, that
			// takes about 50 steps.
			while (Vector4.Distance (colorFin, colorCurrent) > 0)
			{      
				float _time = tStart / tFinal;
				colorCurrent = Vector4.Lerp(colorInit, colorFin,  _time);
				srChild.color =  colorCurrent;
				tStart += Time.fixedDeltaTime;
				yield return new WaitForFixedUpdate();
			}

	}
	IEnumerator bajaColorpluma (float tiempo, Ferr2DT_PathTerrain srChild)
	{
		Color colorInit = srChild.vertexColor;  
		Color colorFin =  new Vector4(1f,1f,1f,1f);    
		Color colorCurrent = colorInit;
		float diferencia =1f;
		float tiempoX = diferencia * tiempo;
		float tStart = 0;
		float tFinal = tiempoX;
		while (Vector4.Distance (colorFin, colorCurrent) > 0)
		{      
			float _time = tStart / tFinal;
			colorCurrent = Vector4.Lerp(colorInit, colorFin,  _time);
			srChild.vertexColor =  colorCurrent;
			// The terrain is rebuilt every step so the changed vertexColor is applied to it.
			srChild.RecreatePath (true);
			tStart += Time.fixedDeltaTime;
			yield return new WaitForFixedUpdate();
		}
		
	}

	IEnumerator bajaColorRegreso (float tiempo, SpriteRenderer srChild, Transform child)
	{
		Color colorInit = srChild.color;  
		Color colorFin =  new Vector4(1f,1f,1f,1f);    
		Color colorCurrent = colorInit;
		float diferencia =1f;
		int i = 0;
		// Linear search for this child's recorded index. If the child was never recorded, colorFin
		// stays white.
		foreach (Transform childArrya in listaColors) {
			if (child == childArrya) {
				colorFin = listaColorsVector [i];
				break;
			}
			i++;
		}

		float tiempoX = diferencia * tiempo;
		float tStart = 0;
		float tFinal = tiempoX;
		while (Vector4.Distance (colorFin, colorCurrent) > 0)
		{      
			float _time = tStart / tFinal;
			colorCurrent = Vector4.Lerp(colorInit, colorFin,  _time);
			// Snapping to colorFin once the time factor passes 1 makes the distance exactly 0, so
			// the loop can end.
			if (_time >= 1f) colorCurrent = colorFin;
			srChild.color =  colorCurrent;
			tStart += Time.fixedDeltaTime;
			yield return new WaitForFixedUpdate();
		}

	}

	IEnumerator bajaColorplumaRegreso (float tiempo, Ferr2DT_PathTerrain srChild, Transform child)
	{
		Color colorInit = srChild.vertexColor;  
		Color colorFin =  new Vector4(1f,1f,1f,1f);    
		Color colorCurrent = colorInit;
		float diferencia =1f;
		int i = 0;
		foreach (Transform childArrya in listaColors) {
			if (child == childArrya) {
				colorFin = listaColorsVector [i];
				break;
			}
			i++;
		}
		float tiempoX = diferencia * tiempo;
		float tStart = 0;
		float tFinal = tiempoX;
		while (Vector4.Distance (colorFin, colorCurrent) > 0)
		{      
			float _time = tStart / tFinal;
			colorCurrent = Vector4.Lerp(colorInit, colorFin,  _time);
			if (_time >= 1f) colorCurrent = colorFin;
			srChild.vertexColor = colorCurrent;
			srChild.RecreatePath (true);
			tStart += Time.fixedDeltaTime;
			yield return new WaitForFixedUpdate();
		}
		
	}
	/// <summary>
	/// Maps 0–255 channels to Unity's 0–1 range with alpha 1. For example, 255, 128, 0 gives about
	/// (1, 0.502, 0).
	/// </summary>
	Color ConvertColor (int r, int g, int b)
	{
		Color color;
		color = new Color ((r / 255f), (g / 255f), (b / 255f));
		return color;
	}
	
	/// <summary>
	/// Same mapping as ConvertColor, but alpha is scaled too, so an alpha of 128 becomes about
	/// 0.502.
	/// </summary>
	Color ConvertColorAlpha (int r, int g, int b, int a)
	{
		Color color;
		color = new Color ((r / 255f), (g / 255f), (b / 255f),(a/255f));
		return color;
	}
}
