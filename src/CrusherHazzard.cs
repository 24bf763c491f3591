/*
 * Moves two crusher blocks, anchored at upperPosition and lowerPosition, toward each other and
 * back, with a damager box filling the gap between them. While updateSize is set, Update calls
 * UpdateSize, which changes the moving crusher's height by moveSpeed per second in the sign of
 * direction and refits the damager. At either limit it reverses direction, then either pauses in
 * WaitToContinue (autoLoop) or stops. SetOpen and SetClosed snap the crushers to the ends.
 * InitCrushers applies the start state on Start and on OnEnable. When a player respawn ends, all
 * coroutines are stopped and Start is run again.
 */
using UnityEngine;
using DarkTonic.MasterAudio;
using System.Collections;

public class CrusherHazzard : Hazzard {
    public bool WithSound;
    public float soundIntensity;
    public bool DoShakeOnClose;
    private bool _doingShake;
    private bool _doingSoftShake;
    public bool autoStart;
    public float moveSpeed;
    public Transform upperCrusher;
    public Transform lowerCrusher;
    public Transform upperPosition;
    public Transform lowerPosition;
    public Transform damager;
    /// <summary>
    /// +1 closes and -1 opens; StartHazzard reduces any nonzero value to its sign (-3 becomes -1)
    /// and turns 0 into 1.
    /// </summary>
    public int direction;
    /// <summary>
    /// minSize is the open height of a moving crusher; staticSize is the fixed height of a crusher
    /// that does not move.
    /// </summary>
    public float minSize;
    public float staticSize;
    public float timeToWaitClosed;
    public float timeToWaitOpen;
    public bool autoLoop;
    /// <summary>
    /// The damager collider is switched on during closing only once the gap is smaller than this.
    /// </summary>
    public float maxDamageSize;
    public bool startOpen;
    public bool startClosed;
    /// <summary>
    /// Running flag, exposed through IsRunning.
    /// </summary>
    private bool updateSize;
    private bool isDamagerOn;
    public string movingSoundName;
    private AudioHazzardController audioController;
    private bool isRespawning;
    public string soundLoop = string.Empty;
    public string soundCrush = string.Empty;
    public bool moveUpper = true;
    public bool moveLower = true;
    [Range(0f, 1f)]
    public float intensity = 1f;

    public bool IsRunning {
        get { return updateSize; }
    }

    private void Start() {
        _doingShake = false;
        _doingSoftShake = false;
        audioController = GetComponent<AudioHazzardController>();
        InitCrushers();
    }

    private void OnEnable() {
        InitCrushers();
    }

    public void InitCrushers() {
        damager.GetComponent<BoxCollider>().enabled = false;
        if (startOpen) {
            SetOpen();
        } else if (startClosed) {
            SetClosed();
        }
        if (autoStart) {
            StartHazzard();
        }
    }

    public override void StartHazzard() {
        _doingShake = false;
        _doingSoftShake = false;
        // Only acts when not already moving, so repeated Detected calls do not restart the loop
        // sound or change direction.
        if (!updateSize) {
            if (direction == 0) {
                direction = 1;
            } else {
                direction /= Mathf.Abs(direction);
            }
            if (WithSound) {
                MasterAudio.StopBus("Ambient");
                MasterAudio.PlaySound(soundLoop, intensity);
            }
            updateSize = true;
        }
    }

    public override void Detected() {
        StartHazzard();
    }

    public override void Exited(bool reset) {
        // A reset cancels any pending pause and snaps the crushers open.
        if (reset) {
            StopCoroutine("WaitToContinue");
            SetOpen();
        }
    }

    private IEnumerator softShakeCooldown() {
        yield return new WaitForSeconds(0.3f);
        _doingSoftShake = false;
    }

    private void Update() {
        if (updateSize) {
            UpdateSize();
        }
        // The latch makes the reset below run once, on the first frame after the respawn flag
        // clears.
        if (GameController.Instance.RandallIsRespawning && !isRespawning) {
            isRespawning = true;
        }
        if (isRespawning && !GameController.Instance.RandallIsRespawning) {
            // Cancels WaitToContinue and any other running coroutine; Start then re-reads the
            // audio controller and reapplies the start state.
            StopAllCoroutines();
            Start();
            isRespawning = false;
        }
    }

    public void OpenCrusher() {
        // Unlike StartHazzard, these set the direction directly and take effect on the next
        // Update.
        updateSize = true;
        direction = -1;
    }

    public void CloseCrusher() {
        updateSize = true;
        direction = 1;
    }

    public void SetOpen() {
        if (!string.IsNullOrEmpty(movingSoundName)) {
            MasterAudio.PlaySound(movingSoundName, intensity);
        }
        updateSize = false;
        damager.GetComponent<BoxCollider>().enabled = false;
        isDamagerOn = false;
        if (moveUpper) {
            SetSizeU(minSize);
        } else {
            SetSizeU(staticSize);
        }
        if (moveLower) {
            SetSizeL(minSize);
        } else {
            SetSizeL(staticSize);
        }
    }

    public void SetClosed() {
        if (!string.IsNullOrEmpty(movingSoundName)) {
            MasterAudio.PlaySound(movingSoundName, intensity);
        }
        updateSize = false;
        // When both crushers move, each takes half the gap (gap 4 gives 2 each). When only one
        // moves, it takes the gap minus staticSize (4 − 1 = 3).
        float closedSize = Mathf.Abs(upperPosition.localPosition.y - lowerPosition.localPosition.y);
        if (moveUpper && moveLower) {
            closedSize /= 2f;
        } else {
            closedSize -= staticSize;
        }
        damager.GetComponent<BoxCollider>().enabled = false;
        isDamagerOn = false;
        if (moveUpper) {
            SetSizeU(closedSize);
        } else {
            SetSizeU(staticSize);
        }
        if (moveLower) {
            SetSizeL(closedSize);
        } else {
            SetSizeL(staticSize);
        }
    }

    private void UpdateSize() {
        float newSize = 0f;
        if (moveUpper) {
            // The height is read from one crusher only; SetSize writes the same value to every
            // moving crusher, so two moving crushers stay equal.
            newSize = upperCrusher.localScale.y + Time.deltaTime * moveSpeed * direction;
        } else {
            newSize = lowerCrusher.localScale.y + Time.deltaTime * moveSpeed * direction;
        }
        SetSize(newSize);

        float crushersSize = upperCrusher.localScale.y + lowerCrusher.localScale.y;
        float totalGap = Mathf.Abs(upperPosition.localPosition.y - lowerPosition.localPosition.y);

        // Example: with anchors at y 2 and -2 (gap 4) and each crusher 1 high, the damager is 2
        // high and centred at 1 + 1 − 2 = 0.
        Vector3 damagerScale = damager.localScale;
        damagerScale.y = totalGap - crushersSize;
        damager.localScale = damagerScale;

        Vector3 damagerPosition = damager.localPosition;
        damagerPosition.y = lowerCrusher.localScale.y + (totalGap - crushersSize) / 2f;
        damagerPosition.y = damagerPosition.y - Mathf.Abs(lowerPosition.localPosition.y);
        damager.localPosition = damagerPosition;

        // Only enabled while closing and below maxDamageSize; it stays on until the reversal that
        // starts opening.
        if (!isDamagerOn && direction == 1 && damagerScale.y < maxDamageSize) {
            damager.GetComponent<BoxCollider>().enabled = true;
            isDamagerOn = true;
        }

        float movingSize = 0f;
        if (moveUpper) {
            movingSize = upperCrusher.localScale.y;
        } else {
            movingSize = lowerCrusher.localScale.y;
        }

        // Opening ends at minSize; closing ends when the crushers' combined height reaches the
        // gap.
        if ((movingSize <= minSize && direction == -1) || (crushersSize >= totalGap && direction == 1)) {
            if (WithSound) {
                MasterAudio.StopBus("Ambient");
                MasterAudio.PlaySound(soundCrush, intensity);
            }
            // _doingShake limits the shake to once per close; WaitToContinue and StartHazzard
            // clear it.
            if (DoShakeOnClose && !_doingShake && direction == 1) {
                EncounterController.Instance.DoTheShake(ShakeIntensity.Medium);
                _doingShake = true;
            }
            direction *= -1;
            if (autoLoop) {
                StartCoroutine("WaitToContinue");
            } else {
                updateSize = false;
            }
            // The direction has already been flipped, so -1 here means the crushers just closed
            // and are starting to open.
            if (direction == -1) {
                MasterAudio.StopAllSoundsOfTransform(transform);
                if (audioController != null) {
                    audioController.PlaySound();
                }
                damager.GetComponent<BoxCollider>().enabled = false;
                isDamagerOn = false;
            }
        }
    }

    private void SetSize(float sizeToSetAs) {
        if (moveUpper) {
            SetSizeU(sizeToSetAs);
        }
        if (moveLower) {
            SetSizeL(sizeToSetAs);
        }
    }

    private void SetSizeU(float sizeToSetAs) {
        Vector3 scale = upperCrusher.localScale;
        scale.y = sizeToSetAs;
        Vector3 position = upperCrusher.localPosition;
        // The top edge stays at upperPosition while the crusher grows downward; for example,
        // anchor 2 and height 1 give a centre at 1.5.
        position.y = upperPosition.localPosition.y - scale.y / 2f;
        upperCrusher.localScale = scale;
        upperCrusher.localPosition = position;
    }

    private void SetSizeL(float sizeToSetAs) {
        Vector3 scale = lowerCrusher.localScale;
        scale.y = sizeToSetAs;
        Vector3 position = lowerCrusher.localPosition;
        // The bottom edge stays at lowerPosition while the crusher grows upward.
        position.y = lowerPosition.localPosition.y + scale.y / 2f;
        lowerCrusher.localScale = scale;
        lowerCrusher.localPosition = position;
    }

    private IEnumerator WaitToContinue() {
        updateSize = false;
        // The direction was flipped before this runs, so -1 means the crushers are closed and
        // timeToWaitClosed applies.
        if (direction == -1) {
            yield return new WaitForSeconds(timeToWaitClosed);
        } else {
            yield return new WaitForSeconds(timeToWaitOpen);
        }
        _doingShake = false;
        updateSize = true;
    }
}
