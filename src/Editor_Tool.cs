/*
 * Returns no gizmo texture; GetGizmo yields null for every file name.
 */
using UnityEngine;

public class Editor_Tool
{
	public static Texture2D GetGizmo(string aFileName)
	{
		return null;
	}
}
