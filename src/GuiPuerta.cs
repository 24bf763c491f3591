/*
 * Fades the alpha of each child that has a GUIText or GUITexture, either to 0 or to 0.75. All
 * fades use one named FadeTo coroutine and read a shared target that FadeToZero and FadeToVisible
 * set just before starting them.
 */
using UnityEngine;
using System.Collections;

public class GuiPuerta : MonoBehaviour {

	public easeEquations easeTypes;
	
	bool sceneStarting = true;
	
	private float valEnd;
	
	public bool guiVisibleStart = false;
	public Vector2 tamanioFondo;
	public float tiempoAlpha = 0.5f;
	
	
	
	void Start () {
		easeTypes = gameObject.AddComponent<easeEquations>();
		
		Transform localTransformGUI = transform;
		localTransformGUI.gameObject.active = true;
		valEnd = 0f;

		// A GUI that should start hidden fades its children to 0 as soon as the scene starts.
		if(guiVisibleStart == false){
			foreach (Transform GuiChild in localTransformGUI)
				{
					
					
					if(GuiChild.GetComponent<GUIText>() || GuiChild.GetComponent<GUITexture>())
					{
					   StartCoroutine("FadeTo", GuiChild);	
					}
					
				}
		} // fin if invisible
	} // fin start

	
	public void FadeToZero(){
		
		// StopCoroutine by name ends every running FadeTo, so a new fade never competes with an
		// old one.
		StopCoroutine("FadeTo");
		StopCoroutine("FadeTo");
		
		Transform localTransformGUI = transform;
			valEnd = 0f;
			foreach (Transform GuiChild in localTransformGUI)
				{
					if(GuiChild.GetComponent<GUIText>() || GuiChild.GetComponent<GUITexture>())
					{
					   StartCoroutine("FadeTo", GuiChild);	
					}
					
				}
	}
	
	public void FadeToVisible(){
		
		StopCoroutine("FadeTo");
		StopCoroutine("FadeTo");
		Transform localTransformGUI = transform;
			valEnd = 0.75f;
			foreach (Transform GuiChild in localTransformGUI)
				{
					if(GuiChild.GetComponent<GUIText>() || GuiChild.GetComponent<GUITexture>())
					{
					   StartCoroutine("FadeTo", GuiChild);	
					}
					
				}
	} // fin FadeToVisible
	
	
	//para que la guinesyta haga el fademe
	public IEnumerator FadeTo(Transform GuiChild) {
		
		// The target is copied when the coroutine starts, so later changes to valEnd do not affect
		// a running fade.
		float _valEnd = valEnd;
		
		float tiempoX = 0.25f;
		// Only a target of exactly 1 uses the full tiempoAlpha. Both 0 and 0.75 use half of it:
		// 0.25 s with the default 0.5.
		if(_valEnd == 1){
			tiempoX = tiempoAlpha;
		} else {
			tiempoX = tiempoAlpha/2;
		}
		
		float tStart = 0;
		float tFinal = tiempoX;
		
		Color colorInit = (GuiChild.GetComponent<GUIText>()!=null) ? GuiChild.GetComponent<GUIText>().color : GuiChild.GetComponent<GUITexture>().color;
		
		Color newColor = colorInit;
		newColor.a = _valEnd;
		
		Color colorFin = newColor;
		
		Color colorCurrent = colorInit;
		
		// Vector4.Lerp clamps its factor at 1, so once tStart reaches tFinal the color equals the
		// target and the loop ends.
		while (Vector4.Distance (colorFin, colorCurrent) > 0) {
			//interpolation factor
			float _time = tStart / tFinal;
			colorCurrent = Vector4.Lerp(colorInit, colorFin, _time);
			
			if(GuiChild.GetComponent<GUIText>()!=null){
				GuiChild.GetComponent<GUIText>().color = colorCurrent;
			} else {
				GuiChild.GetComponent<GUITexture>().color = colorCurrent;
			}
			tStart+=Time.fixedDeltaTime;
			yield return new WaitForFixedUpdate();
		} // fin while
		
	} // fin FadeTo
	
}
