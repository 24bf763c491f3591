using UnityEngine;
using UnityEngine.UI;

// Animation of UIImage by Alpha
[RequireComponent(typeof(Image))]
public class UIImageAlphaFadeAnimation : MonoBehaviour
{
	
	public enum AlphaChangeType { Lineal, Cuadratic };
	/// <summary>
	/// The curve is applied only to the output value. Quadratic turns 0.5 into 0.25, so the image
	/// stays fainter for longer.
	/// </summary>
	private static float changeAlpha( AlphaChangeType type, float alphaValue )
	{
		float a=alphaValue;
		switch(type) {
		case AlphaChangeType.Lineal:
			a= alphaValue;
			break;
		case AlphaChangeType.Cuadratic:
			a=alphaValue*alphaValue;
			break;
		}

		return a;
	}

	public AlphaChangeType changeType;

	// Speed animation
	public float speed = 1.0f;
	
	// Maximum value of alpha for clamp animation
	public float maxValue = 1.0f;
	
	// Minimum value of alpha for clamp animation
	public float minValue = 0.0f;
	
	protected Image uiImage;
	
	// Current animation value of alpha
	private float alpha;
	
	// Direction of animation by using sign value.
	private float direction;
	
	
	protected void Start()
	{
		uiImage = GetComponent<Image>();
		
		// Initial values
		alpha = 0.0f;
		// +1 fades in and -1 fades out.
		direction = 1.0f;
		
		// Int and parse the ranges
		minValue = Mathf.Max(minValue, 0.0f);
		// Limits the range to 0..1.
		maxValue = Mathf.Min(maxValue, 1.0f);
		
		// Starts at the minimum and fades in.
		alpha = minValue;
	}
	
	
	/// <summary>
	/// Speed scales with the range, so each leg lasts 1/speed seconds whatever the range. With
	/// speed 1, both 0..1 and 0.2..0.6 take 1 s up and 1 s down.
	/// </summary>
	protected void Update()
	{		
		// Calculate the speed with range to parameter is not dependent with the value range
		float calculateSpeed = (maxValue - minValue) * speed;
		
		// Calculate the new alpha
		alpha += Time.deltaTime * direction * calculateSpeed;
		
		
		// Clamp the range with animation direction
		if (alpha >= maxValue && direction > 0.0f) {
			// Change direction to ease in
			direction = -1.0f;
			
			// Adjust to maximum
			alpha = maxValue;
		}
		else if (alpha <= minValue && direction < 0.0f) {
			// Change direction to ease out
			direction = 1.0f;
			
			// Adjust to minimum
			alpha = minValue;
		}
		
		
		// The bounce points use the linear alpha, so the curve does not change the timing.
		float alphaCambiado = changeAlpha(changeType,alpha);
		// Apply alpha to the image
		uiImage.canvasRenderer.SetAlpha(alphaCambiado);
	}
}
