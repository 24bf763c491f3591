/*
 * Applies the configured sorting layer and order to this object's SkinnedMeshRenderer at Start and
 * again every frame, so later changes to either field take effect.
 */
using UnityEngine;

public class posicionesLayer : MonoBehaviour
{
	public	int		order			= 0;
	public	string	layer			= string.Empty;

	void Start()
	{
		GetComponent<SkinnedMeshRenderer>().sortingLayerName = layer;
		GetComponent<SkinnedMeshRenderer>().sortingOrder = order;
	}

	void Update()
	{
		GetComponent<SkinnedMeshRenderer>().sortingLayerName = layer;
		GetComponent<SkinnedMeshRenderer>().sortingOrder = order;
	}
}
