/*
 * Each LateUpdate finds the first box whose two corner transforms strictly contain the saw. From
 * that box's mid and start pair in mainPositions, it sets the material's _DrawLimit from distance
 * and _Theta from angle. maxDistance comes once from the midPosition and startPosition fields and
 * is shared by every box.
 */
using UnityEngine;
using GarviVik;
using System.Collections.Generic;

public class SawDistanceToBoxesShader : MonoBehaviour {
    public List<ListTransform> boxes;
    public List<ListTransform> mainPositions;
    public Transform midPosition;
    public Transform startPosition;
    public bool autoRun;

    private bool isRunning;
    private Transform thisTransform;
    private float maxDistance;
    private Material sawMaterial;
    private float baseAngle;
    private Transform currentMidPosition;
    private Transform currentStartPosition;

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
        maxDistance = (midPosition.position - startPosition.position).magnitude;
    }

    private void SetDistanceToShader() {
        Vector3 sawPosition = thisTransform.position;
        for (int i = 0; i < boxes.Count; i++) {
            // Index 0 of a box acts as its lower-left corner and index 1 as its upper-right;
            // points on the edges do not count as inside.
            if (sawPosition.x > boxes[i][0].position.x && sawPosition.x < boxes[i][1].position.x
                && sawPosition.y > boxes[i][0].position.y && sawPosition.y < boxes[i][1].position.y) {
                currentMidPosition = mainPositions[i][0];
                currentStartPosition = mainPositions[i][1];
                SetDistanceToShaderBase();
                break;
            }
            // Runs for each box checked before a match; after a match the break keeps the values
            // just set. If no box contains the saw, both values end at 0.
            sawMaterial.SetFloat("_DrawLimit", 0f);
            sawMaterial.SetFloat("_Theta", 0f);
        }
    }

    private void SetDistanceToShaderBase() {
        float distanceToStart = (thisTransform.position - currentStartPosition.position).magnitude;
        float distanceToMid = (thisTransform.position - currentMidPosition.position).magnitude;
        // Forces the start distance to 0, and so a full draw limit; for example, with maxDistance
        // 4, distanceToMid 5 and distanceToStart 3.
        if ((distanceToMid / maxDistance > 1f && distanceToStart / maxDistance < 1f)
            || (distanceToMid > distanceToStart && distanceToStart / maxDistance > 1f)) {
            distanceToStart = 0f;
        }

        baseAngle = Mathf.Atan2(currentMidPosition.position.y - currentStartPosition.position.y,
                                currentMidPosition.position.x - currentStartPosition.position.x);
        // For a mid point straight above the start, atan2 gives π/2 and baseAngle becomes 0, so
        // theta equals the saw's z rotation in radians.
        baseAngle = baseAngle - Mathf.PI / 2f;

        float theta = thisTransform.eulerAngles.z * Mathf.Deg2Rad - baseAngle;
        // Falls linearly from 1 at the start to 0.5 at maxDistance and to 0 at twice that; a
        // distance of 2 with maxDistance 4 gives 0.75.
        float drawLimit = Mathf.Clamp01(-0.5f * distanceToStart / maxDistance + 1f);

        sawMaterial.SetFloat("_DrawLimit", drawLimit);
        sawMaterial.SetFloat("_Theta", theta);
    }
}
