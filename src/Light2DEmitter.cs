using UnityEngine;

public delegate void Light2DEvent(GameObject obj, Light2DEmitter hitObject);

/// <summary>
/// In a default struct both arrays are null and color is transparent black.
/// </summary>
public struct Light2DTriangle
{
	public Vector3[] points;
	public Vector2[] uvs;
	public Color color;
}

/// <summary>
/// A 2D light source. Only its UV offset is kept here: Light2D_UVRotation turns it each frame.
/// </summary>
public class Light2DEmitter : MonoBehaviour
{
	public float uvVariable;
}
