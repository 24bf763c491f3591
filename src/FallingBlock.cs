/*
 * A block held fully frozen at startPosition until StartBlock lets it fall vertically. While
 * falling, its damage trigger is on and the FallingBlockTrigger watches for a landing. On landing,
 * EnteredTrigger makes the main collider solid and switches damage off.
 */
using UnityEngine;

public class FallingBlock : Hazzard {
    public FallingBlockTrigger fallingBlockTrigger;
    public BoxCollider mainCollider;
    public BoxCollider damageTrigger;
    public Rigidbody mainRigidbody;
    public Transform startPosition;
    public bool autoStart;

    private bool checkingForRigidbody;

    private void Awake() {
        // Resetting in Awake leaves the block frozen at startPosition before any Start calls
        // StartBlock.
        RestartBlock();
    }

    private void Start() {
        if (autoStart) {
            StartBlock();
        }
    }

    public void StartBlock() {
        fallingBlockTrigger.Activate();
        damageTrigger.enabled = true;
        checkingForRigidbody = true;
        // Only the Y position is left free, so the block falls straight down without drifting or
        // spinning.
        mainRigidbody.constraints = RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotation;
    }

    public void RestartBlock() {
        mainRigidbody.constraints = RigidbodyConstraints.FreezeAll;
        mainRigidbody.velocity = Vector3.zero;
        mainCollider.transform.position = startPosition.position;
        damageTrigger.enabled = false;
    }

    public override void EnteredTrigger() {
        checkingForRigidbody = true;
        fallingBlockTrigger.Deactivate();
        // The collider stops being a trigger after landing, so it collides physically with other
        // objects.
        mainCollider.isTrigger = false;
        damageTrigger.enabled = false;
    }
}
