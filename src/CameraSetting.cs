using UnityEngine;

/// <summary>
/// Each frame the HUD camera size is the aspect factor from Resolutions times the size this camera
/// started with.
/// </summary>
public class CameraSetting : MonoBehaviour
{
	public Camera settingCamera;
	
	private float cameraValue = 0.73f; //basada en la camara principal
	public float mainCameraValue = 5.5f; //camara principal
	public float ps4CameraValue = 5.5f; //camara ps4

	public bool isHudCamera;//evalua la camara es la del hud
	public bool isHudCameraPS4;
	
	private float hudResolution;
	private float safeAreaValue;


	void Start () 
	{
		mainCameraValue = Resolutions.InitialCameraSize;
		cameraValue = settingCamera.orthographicSize;
		hudResolution = 4.0f;
	}
	void Update () 
	{		
		hudResolution = Resolutions.originalResolutionValue() * cameraValue;
   		settingCamera.orthographicSize = hudResolution;
	}
	
	public void ChangeCameraTo(float newValue)
	{
		// Stored as a size, the same way Start stores the initial size.
		cameraValue = newValue;
	}	
}
