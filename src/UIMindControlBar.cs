/*
 * Drives a bar that grows with calls to UpdateProgress and drains over time. Each call adds a step
 * that shrinks as progress rises, capped at MaxValue. While progress is above zero, Update removes
 * ReplenishValue times MaxValue every ReplenishTime seconds, never below zero. Every change
 * redraws the bar by scaling and moving its RectTransform, and StartBar and HideBar reset it and
 * show or hide its objects.
 */
using UnityEngine;

public class UIMindControlBar : MonoBehaviour 
{
	public GameObject boton;
	public GameObject barraObjeto;

	public UnityEngine.UI.Image barra;
    private static UIMindControlBar instance;

    private float progress;
	public float MaxValue = 3.6f;
	public float CurrentValue;

	[Range(0.0f, 0.3f)]
	public float ReplenishValue;

	public float ReplenishTime;
	public float MaxValueAdded;
	private float timeBetweenRepelish;

	public static UIMindControlBar Instance{
		get 
		{ 
			return instance;
		}
	}
	
	protected void Awake()
	{
		// The latest object to wake replaces any earlier one as Instance.
		instance = this;
	}

	void Update()
	{
		if(progress > 0)
		{
			if(timeBetweenRepelish >= ReplenishTime)
			{
				RepelishValue();
			}
			timeBetweenRepelish += Time.deltaTime;
		}
	}

	private void InitializeBar(){

	}

	public void StartBar(){
		timeBetweenRepelish = 0;
		ResetBar();
		GameObjectUtils.SafeSetActive(boton, true);
		GameObjectUtils.SafeSetActive(barraObjeto, true);
	}

	public void HideBar(){
		ResetBar();
        GameObjectUtils.SafeSetActive(boton, false);
		GameObjectUtils.SafeSetActive(barraObjeto, false);
	}

	public void RepelishValue(){
		timeBetweenRepelish = 0;
		// Example: with MaxValue 3.6 and ReplenishValue 0.1, each drain removes 0.36.
		float rellenado = MaxValue * ReplenishValue;
		float newProgress = progress - rellenado;

		if (newProgress < 0) {
			newProgress = 0;
		}
		progress = newProgress;

		if(barra)
        {
			RectTransform barRect = barra.rectTransform;
			
			float width = barRect.sizeDelta.x * 0.5f;
			// Progress sets the x scale directly and the x position at 50 per unit minus 180:
			// progress 2 gives scale 2 at x -80.
			float offset = 50 * progress - 180;
			
			barRect.localScale = new Vector3(progress, 4, 1);
			barRect.localPosition = new Vector3(offset, barRect.localPosition.y, 0);
		}
	}

	public void ResetBar(){
		timeBetweenRepelish = 0;
		progress = 0;

		if(barra)
        {
			RectTransform barRect = barra.rectTransform;
			
			float width = barRect.sizeDelta.x * 0.5f;
			float offset = 50 * progress - 180;
			
			barRect.localScale = new Vector3(progress, 4, 1);
			barRect.localPosition = new Vector3(offset, barRect.localPosition.y, 0);
		}
	}

	public void UpdateProgress ()
    {
		progress = progress + GetSummatory(progress);
        if (progress > MaxValue)
        {
            progress = MaxValue;
        }
        if(barra)
        {
            RectTransform barRect = barra.rectTransform;
            
			float width = barRect.sizeDelta.x * 0.5f;
			float offset = 50 * progress - 180;
						
			barRect.localScale = new Vector3(progress, 4, 1);
			barRect.localPosition = new Vector3(offset, barRect.localPosition.y, 0);
		}
	}

	public float GetSummatory(float porcentaje)
	{
		// Step by current progress: MaxValueAdded up to 0.8, then 0.4, 0.3 above 1.8, 0.2 above
		// 3.2; later tests override earlier ones, so 2.0 gives 0.3.
		float valorRetorno = MaxValueAdded;
		if(porcentaje > 0.8)
		{
			valorRetorno =  0.4f;
		}
		if(porcentaje > 1.8)
		{
			valorRetorno =  0.3f;
		}
		if(porcentaje > 3.2)
		{
			valorRetorno =  0.2f;
		}
		return valorRetorno;
	}


	public bool IsBarFull(){
		bool val = progress >= MaxValue;
		return val;
	}
}
