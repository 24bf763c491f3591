/*
 * Each time an object named RandallCC enters, swaps which of two profile transforms is active: if
 * the first is active the second is shown, otherwise the first.
 */
using UnityEngine;

public class TriggerCambioPerfil : MonoBehaviour {
	public Transform perfil_1;
	public Transform perfil_2;
	// Use this for initialization
	void Start () {
	
	}

	void OnTriggerEnter(Collider col){
		if(col.transform.name == "RandallCC"){
			ChecaPerfiles();
		}
	}

	public void ChecaPerfiles(){
		// Does nothing unless both profiles are assigned.
		if(perfil_1 != null && perfil_2 != null){
			if(perfil_1.gameObject.active){
				CambiaPerfil(perfil_2);
			}else{
				CambiaPerfil(perfil_1);
			}
		}
	}

	private void CambiaPerfil(Transform cualMostrar){
		perfil_1.gameObject.active = false;
		perfil_2.gameObject.active = false;
		cualMostrar.gameObject.active=true;
	}
}
