/*
 * Singleton camera controller that other code calls to move the main camera's follow target, run
 * timed zoom transitions and ease image effects. Each NewTargetCamera* method copies its arguments
 * into shared fields and places the "TargetComodin" object at an offset point. It then starts a
 * coroutine that reads those fields and hands the target to CameraSmoothFollow2D. BloomIn and
 * MotionBlurIn store ranges and step an easing curve once per fixed update. Start must run before
 * any of these calls, since it resolves the camera, follow script, placeholder target and bloom
 * component.
 */
using UnityEngine;
using System.Collections;
using UnityStandardAssets.ImageEffects;

public class CameraEvents : MonoBehaviour {
    
   
  

    private easeEquations easeEqVar;

    private GameObject camara;
    /// <summary>
    /// Assigned in Awake so other scripts can reach this component through Instance from their own
    /// Start; a later instance overwrites an earlier one.
    /// </summary>
    public static CameraEvents Instance;
    private GameObject randallCC;
    private GameObject newTarget;
    private float offSetZ;
    private float offSetY;

    /// <summary>
    /// Transition parameters from the last NewTargetCamera* call; the coroutine started by that
    /// call reads them at once, so they act as hidden arguments.
    /// </summary>
    private float tiempoEnNewFollow;
    private bool Muestra_Vinietas=true;

    private bool ZoomNuevoFollowCam;
    private float ZoomNuevoFollowValue;
    private float newTargetTimeTransition;

    private bool Quita_Control=false;

    public UnityStandardAssets.ImageEffects.Bloom bloom;
    private UnityStandardAssets.ImageEffects.MotionBlur motionBlur;
    private CameraSmoothFollow2D camClass;

    private float bloom_timeIn;
    private float bloom_timeOut;
    public float bloom_intensitystart;
    public float bloom_intensityend;

    private float motionblur_timeIn;
    private float motionblur_timeOut;
    public float motionblur_blur_start;
    public float motionblur_blur_end;

    private float fowActual;

    void Awake()
    {
        Instance = this;
    }

	void Start () {
        // Bloom is read from this same GameObject, so the script must sit on the object that
        // carries the Bloom effect.
        easeEqVar = gameObject.AddComponent<easeEquations>();
        camara = GameObject.Find("Main Camera");
        camClass = camara.GetComponent<CameraSmoothFollow2D>();
        randallCC = GameObject.FindWithTag("RandallCC");
        newTarget = GameObject.Find("TargetComodin");
        bloom = GetComponent<UnityStandardAssets.ImageEffects.Bloom>();
	}

    /// <summary>
    /// Places the placeholder at the current follow target shifted by the offsets with z unchanged,
    /// e.g. target (4, 2) with offsets (3, -1) gives (7, 1), then starts the transition that also
    /// removes player control.
    /// </summary>
    public void NewTargetCamera(float offsetX, float offsetY, float timeInNewTarget, bool zoomInTarget = false, float zoomValueInTarget = 0f, float timeEaseInZoom = 0, bool muestraVinietas = true) {
        tiempoEnNewFollow = timeInNewTarget;
        ZoomNuevoFollowCam = zoomInTarget;
        ZoomNuevoFollowValue = zoomValueInTarget;

        newTargetTimeTransition = timeEaseInZoom;
        Muestra_Vinietas = muestraVinietas;

        Vector3 posRandall = camClass.cameraTarget.transform.position;
        posRandall.x += offsetX;
        posRandall.y += offsetY;

        newTarget.transform.position = posRandall;

        // Started by name, so the string must match the coroutine's method name exactly; its body
        // runs up to the first yield during this call.
        StartCoroutine("AsignaNuevoFollowTransicion");

    }

    private IEnumerator AsignaNuevoFollowTransicion()
    {
        // Player control and device input are switched off and the input controller reset before
        // the transition; nothing here turns them back on.
        EncounterController.Instance.ThePlayerController.PLAYERCONTROLLED=false;

        EncounterController.Instance.ThePlayerController.IObj.GetInputFromDevice = false;
        EncounterController.Instance.ThePlayerController.IObj.ResetController();

        camClass.llamando_transicion(newTarget,tiempoEnNewFollow,ZoomNuevoFollowCam,ZoomNuevoFollowValue,newTargetTimeTransition, Muestra_Vinietas);
         
        // The transition is driven by CameraSmoothFollow2D; this yield only ends the coroutine.
        yield return new WaitForSeconds(0);

    }

    /// <summary>
    /// Same placement as NewTargetCamera, but the follow script runs its zoom-in transition and
    /// control is removed only when quitaControl is true.
    /// </summary>
    public void NewTargetCameraIda(float offsetX, float offsetY, float timeInNewTarget, bool zoomInTarget = false, float zoomValueInTarget = 0f, float timeEaseInZoom = 0, bool muestraVinietas = true, bool quitaControl = false)
    {
        tiempoEnNewFollow = timeInNewTarget;
        ZoomNuevoFollowCam = zoomInTarget;
        ZoomNuevoFollowValue = zoomValueInTarget;

        newTargetTimeTransition = timeEaseInZoom;
        Muestra_Vinietas = muestraVinietas;
        Quita_Control = quitaControl;

        randallCC = GameObject.FindWithTag("RandallCC");
        Vector3 posRandall = camClass.cameraTarget.transform.position;
        posRandall.x += offsetX;
        posRandall.y += offsetY;

        newTarget.transform.position = posRandall;

        StartCoroutine("AsignaNuevoFollowTransicionIda");

    }

    private IEnumerator AsignaNuevoFollowTransicionIda()
    {
        if (Quita_Control) {
            EncounterController.Instance.ThePlayerController.PLAYERCONTROLLED = false;

            EncounterController.Instance.ThePlayerController.IObj.GetInputFromDevice = false;
            EncounterController.Instance.ThePlayerController.IObj.ResetController();
        }

       
        camClass.newTargetZoomIn(newTarget, tiempoEnNewFollow, ZoomNuevoFollowCam, ZoomNuevoFollowValue, newTargetTimeTransition, Muestra_Vinietas);

        yield return new WaitForSeconds(0);

    }

    /// <summary>
    /// Return leg: the offset is measured from the object tagged RandallCC, looked up on each call,
    /// and player control is left untouched.
    /// </summary>
    public void NewTargetCameraRegreso(float offsetX, float offsetY, float timeInNewTarget, bool zoomInTarget = false, float zoomValueInTarget = 0f, float timeEaseInZoom = 0, bool muestraVinietas = true)
    {
        tiempoEnNewFollow = timeInNewTarget;
        ZoomNuevoFollowCam = zoomInTarget;
        ZoomNuevoFollowValue = zoomValueInTarget;

        newTargetTimeTransition = timeEaseInZoom;
        Muestra_Vinietas = muestraVinietas;

        randallCC = GameObject.FindWithTag("RandallCC");
        Vector3 posRandall = randallCC.transform.position;
        posRandall.x += offsetX;
        posRandall.y += offsetY;

        newTarget.transform.position = posRandall;

        StartCoroutine("AsignaNuevoFollowTransicionRegreso");

    }

    private IEnumerator AsignaNuevoFollowTransicionRegreso()
    {
        camClass.newTargetZoomOut(newTarget, tiempoEnNewFollow, ZoomNuevoFollowCam, ZoomNuevoFollowValue, newTargetTimeTransition, Muestra_Vinietas);

        yield return new WaitForSeconds(0);

    }

    /// <summary>
    /// Eases bloomIntensity from intensity_init toward intensity_end over timeIn seconds.
    /// </summary>
    public void BloomIn(float timeIn, float timeOut, float intensity_init, float intensity_end, float tiemWait = 0)
    {
        bloom_timeIn = timeIn;
        bloom_timeOut = timeOut;
        bloom_intensitystart = intensity_init;
        bloom_intensityend = intensity_end;
        StartCoroutine(BloomInCoroutine());
    }

    IEnumerator BloomInCoroutine()
    {
        float valorInicial = 0;
        float valorFinal = 1;
        float tiempoInicial = 0;
        float tiempoFinal = bloom_timeIn;

        float tiempoCurrent = tiempoInicial;
        float easeValor = 0;

        // Time advances by fixedDeltaTime per fixed update, so timeIn 0.5 with a 0.02 step runs 25
        // steps; timeIn of 0 or less runs none and leaves the intensity as it was.
        while (tiempoCurrent < tiempoFinal)
        {
            easeValor = easeEqVar.easeOutQuart(tiempoCurrent, valorInicial, (valorFinal - valorInicial), tiempoFinal);
            SetInBloom(easeValor);

            tiempoCurrent += Time.fixedDeltaTime;
            yield return new WaitForFixedUpdate();
        }

    }

    public void SetInBloom(float easeValor)
    {
        float intValorInicial = bloom_intensitystart;
        float intValorFinal = bloom_intensityend;

        // Linear mix by the eased fraction: start 2, end 0 and easeValor 0.75 give 2 - 2 * 0.75 =
        // 0.5.
        bloom.bloomIntensity = intValorInicial - ((intValorInicial - intValorFinal) * easeValor);
    }

    public void MotionBlurIn(float timeIn, float timeOut, float intensity_init, float intensity_end, float tiemWait = 0)
    {
        motionblur_timeIn = timeIn;
        motionblur_timeOut = timeOut;
        motionblur_blur_start = intensity_init;
        motionblur_blur_end = intensity_end;
        StartCoroutine(MotionBlurInCoroutine());
    }

    IEnumerator MotionBlurInCoroutine()
    {
        float valorInicial = 0;
        float valorFinal = 1;
        float tiempoInicial = 0;
        float tiempoFinal = motionblur_timeIn;

        float tiempoCurrent = tiempoInicial;
        float easeValor = 0;

        while (tiempoCurrent < tiempoFinal)
        {
            easeValor = easeEqVar.easeOutQuart(tiempoCurrent, valorInicial, (valorFinal - valorInicial), tiempoFinal);
            SetInMotionBlur(easeValor);

            tiempoCurrent += Time.fixedDeltaTime;
            yield return new WaitForFixedUpdate();
        }

    }
   
    public void SetInMotionBlur(float easeValor)
    {
        float intValorInicial = motionblur_blur_start;
        float intValorFinal = motionblur_blur_end;

        float value = intValorInicial - ((intValorInicial - intValorFinal) * easeValor);
    }

    /// <summary>
    /// Saves the current field of view into fowActual, then zooms in to 10 over 0.5 s with no
    /// vignettes and player control kept.
    /// </summary>
    public void BloqueoCamara() {
        camClass.BloqueoCamara();
        fowActual = camara.GetComponent<Camera>().fieldOfView;
        NewTargetCameraIda(0, 0, 0, true, 10f, 0.5f, false);
    }

    /// <summary>
    /// Zooms back to the field of view saved by BloqueoCamara; if that has not run, fowActual is
    /// still 0.
    /// </summary>
    public void DesbloqueoCamara() {
        camClass.DesbloqueoCamara();
        NewTargetCameraRegreso(0, 0, 0, true, fowActual, 0.5f, false);
    }

    /// <summary>
    /// With seteaZoom false only the bounds are rewritten and the camera is not repositioned.
    /// </summary>
    public void SetRoomInit(Room elRoom, bool seteaZoom = true) {

        Room room = elRoom;
        if (seteaZoom) {
        
            // Rooms marked zoomLibre use their fixed zoomRoom; others let the follow script pick a
            // zoom framing W_Room by H_Room.
            if (room.zoomLibre)
            {
                camClass.NewZoomWithoutEase(room.zoomRoom);
            }
            else
            {
                Vector2 roomSize = new Vector2(room.W_Room, room.H_Room);
                camClass.encuadrandoLimitesSinEaseBuscaZoom(roomSize);
            }

        }

        // Bounds keep the camera centre inset from the walls by the limD and limUp local offsets:
        // walls at -20 and 20 with limD.x 8 give MIN_X -12 and MAX_X 12.
        camClass.MIN_X = room.paredIzquierda.position.x + camClass.limD.transform.localPosition.x;
        camClass.MAX_X = room.paredDerecha.position.x - camClass.limD.transform.localPosition.x;
        camClass.MIN_Y = room.Piso.position.y + camClass.limUp.transform.localPosition.y;
        camClass.MAX_Y = room.Techo.position.y - camClass.limUp.transform.localPosition.y;

       

        if (seteaZoom) {
            camClass.SetPositionCameraToRandall();
        }

    }
}
public class PropsCamaras {
    public Camera camObj;
    public float camSize;
}
