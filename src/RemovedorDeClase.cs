/*
 * Runs in both the editor and play mode. On each Update it removes PropsEditorRotationSystem
 * components from every descendant whenever nombreClass is not empty. The string's contents are
 * otherwise ignored.
 */
using UnityEngine;

[ExecuteInEditMode]
public class RemovedorDeClase : MonoBehaviour {

	private bool init;

	public string nombreClass = string.Empty;

	private void EMpieza(){


		if(nombreClass != string.Empty){

			BuscaChilds(transform);

		}

	}
	
	private void BuscaChilds(Transform parent){

		foreach(Transform t in parent){

			if(t.GetComponent<PropsEditorRotationSystem>()){
				
				PropsEditorRotationSystem p = t.GetComponent<PropsEditorRotationSystem>();
				
				// Destroy is not allowed outside play mode, so the editor path uses
				// DestroyImmediate.
				if(Application.isPlaying) Destroy(p); else DestroyImmediate(p);
				
			}
			BuscaChilds(t);
		}

	}

	void Update(){

		Debug.Log ("empezo:"+ init);

		Debug.Log ("empezo");

		init = true;
		EMpieza();
	}
	

	

}
