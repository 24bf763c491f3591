/*
 * Each frame, while a layer name is set, applies that sorting layer and order to the renderer
 * found through this object's SkinnedMeshRenderer.
 */
using UnityEngine;

public class LayerRandy : MonoBehaviour {

	public	int		order			= 0;
	public	string	layer			= string.Empty;

	void	Start ()
	{
	
	}
	
	void	Update ()
	{
		if (layer != string.Empty)
		{
			GetComponent<SkinnedMeshRenderer>().GetComponent<Renderer>().sortingLayerName = layer;
			GetComponent<SkinnedMeshRenderer>().GetComponent<Renderer>().sortingOrder = order;
		}
	}

}
