/*
 * Swaps the assigned renderer's material for NewMaterial when doChangeMaterial is called.
 */
using UnityEngine;

public class ChangeMaterial : MonoBehaviour {

	public Material NewMaterial;
	public MeshRenderer AffectedMeshRenderer;

	public void doChangeMaterial()
	{
		this.AffectedMeshRenderer.material = NewMaterial;
	}
}
