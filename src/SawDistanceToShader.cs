/*
 * Every LateUpdate, sets the saw material's _DrawLimit from the saw's distance to startPosition
 * and _Theta from its z rotation relative to the start-to-target direction. maxDistance is fixed
 * at Start; baseAngle is also fixed there unless recalculateBaseAngle is set.
 */
using UnityEngine;

public class SawDistanceToShader : MonoBehaviour {
    public Transform targetPosition;
    public Transform startPosition;
    public bool autoRun;
    public bool recalculateBaseAngle;

    private bool isRunning;
    private Transform thisTransform;
    private float maxDistance;
    private Material sawMaterial;
    private float baseAngle;

    private void Start() {
        CalculateInitialData();
        if (autoRun) {
            isRunning = true;
        }
    }

    private void LateUpdate() {
        SetDistanceToShader();
    }

    private void CalculateInitialData() {
        sawMaterial = GetComponent<SpriteRenderer>().material;
        thisTransform = transform;
        // Computed once, so later movement of the start or target changes the measured distances
        // but not this scale.
        maxDistance = (targetPosition.position - startPosition.position).magnitude;
        baseAngle = Mathf.Atan2(targetPosition.position.y - startPosition.position.y,
                                targetPosition.position.x - startPosition.position.x);
        baseAngle = baseAngle - Mathf.PI / 2f;
    }

    private void SetDistanceToShader() {
        float distanceToStart = (thisTransform.position - startPosition.position).magnitude;
        float distanceToTarget = (thisTransform.position - targetPosition.position).magnitude;
        // Example: with maxDistance 4, a target distance of 5 and a start distance of 3, the start
        // distance becomes 0, giving a draw limit of 1.
        if ((distanceToTarget / maxDistance > 1f && distanceToStart / maxDistance < 1f)
            || (distanceToTarget > distanceToStart && distanceToStart / maxDistance > 1f)) {
            distanceToStart = 0f;
        }

        if (recalculateBaseAngle) {
            // Recomputing each frame keeps theta relative to the current start-to-target direction
            // when those transforms move.
            baseAngle = Mathf.Atan2(targetPosition.position.y - startPosition.position.y,
                                    targetPosition.position.x - startPosition.position.x);
            baseAngle = baseAngle - Mathf.PI / 2f;
        }

        float theta = thisTransform.eulerAngles.z * Mathf.Deg2Rad - baseAngle;
        // Linear falloff from 1 at the start to 0 at twice maxDistance; a start distance equal to
        // maxDistance gives 0.5.
        float drawLimit = Mathf.Clamp01(-0.5f * distanceToStart / maxDistance + 1f);

        sawMaterial.SetFloat("_DrawLimit", drawLimit);
        sawMaterial.SetFloat("_Theta", theta);
    }
}
