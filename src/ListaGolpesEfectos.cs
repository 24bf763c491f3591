/*
 * Pools effect objects. Awake collects the direct children that are active at that point, gives
 * each an efectoPelea and deactivates it. FindAndStart returns the first inactive child with the
 * given name, still inactive, or null.
 */
using UnityEngine;
using System.Collections.Generic;

public class ListaGolpesEfectos : MonoBehaviour {

	public List<GameObject> efectos = new List<GameObject>();

	// Use this for initialization
	void Awake () 
	{
		Transform [] hijos = gameObject.GetComponentsInChildren<Transform>();
		foreach(Transform t in hijos)
		{
			if(t.parent == gameObject.transform)
			{
				efectos.Add(t.gameObject);

				if(t.gameObject.GetComponent<efectoPelea>()==null)
				{
					t.gameObject.AddComponent<efectoPelea>();
				}
				t.gameObject.SetActive(false);
			}
		}

	}


	public GameObject FindAndStart(string nameFx)
	{
		for (int i = 0; i < efectos.Count; i++) 
		{
			if(efectos[i].name == nameFx && efectos[i].activeSelf == false)
			{
				return efectos[i];
			}
		}
		return null;
	}


}
