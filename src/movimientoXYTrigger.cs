/*
 * Moves the camera target vertically when the object named "HitterCamera_Zooms" enters this
 * trigger. It calls setPoscFollow on the "Main Camera"'s CameraSmoothFollow2D with either the
 * target's y recorded at Start or nuevaPoscicionY, over tiempo seconds.
 */
using UnityEngine;
using System.Collections;

public class MovimientoXYTrigger : MonoBehaviour {

	
	private GameObject camara;

	private CameraSmoothFollow2D camClass;
	
	
	public bool poscOriginal;
	
	public float nuevaPoscicionY;
	
	
	private Vector3 poscicionOriginal = new Vector3(0f,0f,0f);
	public float tiempo = 0.5f;
	
	// Use this for initialization
	void Start () {
		
		camara = GameObject.Find ("Main Camera");
		
		camClass = camara.GetComponent<CameraSmoothFollow2D>();
		
		
		
		
		// Captured once at Start, so poscOriginal returns the target to the height it had then.
		poscicionOriginal = camClass.cameraTarget.transform.localPosition;
		

		
	}
	
	void OnTriggerEnter(Collider other){
		
		if(other.gameObject.name == "HitterCamera_Zooms"){
			
			Vector3 currentPos = camClass.cameraTarget.transform.localPosition;
			
			if(poscOriginal){
				camClass.setPoscFollow(poscicionOriginal.y,tiempo);
			}else{
				camClass.setPoscFollow(nuevaPoscicionY,tiempo);
			}
			
		}
		
		
		
	}
	
	/// <summary>
	/// Interpolates from the current local position to the original x and z with the given y. The
	/// loop ends once Lerp's clamped fraction reaches 1 and the position equals the end. Example:
	/// tiempo 0.5 with a 0.02 fixed step takes 25 steps.
	/// </summary>
	IEnumerator setPoscFollow(float _yFinal){
		
		Vector3 posInit = camClass.cameraTarget.transform.localPosition;
		
		Vector3 posFin = new Vector3(poscicionOriginal.x,_yFinal,poscicionOriginal.z);
		
		Vector3 posCurrent  = posInit ;
		
		float tStart = 0.0f;
		float tFinal = tiempo;
		
		while(Vector3.Distance(posFin,posCurrent) > 0){
			
			float _time = (tStart / tFinal);
			posCurrent = Vector3.Lerp(posInit,posFin,_time);
			
			
			camClass.cameraTarget.transform.localPosition = posCurrent;
			
			tStart += Time.fixedDeltaTime;
			
			
			
			yield return new WaitForSeconds(0);
			
		}
		
		
	}
}
