/*
 * Fades the alpha of this object's GUITexture with a linear tween, stepping by Time.fixedDeltaTime
 * on each physics update. Three seconds after Start it fades from 1 to 0 over 0.65 s. FadeToBlack
 * runs the reverse fade. FadeToBlackMultiple starts a clear fade 0.36 s into a black one, so two
 * coroutines write alpha together during the overlap.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

public class SceneFadeInOut : MonoBehaviour
{
	public float fadeSpeed = 1.5f;
	
	private bool sceneStarting = true;


	/// <summary>
	/// Returns b plus the fraction t/d of change c. For example, t 0.325, b 1, c -1 and d 0.65 give
	/// 0.5.
	/// </summary>
	public float linearTween (float t, float b, float c, float d)
	{
		return c * t / d + b;
	}



	void Awake ()
	{
	}

	void Start(){
		
			StartCoroutine(arranca());
		
	}

	IEnumerator arranca(){
		yield return new WaitForSeconds (3.0f);
		FadeToClear ();
	}
	
	void Update ()
	{
		
		if (sceneStarting)
			StartScene ();
	}

	
	public void FadeToClear ()
	{
		
		StartCoroutine (FadeTo (1f, 0f));
	
		
		
	}
	
	public void FadeToBlack ()
	{
		StartCoroutine (FadeTo (0f, 1f));
	}
	
	public IEnumerator FadeTo (float _valStart, float _valEnd)
	{	

		
		float timeStart = 0.0f;
		float timeEnd = 0.65f;
		
		float valStart = _valStart;
		float valEnd = _valEnd;
		
		float ease = 0f;
		
		Vector4 elColor =GetComponent<GUITexture>().color;
		
		while (timeStart<timeEnd) {
			ease = linearTween (timeStart,valStart,valEnd-valStart,timeEnd);
			elColor.w = ease;
			
			GetComponent<GUITexture>().color =elColor;
			
			timeStart+=Time.fixedDeltaTime;
			
			yield return new WaitForFixedUpdate();	
		}
		
		
	}
	
	public void FadeToBlackMultiple() {
		StartCoroutine ("FadeToBlackMultiple2");
	}

	public IEnumerator FadeToBlackMultiple2()
	{
		FadeToBlack();
		yield return new WaitForSeconds(.36f);
		FadeToClear();
	}
	
	void StartScene ()
	{
		
		
	}
	
	
	public void EndScene ()
	{
	}
}
