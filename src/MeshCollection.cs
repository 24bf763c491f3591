/*
 * Groups mesh renderers so they can be enabled, tinted and faded together. State is read from the
 * first renderer and written to all of them. Colour goes to the _CustomColorMultiplier shader
 * property when a material has it, and to the material colour otherwise. FadeIn and FadeOut set a
 * target and a speed, stop the opposite fade coroutine and start their own, which moves alpha one
 * fixed step at a time until it reaches the target. With autoFade on, Update waits a random time
 * whenever alpha is exactly 0 or 1, then fades the other way.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MeshCollection : MonoBehaviour {

	public List<MeshRenderer> renderers;

	public bool fadedOnStart;
	public bool autoFadeInOnStart;

	public bool enableRendersOnFadeIn;

	float currentFadeSpeed;
	public bool isFading;

	public bool autoFade;
	public bool enableDisableOnFade;

	bool isFadingIn;
	bool isFadingOut;

	float fadeTarget;

	public float	fadeSpeed    = 10f,
					fadeSpeedOut = 10f,
					minWaitTime  = .5f,
					maxWaitTime  = 1;

	bool canAutoFade;

	public bool Enabled{
		// Reports only the first renderer's state and assumes the others match.
		get{ return renderers[0].enabled; }
		set{
			int nRenderers = renderers.Count;
			for (int i = 0; i < nRenderers; i++) {
				renderers [i].enabled = value;
			}
		}
	}

	public Color color{
		get{ 
			if (renderers [0].material.HasProperty ("_CustomColorMultiplier")) {
				return renderers[0].material.GetColor ("_CustomColorMultiplier");
			} else {
				return renderers [0].material.color; 
			}

		}
		set{ 
			int nRenderers = renderers.Count; 
			for (int i = 0; i < nRenderers; i++) {
				if (renderers [i].material.HasProperty ("_CustomColorMultiplier")) {
					renderers [i].material.SetColor ("_CustomColorMultiplier", value);
				} else {
					renderers [i].material.color = value;
				}
			}
		}
	}

	public void SetAlpha(float alphaValue){
		int nRenderers = renderers.Count; 
		for (int i = 0; i < nRenderers; i++) {
			if (renderers [i].material.HasProperty ("_CustomColorMultiplier")) {
				
				// On the custom-property path the shared material is changed, so every renderer
				// using that material gets the new alpha. The other path changes only this
				// renderer's own material instance.
				Color tmp = renderers [i].sharedMaterial.GetColor ("_CustomColorMultiplier");
				tmp.a = alphaValue;
				renderers [i].sharedMaterial.SetColor ("_CustomColorMultiplier", tmp);
			} else {
				Color tmp = renderers [i].material.color; 
				tmp.a = alphaValue;
				renderers [i].material.color = tmp;	
			}
		
		}
	}

	public void SetTexture(int rendererIndex, Texture2D textureToSet){
		renderers [rendererIndex].material.mainTexture = textureToSet;
	}

	public void Add(MeshRenderer renderToAdd){
		renderers.Add (renderToAdd);
	}

	public void RemoveAt(int rendererIndex){
		renderers.RemoveAt (rendererIndex);
	}

	public int Count{
		get { return renderers.Count; }
	}

	public MeshRenderer this[int i]{
		get	{ return renderers [i]; }
	}




	public bool FadeInFromZero(){
		return FadeInFromZero (true);
	}

	/// <summary>
	/// If a fade-in is already running, returns false and changes nothing, including alpha.
	/// </summary>
	public bool FadeInFromZero(bool enableRenders){
		
		if (!isFadingIn) {
			this.SetAlpha (0);
			if (enableRenders) {
				Enabled = true;
			}

			return FadeIn ();
		} else {
			return false;
		}
	}
	public bool FadeIn(){
		return FadeIn (fadeSpeed);	
	}

	/// <summary>
	/// Only one fade-in can run at a time, and a call made during one returns false. Any fade-out
	/// in progress is stopped and replaced.
	/// </summary>
	public bool FadeIn(float fadeSpeed){
		if (!isFadingIn) {
			isFadingIn = true;
			isFadingOut = false;
			currentFadeSpeed = fadeSpeed;
			fadeTarget = 1;

			StopCoroutine ("FadeOutRenderer");
			StartCoroutine ("FadeInRenderer");	
			return true;
		} else {

			return false;

		}
	}

	/// <summary>
	/// Works like FadeIn(speed) but stops at the given fadeTarget instead of 1.
	/// </summary>
	public bool FadeIn(float fadeTarget, float fadeSpeed){
		if (!isFadingIn) {
			isFadingIn = true;
			isFadingOut = false;
			currentFadeSpeed = fadeSpeed;
			this.fadeTarget = fadeTarget;
			StopCoroutine ("FadeOutRenderer");
			StartCoroutine ("FadeInRenderer");	
			return true;
		} else {
			return false;
		}
	}

	public bool FadeOut(){
		return FadeOut(fadeSpeedOut);
	}

	public bool FadeOut(float fadeSpeed){
		if (!isFadingOut) {
			isFadingIn = false;
			isFadingOut = true;
			currentFadeSpeed = fadeSpeed;
			fadeTarget = 0;
			StopCoroutine ("FadeInRenderer");
			StartCoroutine ("FadeOutRenderer");	
			return true;

		} else {
			return false;
		}
	}

	public bool FadeOut(float fadeTarget, float fadeSpeed){
		if (!isFadingOut) {
			isFadingIn = false;
			isFadingOut = true;
			currentFadeSpeed = fadeSpeed;
			this.fadeTarget = fadeTarget;
			StopCoroutine ("FadeInRenderer");
			StartCoroutine ("FadeOutRenderer");	
			return true;
		} else {
			return false;
		}
	}

	IEnumerator FadeInRenderer(){

		if (enableDisableOnFade) {
			Enabled = true;
		}
		isFading = true;
		Color endColor = color;

		// If alpha already meets the target, the loop is skipped and only the final snap runs.
		while (endColor.a < fadeTarget) {
			// Raises alpha by the speed times each fixed step. With speed 10 and 0.02 s steps,
			// alpha gains 0.2 per step and goes from 0 to 1 in five steps.
			endColor.a += currentFadeSpeed * Time.fixedDeltaTime;
			SetAlpha (endColor.a);

			yield return new WaitForSeconds (Time.fixedDeltaTime);
		}

		// Snaps to exactly fadeTarget because the last step can overshoot. Update's auto fade
		// compares alpha with exactly 0 and 1.
		endColor = new Color (color.r, color.g, color.b, fadeTarget);
		SetAlpha (endColor.a);
		isFadingIn = false;
		isFading = false;

	}

	IEnumerator FadeOutRenderer(){
		isFading = true;
		Color endColor = color;

		while (endColor.a > fadeTarget) {
			endColor.a -= currentFadeSpeed * Time.fixedDeltaTime;
			SetAlpha (endColor.a);

			yield return new WaitForSeconds (Time.fixedDeltaTime);
		}

		endColor = new Color (color.r, color.g, color.b, fadeTarget);
		SetAlpha (endColor.a);
		isFadingOut = false;

		isFading = false;
		if (enableDisableOnFade) {
			// Renderers are turned off only after the fade-out completes; FadeInRenderer turns
			// them on before fading in.
			Enabled = false;
		}
	}


	void Start () {
		
		if (fadedOnStart) {
			// Hides the meshes at start by setting alpha to 0 through color, which writes to every
			// renderer.
			Color newColor = new Color (color.r, color.g, color.b, 0);
			color = newColor;
			if (enableDisableOnFade) {
				Enabled = false;
			}
		}

		if (autoFadeInOnStart) {
			Color newColor = new Color (color.r, color.g, color.b, 0);
			color = newColor;
			FadeInFromZero (enableRendersOnFadeIn);
		}

		// Auto fade can begin only once Start has set the initial alpha.
		canAutoFade = true;
	}

	void Update () {
		if (autoFade && !isFading && canAutoFade) {
			// Only an alpha of exactly 0 or 1 picks a direction; any value in between starts
			// nothing.
			if (color.a == 0) {
				StartCoroutine (WaitForAutoFade (true));
			}else if (color.a == 1) {
				StartCoroutine (WaitForAutoFade (false));
			}
		}
	}

	IEnumerator WaitForAutoFade(bool makeFadeIn){
		// canAutoFade stops Update from starting another wait while this one is pending.
		canAutoFade = false;
		yield return new WaitForSeconds (Random.Range (minWaitTime, maxWaitTime));
		if (makeFadeIn) {
			FadeIn ();
		} else {
			FadeOut ();
		}
		canAutoFade = true;
	}

}
