/*
 * Holds the PropsLayer depth bands that PrefabSetChilds matches z values against, and registers
 * itself as the static Instance on Awake. Each band pairs a z range with a sorting layer name, an
 * object layer and a light culling mask.
 */
using UnityEngine;
using System.Collections.Generic;


[System.Serializable]
public class PropsLayer{
	
	[Range( -2000,2000)]
	[SerializeField]
	public float Z_minima; 
	[SerializeField]
	[Range( -2000,2000)]
	public float Z_maxima;
	[SerializeField]
	public LayerMask Layer_Mask_Lights;
	[SerializeField]
	public int LayerNum;
	[SerializeField]
	public bool showInEditor;
	[SerializeField]
	public string Nombre = string.Empty;

	/// <summary>
	/// Clearing this makes PrefabSetChilds skip the band.
	/// </summary>
	[SerializeField]
	public bool setearPrefab = true;

}

[System.Serializable]
public class SortingLayersEnum : MonoBehaviour {


	public static SortingLayersEnum Instance;

	[SerializeField]
	public List <PropsLayer>propsLayer  = new List<PropsLayer>();


	void Awake(){
		Instance = this;
	}
	public void InitializeList(){
		propsLayer = new List <PropsLayer>();

	}

	/// <summary>
	/// RemoveAt throws when the index is outside the list.
	/// </summary>
	public void DeleteElementList(int i){
		propsLayer.RemoveAt(i);
	}
	public void AddList(string nombre){
		

		PropsLayer p = new PropsLayer();

		p.Nombre = nombre;

		propsLayer.Add(p);
		
	}

}
