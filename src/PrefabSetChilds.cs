/*
 * Sets the sorting layer, sorting order, object layer and light culling mask of every descendant
 * that carries an ObjectSetSorting_Culling marker, choosing each value from the descendant's world
 * z. That z is matched against the PropsLayer bands of a SortingLayersEnum. Start takes the bands
 * from MainSceneController, and BuscaHijosDEsdeFuera takes them from the object named "Arte". In
 * each lookup the first band whose range holds z and whose setearPrefab is set wins. Each flag on
 * the marker switches one of the three assignments on.
 */
using UnityEngine;


/// <summary>
/// Per-object switches that decide which properties PrefabSetChilds and PropsContent may overwrite
/// on this object.
/// </summary>
[System.Serializable]
public class ObjectSetSorting_Culling : MonoBehaviour{

	[SerializeField]
	public bool CanSetSortingLayer;

	[SerializeField]
	public bool CanSetSortingLayerOrder;

	[SerializeField]
	public bool CanSetCullingMask;

	[SerializeField]
	public bool CanSetCullingMaskAffect;
}


public class PrefabSetChilds : MonoBehaviour {

	private bool hasStarted;
	private SortingLayersEnum sortingLayersEnum;
	
	/// <summary>
	/// Bounds of the band found by the last successful BuscandoLayerEnListado call, used to place a
	/// child within that band. They keep their old values when no band matches.
	/// </summary>
	private float z_minimaSorting;
	private float z_maximaSorting;
	// Use this for initialization
	void Start () {

		// With no SortingLayersEnum registered, Start returns here and hasStarted stays false.
		if(MainSceneController.sortingLayersEnum == null){return;}

		sortingLayersEnum = MainSceneController.sortingLayersEnum;

		if(sortingLayersEnum != null){
			Buscando_Hijos(transform);
		}

		hasStarted = true;
	}
	public void BuscaHijosDEsdeFuera(){

		// Lets the walk run from outside Start. If "Arte" has no SortingLayersEnum, an enum stored
		// earlier is reused.
		if(GameObject.Find("Arte").GetComponent<SortingLayersEnum>()){
			sortingLayersEnum = GameObject.Find("Arte").GetComponent<SortingLayersEnum>();
		}
		
		if(sortingLayersEnum != null){
			Buscando_Hijos(transform);
		}
		
	}
	string BuscandoLayerEnListado(float hijo_z){
		// Stays empty when no band holds the z value.
		string layer = string.Empty;

		foreach(PropsLayer P in sortingLayersEnum.propsLayer){
			if(hijo_z >= P.Z_minima && hijo_z <= P.Z_maxima && P.setearPrefab){
				layer = P.Nombre ;
				z_minimaSorting = P.Z_minima;
				z_maximaSorting = P.Z_maxima;
				break;
			}
		}

		return layer;
	}
	int BuscandoELLayerEnListado(float hijo_z){
		// Falls back to layer 0 when no band matches.
		int layer = 0;
		
		foreach(PropsLayer P in sortingLayersEnum.propsLayer){
			if(hijo_z >= P.Z_minima && hijo_z <= P.Z_maxima && P.setearPrefab){
				layer = P.LayerNum ;
				break;
			}
		}
		
		return layer;
	}
	LayerMask BuscandoLayer_Mask_LightsEnListado(float hijo_z){
		// ~0 sets every bit, so a light whose z matches no band keeps seeing all layers.
		LayerMask layer = (LayerMask) ~0;
		
		foreach(PropsLayer P in sortingLayersEnum.propsLayer){
			if(hijo_z >= P.Z_minima && hijo_z <= P.Z_maxima && P.setearPrefab){
				layer = P.Layer_Mask_Lights ;
				break;
			}
		}
		
		return layer;
	}
	void Buscando_Hijos(Transform padre){
		foreach(Transform hijo in padre){


			if(hijo.GetComponent<ObjectSetSorting_Culling>() != null){

				if(hijo.GetComponent<ObjectSetSorting_Culling>().CanSetSortingLayer){
					string newLayer = BuscandoLayerEnListado(hijo.position.z);
					// Example: band -10..10 and z = 5 give a distance of 20 and a fraction of (5 +
					// 10) / 20 = 0.75. The order is then (0.75 / 4) * 1000 = 187, so inside a band
					// the order runs from 0 at Z_minima to 250 at Z_maxima.
					float theDistanceZ = z_maximaSorting - z_minimaSorting;
					float intermediaZ = (hijo.position.z - z_minimaSorting) / theDistanceZ;
					
					int theOrder = (int)(((intermediaZ /4) * 1000));
					
					// Only the first renderer kind found is set, checked in the order
					// MeshRenderer, ParticleSystem, SpriteRenderer.
					if( hijo.GetComponent<MeshRenderer>()){
						hijo.GetComponent<MeshRenderer>().GetComponent<Renderer>().sortingLayerName = newLayer;
						hijo.GetComponent<MeshRenderer>().GetComponent<Renderer>().sortingOrder = theOrder;
						
					}else if( hijo.GetComponent<ParticleSystem>()){
						hijo.GetComponent<ParticleSystem>().GetComponent<Renderer>().sortingLayerName = newLayer;
						hijo.GetComponent<ParticleSystem>().GetComponent<Renderer>().sortingOrder = theOrder;
						
					}else if( hijo.GetComponent<SpriteRenderer>()){
						hijo.GetComponent<SpriteRenderer>().sortingLayerName = newLayer;
						hijo.GetComponent<SpriteRenderer>().sortingOrder = theOrder;
					}
				}//CanSetSortingLayer
				
				
				if(hijo.GetComponent<ObjectSetSorting_Culling>().CanSetCullingMask){
					int newLayer_Mask = BuscandoELLayerEnListado(hijo.position.z);
					hijo.gameObject.layer = newLayer_Mask;
				}//CanSetCullingMask
				
				
				if(hijo.GetComponent<ObjectSetSorting_Culling>().CanSetCullingMaskAffect){
					if(hijo.GetComponent<Light>()){
						LayerMask newLayer_Mask_Light = BuscandoLayer_Mask_LightsEnListado(hijo.position.z);
						hijo.GetComponent<Light>().cullingMask = newLayer_Mask_Light;
					}
				}//CanSetCullingMaskAffect

			}

			// The walk goes into every child, whether or not that child has a marker.
			Buscando_Hijos(hijo);
		}
		
	}
	
}
