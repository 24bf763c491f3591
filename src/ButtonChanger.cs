/*
 * Swaps a button's sprite between its on and off images to show whether it is highlighted.
 */
using UnityEngine;

public class ButtonChanger : MonoBehaviour {

	public Sprite SpriteOn;
	public Sprite SpriteOff;

    private SpriteRenderer spriteRenderer;
    void Awake()
    {
        spriteRenderer = GetComponent<SpriteRenderer>();
    }

	void Update () 
    {
    }
    public void ChangeSprite(bool state)
    {
        // If either sprite is unassigned, nothing changes and the current sprite stays.
        if (SpriteOn != null && SpriteOff != null )
        {
            if (state)
            {
                spriteRenderer.sprite = SpriteOn;
            }
            else
            {
                spriteRenderer.sprite = SpriteOff;
            }
        }
    }
}
