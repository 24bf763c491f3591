/*
 * A trigger that changes camera zoom and follow when the object named "HitterCamera_Zooms" enters
 * it. Start turns ZoomState into a direction of -1 for in, 1 for out or 0 for normal, and turns
 * FollowState into a flag. On entry the camera's CameraSmoothFollow2D gets zoomActive if setZoom
 * is set and theFollowActivate if setFollowYCamera is set.
 */
using UnityEngine;
	
public enum ZoomTypes{
	zoomIn,
	zoomOut,
	zoomNormal,
}
public enum FollowActivate{
	off,
	on
}
public class zooms : MonoBehaviour {
	
	
	
	private float tipoZoom;
	
	private GameObject camara;
	
	public ZoomTypes ZoomState;
	

	private string ruta = "Assets/Systems/Zooms/Gizmos/";
	
	
	
	private Texture2D zoomIn;
	private Texture2D zoomOut;
	
	public bool setZoom = true;
	public float porcZoom = 100;
	public float tiempoZoom = 2;
	public int zoomCamara = 110;
	
	
	public FollowActivate FollowState;
	public bool setFollowYCamera = true;
	
	private bool activateFollow = true;
	
	// Use this for initialization
	void Start () {
		
		// Looked up once at Start. "Main Camera" must exist and carry CameraSmoothFollow2D before
		// the trigger fires.
		camara = GameObject.Find ("Main Camera");
		
		
		switch(ZoomState){
		case ZoomTypes.zoomIn:
			tipoZoom = -1;
			break;
		case ZoomTypes.zoomOut:
			
			tipoZoom = 1;
			break;
		case ZoomTypes.zoomNormal:
			
			tipoZoom = 0;
			break;
		}
		
		switch(FollowState){
		case FollowActivate.on:
			activateFollow = true;
			break;
		case FollowActivate.off:
			
			activateFollow = false;
			break;
		}
		
	}
	void OnTriggerEnter(Collider other){
		
		if(other.gameObject.name == "HitterCamera_Zooms"){
			
			CameraSmoothFollow2D cs = camara.GetComponent<CameraSmoothFollow2D>();
			
			if(setZoom){
				// porcZoom is a percentage turned into a fraction, so the default of 100 passes 1.
				cs.zoomActive(tipoZoom,(porcZoom/100),tiempoZoom,zoomCamara);
				
			}
			if(setFollowYCamera){
				cs.theFollowActivate(activateFollow);
			}
			
			
			
		}
	}
	void OnDrawGizmos(){
		switch(ZoomState){
		case ZoomTypes.zoomIn:
			break;
		case ZoomTypes.zoomOut:
			
			break;
		}
	}
	
	
}
