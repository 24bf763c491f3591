// Stand-in for the Ferr2D terrain library: Ferr2DT_PathTerrain (the colour its mesh is built with; no mesh is made).
using UnityEngine;

public class Ferr2DT_PathTerrain : MonoBehaviour, Ferr2D_IPath
{
	public Color vertexColor = Color.white;

	/// <summary>The vertex colour the last build used.</summary>
	public Color BuiltColor { get; private set; }

	public void RecreatePath(bool aFullRebuild = true)
	{
		BuiltColor = vertexColor;
	}

	public void Build(bool aFullRebuild)
	{
		RecreatePath(aFullRebuild);
	}
}
