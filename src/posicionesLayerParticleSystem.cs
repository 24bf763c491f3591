/*
 * At Start, recursively visits every descendant of this object, but not the object itself, and
 * gives each one with a ParticleSystem the configured sorting layer and order through its
 * Renderer.
 */
using UnityEngine;

public class posicionesLayerParticleSystem : MonoBehaviour {

	public	int		order		= 0;
	public	string	layer	= string.Empty;

	void	Start()
	{
		setLayer (this.transform);
	}

	void	Update()
	{
	
	}

	void	setLayer (Transform elTransform)
	{
		foreach (Transform t in elTransform)
		{
			if (t.GetComponent<ParticleSystem>())
			{
				t.GetComponent<ParticleSystem>().GetComponent<Renderer>().sortingLayerName = layer;
				t.GetComponent<ParticleSystem>().GetComponent<Renderer>().GetComponent<Renderer>().sortingOrder = order;
			}
			// Depth-first: each child is set before its own children are visited.
			setLayer (t);
		}
	}
}
