/*
 * Exposes two public methods that pass this object's Inspector camera settings to
 * CameraEvents.Instance. ZoomCamera sends the configured offsets, and ZoomCameraRegreso sends zero
 * offsets with the same timing and zoom values.
 */
using UnityEngine;

public class CameraZoomEnemy : MonoBehaviour {

    public float offSetX; 
    public float offSetY; 

    public float timeInNewTarget; 

    public bool ZoomNewTarget; 
    public float NewZoom;
    public float TimeTrnsitionZoom;
    public bool MuestraVinietas;
    private GameObject camara;
    private CameraSmoothFollow2D camClass;

	// Use this for initialization
	void Start () {
        camara = GameObject.Find("Main Camera");
        camClass = camara.GetComponent<CameraSmoothFollow2D>();
	}
	
    public void ZoomCamera()
    {       
        // The trailing false is a fixed argument with no Inspector field.
        CameraEvents.Instance.NewTargetCameraIda(offSetX, offSetY, timeInNewTarget, ZoomNewTarget, NewZoom, TimeTrnsitionZoom, MuestraVinietas, false);
    }


    
    public void ZoomCameraRegreso()
    {
        CameraEvents.Instance.NewTargetCameraRegreso(0,0, timeInNewTarget, ZoomNewTarget, NewZoom, TimeTrnsitionZoom, MuestraVinietas);
    }


}
