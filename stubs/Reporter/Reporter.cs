// Stand-in for the Reporter in-game log viewer: its window is not drawn.
using UnityEngine;

public class Reporter : MonoBehaviour
{
	/// <summary>How many times the viewer was asked to draw.</summary>
	public int drawCount;

	public void OnGUIDraw()
	{
		drawCount++;
	}
}
