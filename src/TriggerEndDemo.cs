/*
 * Ends the demo when the object named RandallCC enters: player and device input are cut, the
 * recolector animator moves to phase 1, the camera is retargeted to newTarget, the animator moves
 * to phase 2, and after a 20 s wait the current level reloads. LLamandoDesdeFuera runs the same
 * sequence without touching input.
 */
using UnityEngine;
using System.Collections;

public class TriggerEndDemo : MonoBehaviour {
	public SceneFadeInOut miSceneFadeInOut;
	public GameObject newTarget;
	private GameObject camara;
	public GameObject recolector;
	public float tiempoEspera = 0.5f;

	
	void Start () {
		miSceneFadeInOut = GameObject.Find("screenFader").GetComponent<SceneFadeInOut>();
		camara = GameObject.Find("Main Camera");
	}


	void OnTriggerEnter(Collider col){
		if(col.transform.name == "RandallCC")
		{
			EncounterController.Instance.ThePlayerController.PLAYERCONTROLLED = false;
			EncounterController.Instance.ThePlayerController.IObj.GetInputFromDevice = false;
			EncounterController.Instance.ThePlayerController.IObj.ResetController();
			StartCoroutine(EsperaMoveCam());
		}
	}

	public void LLamandoDesdeFuera()
	{
		StartCoroutine(EsperaMoveCam());
	}

	IEnumerator EsperaMoveCam()
	{
		recolector.GetComponent<Animator>().SetInteger("Fase",1);
		yield return new WaitForSeconds(tiempoEspera);
		// The camera is looked up again here rather than relying on the reference taken in Start.
		camara = GameObject.Find ("Main Camera");
		CameraSmoothFollow2D camClass = camara.GetComponent<CameraSmoothFollow2D>();
		camClass.llamando2(newTarget);
		yield return new WaitForSeconds(1.02f);
		recolector.GetComponent<Animator>().SetInteger("Fase",2);
		yield return new WaitForSeconds(20);

		// Time scale is restored to 1 before the reload; WaitForSeconds counts scaled time, so the
		// 0.3 s wait comes after it.
		Time.timeScale = 1;
		yield return new WaitForSeconds(0.3f);
		Application.LoadLevel(Application.loadedLevel);
	}


	
}
