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
