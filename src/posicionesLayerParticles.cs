/*
 * At Start, recursively visits every descendant of this object, but not the object itself, and
 * gives each one with a ParticleRenderer the configured sorting layer and order through its
 * Renderer.
 */
using UnityEngine;

public class posicionesLayerParticles : MonoBehaviour {

	public	int		order		= 0;
	public	string	layer		= string.Empty;

	void	Start ()
	{
		setLayer (this.transform);
	}

	void	Update ()
	{
	}

	void	setLayer (Transform elTransform)
	{
		foreach (Transform t in elTransform)
		{
			if (t.GetComponent<ParticleRenderer>())
			{
				t.GetComponent<ParticleRenderer>().GetComponent<Renderer>().sortingLayerName = layer;
				t.GetComponent<ParticleRenderer>().GetComponent<Renderer>().GetComponent<Renderer>().sortingOrder = order;
			}
			// Depth-first: each child is set before its own children are visited.
			setLayer (t);
		}
	}
}
