/*
 * Cycles an Image through a sprite array at a set frame rate, counting time on the physics tick
 * and wrapping to the first sprite after the last.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIImageAnimator : MonoBehaviour
{
    public UnityEngine.UI.Image image;
    public Sprite[] sprites = new Sprite[0];
    public int fps = 24;

    private int currentSprite;
    private float timeForFrame, time;

    private void Start()
    {
        if (sprites.Length > 0)
        {
            currentSprite = 0;
            // At the default 24 fps this is 1/24, about 0.042 seconds per sprite.
            timeForFrame = 1.0f / fps;
        }

        time = 0.0f;
    }

    void FixedUpdate()
    {
        if (image != null && sprites.Length > 0)
        {
            time += Time.fixedDeltaTime;
            if (time >= timeForFrame)
            {
                currentSprite++;
                if (currentSprite >= sprites.Length) { currentSprite = 0; }

                image.sprite = sprites[currentSprite];

                // Resetting to zero rather than subtracting drops any overshoot past the frame
                // time.
                time = 0.0f;
            }
        }
    }
}
