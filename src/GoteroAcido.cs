/*
 * Acid dripper that fires its child GunCannon at a fixed angle on a steady rhythm. Timing counts
 * fixed updates rather than seconds, converting seconds to frames at 60 per second.
 */
using UnityEngine;
using System.Collections;

public class GoteroAcido : MonoBehaviour {

    public float delayGoteo = 0.5f;
    public float ShootWeaponAngle = 90;
    public float startupDelay;

    private GunCannon torreta;
    private int startFrames;
    private int currentStartingFrames;
    private int frames;
    private int currentFrame;
	// Use this for initialization
	void Start () {
        torreta = transform.GetComponentInChildren<GunCannon>();
        startFrames = Mathf.RoundToInt(startupDelay * 60);
        currentStartingFrames = 0;
        // A delayGoteo of 0.5 gives 30 frames between shots.
        frames = Mathf.RoundToInt(delayGoteo * 60);
        // Starting the counter at its limit makes the first drop fall as soon as the startup wait
        // ends.
        currentFrame = frames;

        StartCoroutine(Dispara());		
	}

    IEnumerator Dispara()
    {
        if (startupDelay > 0.0f)
        {
            while (true)
            {
                if(currentStartingFrames == startFrames)
                {
                    break;
                }
                ++currentStartingFrames;
                yield return new WaitForFixedUpdate();
            }
        }

        while (true)
        {
            if(currentFrame == frames)
            {
                currentFrame = 0;
                torreta.ShootWeapon(ShootWeaponAngle, false);
            }
            ++currentFrame;

            yield return new WaitForFixedUpdate();
        }
    }
}
