/*
 * Fades the alpha of this object's GUITexture with a linear tween over 0.75 s, stepping by
 * Time.deltaTime once per rendered frame. Three seconds after Start it fades from opaque to clear.
 * FadeToBlack first hides the GUISCollection display. FadeToBlackMultiple starts clearing 0.36 s
 * into a black fade, so both coroutines write alpha during the overlap.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

public class SceneFadeInOutLogo : MonoBehaviour
{
	public float fadeSpeed = 1.5f;
	
	private bool sceneStarting = true;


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
		GUISCollection.Instance.HideDisplay ();
		StartCoroutine (FadeTo (0f, 1f));
	}
	
	public IEnumerator FadeTo (float _valStart, float _valEnd)
	{	

		
		float timeStart = 0.0f;
		float timeEnd = 0.75f;
		
		float valStart = _valStart;
		float valEnd = _valEnd;
		
		float ease = 0f;
		
		Vector4 elColor =GetComponent<GUITexture>().color;
		
		while (timeStart<timeEnd) {

			ease = linearTween (timeStart,valStart,valEnd-valStart,timeEnd);
			elColor.w = ease;
			
			GetComponent<GUITexture>().color =elColor;
			
			timeStart+=Time.deltaTime;
			yield return null;
		}

		// The loop stops before writing the value for 0.75 s. So a fade that began at 1 is forced
		// to exactly 0, while a fade to black keeps its last tweened value.
		if (_valStart == 1) {
			elColor.w=0;
		}

		GetComponent<GUITexture> ().color = elColor;
		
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
