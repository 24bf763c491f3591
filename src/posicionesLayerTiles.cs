/*
 * At Start, recursively visits every descendant of this object, but not the object itself, and
 * gives each one with a MeshRenderer the configured sorting layer and order.
 */
using UnityEngine;

public class posicionesLayerTiles : MonoBehaviour {

	public	int		order		= 0;
	public	string	layer		= string.Empty;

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
				t.GetComponent<MeshRenderer>().GetComponent<Renderer>().sortingOrder = order;
			}
			setLayer (t);
		}
	}

	void	Update ()
	{
	
	}

}
