/*
 * Stores a sorting layer name and order for a prop. The private setLayer walks every descendant
 * and gives a marker component to each one with a MeshRenderer, ParticleSystem or SpriteRenderer.
 * It then copies the name and order onto those renderers as far as the marker's flags allow. A
 * freshly added marker has all its flags false, so its object receives nothing until the flags are
 * set.
 */
using UnityEngine;

[System.Serializable]
public class PropsContent : MonoBehaviour {


	[SerializeField]
	public bool _foldout;
	
	/// <summary>
	/// The slider in the inspector runs from 0 to 2000, and the value is copied into sortingOrder.
	/// </summary>
	[Range(0f,2000f)]
	[SerializeField]
	public int order;

	[SerializeField]
	public bool verHijos = true;

	[SerializeField]
	public string sortingLayer = string.Empty;


	public void Awake(){

	}

	public void ComoAwake(){

		if(sortingLayer != string.Empty){
		}

	}

	private void setLayer(Transform elTransform){

		foreach(Transform t in elTransform){

			if(t.GetComponent<MeshRenderer>() || t.GetComponent<ParticleSystem>() || t.GetComponent<SpriteRenderer>()){

				if(t.GetComponent<ObjectSetSorting_Culling>() == null || (t.GetComponent<ObjectSetSorting_Culling>() == null)){
					t.gameObject.AddComponent<ObjectSetSorting_Culling>();
				}

			}
			// The three renderer blocks are independent, so an object with several renderer kinds
			// is handled by each matching block.
			if(t.GetComponent<MeshRenderer>() && t.GetComponent<ObjectSetSorting_Culling>()){

				ObjectSetSorting_Culling osc = t.GetComponent<ObjectSetSorting_Culling>();

				if(osc.CanSetSortingLayer){
					t.GetComponent<MeshRenderer>().GetComponent<Renderer>().sortingLayerName = sortingLayer;
				}
				
				
				if(osc.CanSetSortingLayerOrder){
					t.GetComponent<MeshRenderer>().GetComponent<Renderer>().sortingOrder = order;
				}
			}
			
			if(t.GetComponent<ParticleSystem>() && t.GetComponent<ObjectSetSorting_Culling>()){

				ObjectSetSorting_Culling osc = t.GetComponent<ObjectSetSorting_Culling>();

				if(osc.CanSetSortingLayer){
					t.GetComponent<ParticleSystem>().GetComponent<Renderer>().sortingLayerName = sortingLayer;
				}
				
				
				if(osc.CanSetSortingLayerOrder){
					t.GetComponent<ParticleSystem>().GetComponent<Renderer>().sortingOrder = order;
					
				}
			}
			
			if(t.GetComponent<SpriteRenderer>() && t.GetComponent<ObjectSetSorting_Culling>()){

				ObjectSetSorting_Culling osc = t.GetComponent<ObjectSetSorting_Culling>();

				if(osc.CanSetSortingLayer){
					t.GetComponent<SpriteRenderer>().sortingLayerName = sortingLayer;
				}
				
				
				if(osc.CanSetSortingLayerOrder){
					t.GetComponent<SpriteRenderer>().sortingOrder = order;
				}
			}

			
			// Recurses so that grandchildren and deeper descendants are handled too.
			setLayer(t);
		}


	}


}
