/*
 * On wake, sets the main texture of this object's renderer material to the assigned texture.
 */
using UnityEngine;

public class ChangeMaterialTexture : MonoBehaviour 
{
	Renderer rend;
	public Texture texture;
	// Use this for initialization
	void Awake () 
	{
		this.rend = GetComponent<Renderer>();
		this.rend.material.mainTexture = this.texture;
	}
}
