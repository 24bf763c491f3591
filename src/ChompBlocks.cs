/*
 * Once started, this block keeps a detector stretched along its facing up to the first surface a
 * raycast hits. When Detected is called, optionally after fallDelay, it drops under gravity plus
 * extra force with its damage collider on. When the FallingBlockTrigger reports a landing, it
 * waits and then hands off to blockMovement to move back. isWaitingToReturn blocks both detector
 * resizing and new drops until that return finishes. Each frame it reads GameController's respawn
 * flag; when a respawn starts it cancels the fall, and when it ends it also resets blockMovement's
 * height.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ChompBlocks : Hazzard {
    public bool autoActivate;
    public Rigidbody mainRigidbody;
    public Transform randallDetector;
    public BoxCollider damageCollider;
    public FallingBlockTrigger fallingBlockTrigger;
    public float fallDelay;
    public float timeToWaitBeforeReturning;
    public EnterExitScreen blockMovement;

    /// <summary>
    /// Set from the moment a drop is triggered until the return movement ends, so a second
    /// detection during that time is ignored.
    /// </summary>
    private bool isRunning;
    private bool isWaitingToReturn;
    private bool falling;
    /// <summary>
    /// Latches while GameController reports a respawn, so the reset blocks in Update run once at
    /// its start and once at its end.
    /// </summary>
    private bool isRespawning;

    public float maxRange = 40f;
    public float numberOfGravitiesToApply = 1f;

    private void Start() {
        damageCollider.enabled = false;
    }

    /// <summary>
    /// Runs on every enable, so a reactivated block starts with damage off and, with autoActivate,
    /// is stopped and detecting again.
    /// </summary>
    private void OnEnable() {
        damageCollider.enabled = false;
        if (autoActivate) {
            StartHazzard();
        }
    }

    public override void StartHazzard() {
        isRunning = true;
        StopBlock();
    }

    public override void Detected() {
        if (isRespawning) {
            return;
        }
        if (!isWaitingToReturn) {
            if (fallDelay > 0f) {
                // Set before the delay, so further detections during the wait are ignored.
                isWaitingToReturn = true;
                StartCoroutine("WaitToFall");
            } else {
                ActivateDetection();
            }
        }
    }

    private IEnumerator WaitToFall() {
        // Normal gravity is switched on for the delay itself; the extra force in Update only
        // starts once ActivateDetection sets falling.
        mainRigidbody.useGravity = true;
        yield return new WaitForSeconds(fallDelay);
        ActivateDetection();
    }

    private void ActivateDetection() {
        isWaitingToReturn = true;
        falling = true;
        mainRigidbody.useGravity = true;
        damageCollider.enabled = true;
        fallingBlockTrigger.Activate();
    }

    public override void EnteredTrigger() {
        // The falling guard turns repeated landing reports into no-ops after the first one.
        if (falling) {
            damageCollider.enabled = false;
            falling = false;
            fallingBlockTrigger.Deactivate();
            StartCoroutine("WaitToReturn");
        }
    }

    private void Update() {
        if (isRunning && !isWaitingToReturn) {
            Vector3 direction = GetAngleAsDirection(transform.eulerAngles);
            Vector3 origin = transform.position;
            RaycastHit hit;
            // Layer 2 is Unity's Ignore Raycast layer; the inverted mask lets the ray hit every
            // other layer.
            int layerMask = 1 << 2;
            layerMask = ~layerMask;
            if (Physics.Raycast(origin, direction, out hit, maxRange, layerMask)) {
                // If nothing is hit within maxRange, the detector keeps its previous size.
                ResizeDetector(hit.distance);
            }
        }

        if (falling) {
            // The force is mass times gravity, which adds one gravity of acceleration per unit;
            // with the default 1 and useGravity on, the block accelerates at about twice gravity.
            mainRigidbody.AddForce(numberOfGravitiesToApply * Physics.gravity * mainRigidbody.mass);
        }

        // First frame of a respawn: stops the block, switches off damage and the landing trigger,
        // and cancels both pending coroutines.
        if (GameController.Instance.RandallIsRespawning && !isRespawning) {
            isRespawning = true;
            isWaitingToReturn = false;
            falling = false;
            StopBlock();
            damageCollider.enabled = false;
            fallingBlockTrigger.Deactivate();
            StopCoroutine("WaitToFall");
            StopCoroutine("WaitToReturn");
        }

        // First frame after the respawn ends: clears the state again and restores blockMovement's
        // height, so the block starts over from its rest position.
        if (isRespawning && !GameController.Instance.RandallIsRespawning) {
            isWaitingToReturn = false;
            falling = false;
            StopBlock();
            damageCollider.enabled = false;
            fallingBlockTrigger.Deactivate();
            isRespawning = false;
            blockMovement.StopMovement();
            blockMovement.RestartHeight();
            StopCoroutine("WaitToFall");
            StopCoroutine("WaitToReturn");
        }
    }

    /// <summary>
    /// Rotates the up vector by the z angle. For example, z = 0 gives (0, 1, 0) and z = 90 gives
    /// (-1, 0, 0).
    /// </summary>
    public Vector3 GetAngleAsDirection(Vector3 currentAngle) {
        Vector3 direction = Vector3.zero;
        float radians = currentAngle.z / 180f * Mathf.PI;
        direction.y = Mathf.Cos(radians);
        direction.x = -Mathf.Sin(radians);
        return direction;
    }

    public void StopBlock() {
        mainRigidbody.velocity = Vector3.zero;
        mainRigidbody.useGravity = false;
    }

    /// <summary>
    /// The detector is stretched to the hit distance and centred halfway along it; for example,
    /// distance 6 gives a y scale of 6 at local y 3.
    /// </summary>
    private void ResizeDetector(float distance) {
        Vector3 scale = randallDetector.localScale;
        scale.y = distance;
        randallDetector.localScale = scale;
        Vector3 position = randallDetector.localPosition;
        position.y = distance / 2f;
        randallDetector.localPosition = position;
    }

    private IEnumerator WaitToReturn() {
        // The loop polls every two fixed steps until blockMovement stops, and only then clears
        // isWaitingToReturn so the block can drop again.
        yield return new WaitForSeconds(timeToWaitBeforeReturning);
        StopBlock();
        blockMovement.StartMovement();
        while (blockMovement.isRunning) {
            yield return new WaitForSeconds(2f * Time.fixedDeltaTime);
        }
        isWaitingToReturn = false;
    }
}
