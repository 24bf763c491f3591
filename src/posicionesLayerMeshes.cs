/*
 * At Start, recursively visits every descendant of this object, but not the object itself, and
 * sets the sorting layer of each one with a MeshRenderer; sorting order is left unchanged.
 */
using UnityEngine;

public class posicionesLayerMeshes : MonoBehaviour {

	public	string	layer			= string.Empty;

	void	Start ()
	{
		setLayer (this.transform);
	}

	void	setLayer (Transform elTransform)
	{
		foreach (Transform t in elTransform)
		{
			if (t.GetComponent<MeshRenderer>())
			{
				t.GetComponent<MeshRenderer>().GetComponent<Renderer>().sortingLayerName = layer;
			}
			setLayer (t);
		}
	}

	void	Update ()
	{
	
	}

}
