using UnityEngine;

/// <summary>
/// Height clip line of a body that digs into the ground. EnableMask() (landing, digging in or out)
/// pins the line at the body's current height, so what sinks below it is clipped;
/// EnableMask(true) (leaving the ground) lets the line follow the body every frame.
/// </summary>
public class HeightMaskTick : MonoBehaviour
{
	public float maskHeight;
	public bool followBody;

	public void EnableMask(bool on = false)
	{
		followBody = on;
		maskHeight = transform.position.y;
	}

	void LateUpdate()
	{
		if (followBody)
		{
			maskHeight = transform.position.y;
		}
	}
}
