/*
 * Sets fixed opening and initial angles on the saw's material once, converted from degrees to
 * radians, then passes the saw's current z rotation to the material each LateUpdate.
 */
using UnityEngine;

public class SawRotationToShader : MonoBehaviour {
    private Transform thisTransform;
    private Material sawMaterial;
    public float openingAngle = 90f;
    public float initialAngle = 90f;

    private void Start() {
        CalculateInitialData();
    }

    private void LateUpdate() {
        SetRotationToShader();
    }

    private void CalculateInitialData() {
        sawMaterial = GetComponent<SpriteRenderer>().material;
        // Degrees to radians; for example, 90 becomes π/2.
        sawMaterial.SetFloat("_BaseTheta", openingAngle * Mathf.PI / 180f);
        sawMaterial.SetFloat("_Theta", initialAngle * Mathf.PI / 180f);
        thisTransform = transform;
    }

    private void SetRotationToShader() {
        // Measures the rotation in the opposite sense; a z rotation of 90 degrees gives 1.5π.
        float variableTheta = 2f * Mathf.PI - thisTransform.eulerAngles.z * Mathf.PI / 180f;
        sawMaterial.SetFloat("_VariableTheta", variableTheta);
    }
}
