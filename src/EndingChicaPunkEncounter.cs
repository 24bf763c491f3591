/*
 * On enable, finds the two voice children of the Dialog object and lines them up: the Randall
 * voice with the player's x and the other voice with this object's x. It then waits until the
 * dialog is deactivated, shows a pooled teleporter effect here and disables itself 0.4 seconds
 * later.
 */
using UnityEngine;
using System.Collections;

public class EndingChicaPunkEncounter : MonoBehaviour {
	
    public Animator anim;
	GameObject _dialog;
	public GameObject Dialog{
		get{return _dialog;}
		set{_dialog=value;}
	}

	private GameObject vozChica;
	private GameObject vozRandall;
	
	void OnEnable () {

		// Any child not named vozRandall is taken as the other voice, so when there are more than
		// two children the last such child wins. Dialog must be assigned before this object is
		// enabled.
		for(int cont = 0;cont<_dialog.transform.childCount;cont++){
			if(_dialog.transform.GetChild(cont).name == "vozRandall"){
				vozRandall = _dialog.transform.GetChild(cont).gameObject;
			}else{
				vozChica = _dialog.transform.GetChild(cont).gameObject;
			}
		}
		
		Vector3 themPos = vozRandall.transform.position;
		themPos.x = EncounterController.Instance.ThePlayerBody.transform.position.x;
		vozRandall.transform.position = themPos;
		themPos = vozChica.transform.position;
		themPos.x = this.transform.position.x;
		vozChica.transform.position = themPos;
		StartCoroutine("WaitForEnding");
	}
	
	private IEnumerator WaitForEnding() {
		yield return new WaitForSeconds(0.1f);

		// The dialog is polled once per physics step, and the loop ends on the first step where it
		// is inactive.
		while (_dialog.activeSelf == true) {
			yield return new WaitForFixedUpdate();
		}
		showTeleporterEffect();
		
		yield return new WaitForSeconds(0.4f);
		
		gameObject.SetActive(false);
    }

    private void showTeleporterEffect(){
    	GameObject teleporterEffect = Singleton<PoolFXManager>.Instance.GetPooledObject("EfectoTeleporterEnemigos");
    			teleporterEffect.transform.parent = EncounterController.Instance.transform;
    			teleporterEffect.transform.position = this.transform.position;
    			teleporterEffect.SetActive(true);
    }

}
