/*
 * Pulses a UI element's uniform scale back and forth between minScale and maxScale.
 */
using UnityEngine;

public class RectTransformScale : MonoBehaviour {
    RectTransform myTransform;

	public float minScale = 1.0f;
	public float maxScale = 1.0f;
    public float scaleSpeed = 1.0f;

	private float currentScale;

	private float currentTime;

	private float direction;

	public void Awake() {
        myTransform = GetComponent<RectTransform>();
		currentTime = 0;
		direction = 1.0f;
	}

	public void Update () {
        if (myTransform != null) {
			UpdateScale();
        }
	}

	public void UpdateScale() {
		// currentTime bounces between 0 and 1 at scaleSpeed per second. With speed 2, min 1 and
		// max 1.2, it grows for half a second, then shrinks for half a second, and the scale is
		// 1.1 midway.
		currentTime += Time.deltaTime * direction * scaleSpeed;
		
		if (currentTime >= 1)
		{
			currentTime = 1;
			direction = -direction;
		}
		else if(currentTime <= 0)
		{
			currentTime = 0;
			direction = -direction;
		}

		currentScale = Mathf.Lerp(minScale, maxScale, currentTime);
		myTransform.localScale = Vector3.one*currentScale;
	}
}
