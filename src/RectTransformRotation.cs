/*
 * Spins a UI element about its local z axis at rotationSpeed degrees per second, scaled by frame
 * time; without a RectTransform nothing happens.
 */
using UnityEngine;

public class RectTransformRotation : MonoBehaviour {
    RectTransform myTransform;

	public float rotationSpeed = 1.0f;

    private static Vector3 uiUpVector = new Vector3(0f,0f,1f);

	public void Awake() {
        myTransform = GetComponent<RectTransform>();
	}

	public void Update () {
        if (myTransform != null) {
            UpdateRotation();
        }
	}

    private void UpdateRotation() {
        myTransform.Rotate(uiUpVector*rotationSpeed*Time.deltaTime);
    }
}
