/*
 * A chomping block whose drop is a scripted movement (mainMovement) rather than a physics fall.
 * Detected works as in the physics version: it optionally waits fallDelay, then starts
 * mainMovement, enables damage and the landing trigger, and launches WaitToReturn. That coroutine
 * waits for mainMovement to finish, plays the optional sound, switches damage off, waits
 * timeToWaitBeforeReturning, runs blockMovement back, and then re-arms detection. Update only
 * resizes the raycast detector while the block is idle.
 */
using UnityEngine;
using System.Collections;

public class ChompBlocks2 : Hazzard {
    public bool autoActivate;
    public EnterExitScreen mainMovement;
    public Transform randallDetector;
    public BoxCollider damageCollider;
    public FallingBlockTrigger fallingBlockTrigger;
    public float fallDelay;
    public float timeToWaitBeforeReturning;
    public EnterExitScreen blockMovement;

    private bool isRunning;
    private bool isWaitingToReturn;
    private bool falling;
    /// <summary>
    /// Optional; it is null-checked before use, so the object may lack this component.
    /// </summary>
    private AudioHazzardController audioController;

    public float maxRange = 40f;

    private void Start() {
        audioController = GetComponent<AudioHazzardController>();
        damageCollider.enabled = false;
        if (autoActivate) {
            StartHazzard();
        }
    }

    public override void StartHazzard() {
        isRunning = true;
    }

    public override void Detected() {
        if (!isWaitingToReturn) {
            if (fallDelay > 0f) {
                // isWaitingToReturn stays true from here until WaitToReturn finishes, which blocks
                // re-triggering during the whole cycle.
                isWaitingToReturn = true;
                StartCoroutine("WaitToFall");
            } else {
                ActivateDetection();
            }
        }
    }

    private IEnumerator WaitToFall() {
        yield return new WaitForSeconds(fallDelay);
        ActivateDetection();
    }

    private void ActivateDetection() {
        isWaitingToReturn = true;
        falling = true;
        mainMovement.StartMovement();
        damageCollider.enabled = true;
        fallingBlockTrigger.Activate();
        // The return sequence is driven by mainMovement finishing, not by a landing callback.
        StartCoroutine("WaitToReturn");
    }

    private void Update() {
        if (isRunning && !isWaitingToReturn) {
            Vector3 direction = GetAngleAsDirection(transform.eulerAngles);
            Vector3 origin = transform.position;
            RaycastHit hit;
            // Layer 2 is Unity's Ignore Raycast layer; every other layer can be hit.
            int layerMask = 1 << 2;
            layerMask = ~layerMask;
            if (Physics.Raycast(origin, direction, out hit, maxRange, layerMask)) {
                ResizeDetector(hit.distance);
            }
        }
    }

    public Vector3 GetAngleAsDirection(Vector3 currentAngle) {
        Vector3 direction = Vector3.zero;
        float radians = currentAngle.z / 180f * Mathf.PI;
        direction.y = Mathf.Cos(radians);
        direction.x = -Mathf.Sin(radians);
        return direction;
    }

    private void ResizeDetector(float distance) {
        Vector3 scale = randallDetector.localScale;
        scale.y = distance;
        randallDetector.localScale = scale;
        Vector3 position = randallDetector.localPosition;
        // Centres the stretched detector halfway to the hit; for example, distance 10 gives a y
        // scale of 10 at local y 5.
        position.y = distance / 2f;
        randallDetector.localPosition = position;
    }

    private IEnumerator WaitToReturn() {
        while (mainMovement.isRunning) {
            yield return new WaitForFixedUpdate();
        }
        if (audioController != null) {
            audioController.PlaySound();
        }
        // Damage is switched off as soon as the drop movement stops, before the pause and the
        // return.
        damageCollider.enabled = false;
        yield return new WaitForSeconds(timeToWaitBeforeReturning);
        blockMovement.StartMovement();
        while (blockMovement.isRunning) {
            yield return new WaitForFixedUpdate();
        }
        isWaitingToReturn = false;
    }
}
