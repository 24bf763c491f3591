/*
 * Laser hazard that, after an optional delay, turns on its graphics and raycasts every frame while
 * `buscaHit` is true. Each hit stretches the scalable child graphics and the damage transform to
 * the hit distance, or to maxRange when nothing is hit. When both timers are non-zero it loops
 * between on and off. Turning it off hides the graphics, sets maxRange to 0 and shrinks the beams
 * with eased coroutines. startRunningLaser must run before the shrink coroutines touch any child,
 * because it collects childsEscalables, sizes the array of saved lengths and adds the
 * easeEquations component.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Rayo : Hazzard {

	/// <summary>
	/// One saved length per entry of childsEscalables, in the same order. ScaleRayos writes it and
	/// ScaleRayosGrande reads it back.
	/// </summary>
	private float[] ulitmasXChildEscalables;

	public Transform rayoGrafico;
	public Transform rayoGraficoSalida;
	public Transform rayoGraficoFin;
	public Transform danio;
	public bool       laserLeft = false;
    public bool laserDown = false;
	public bool       laserRight = false;
    public bool laserInclinado = false;
    public float gradosInclinacion = 0;
    public Transform particulas;
	private float tamanioFianal =0;
	public easeEquations easeTypes;
	public Transform effectoSalidaPuerta;
	public float tiempoPrendido=0;
	public float tiempoApagado=0;
	public float count=0;
    public bool offOnStart=false;
    private float ultimaYHitTemporal=0f;
    public bool printDebug = false;
    public bool             laserUp = true;
    public float            maxRange = 85f;
    /// <summary>
    /// Gate for the per-frame raycast. ApagaRayo and EscalaRayoACeroDiamtro clear it, PrendeRayo
    /// and ScaleRayosGrande set it.
    /// </summary>
    private bool            buscaHit = true;
    [HideInInspector]
    public bool isRunning=false;
    LayerMask               mask = (1 << 3) | (1 << 4);
    private Vector3         directionLaserVector = new Vector3(0,0,0);
    private List<Transform> childsEscalables = new List<Transform>();
    private string          status = "prendido";
    public bool enabledOnStart = true;
    private AudioHazzardController audioController;
    public List<Transform> efectosSalida = new List<Transform>();
    public float timeDelayInit=0f;

    void Start () {
        audioController = GetComponent<AudioHazzardController>();
	}

    public IEnumerator InitLaser()
    {
        // timeDelayInit lets several lasers start out of step with one another.
        yield return new WaitForSeconds(timeDelayInit);
        startRunningLaser();
    }

    public void startRunningLaser() {
        if (effectoSalidaPuerta != null)
        {
            efectosSalida = new List<Transform>();
            BuscaEfectosSalida(rayoGraficoSalida);
        }
        if(effectoSalidaPuerta != null)
        {
            effectoSalidaPuerta.GetComponent<ParticleSystem>().emissionRate = 0;
        }
        easeTypes = gameObject.AddComponent<easeEquations>();
        // laserUp is checked first and defaults to true, so the other flags only matter when it is
        // false. This vector is used only until the first Update replaces it from the rotation.
        if (laserUp)
        {
            directionLaserVector = Vector3.up;
        }
        else if (laserDown)
        {
            directionLaserVector = Vector3.down;
        }
        else if (laserLeft)
        {
            directionLaserVector = Vector3.left;
        }
        else if (laserRight)
        {
            directionLaserVector = Vector3.right;
        }
        else if (laserInclinado)
        {
            directionLaserVector = new Vector3(-1,1, 0);
        }
        PrendeRayo();
        childsEscalables = new List<Transform>();

        if(rayoGrafico != null)
        {
            BuscaHijosRayoEscalables(rayoGrafico);
        }
        if(tiempoPrendido != 0 && tiempoApagado!=0)
        {
            StartCoroutine(SetApagaRayo());
        }
        // Sized after the children are collected, because ScaleRayos writes one slot per child.
        ulitmasXChildEscalables = new float[childsEscalables.Count];
        // Runs after the array exists, since ApagaRayo starts ScaleRayos, which fills it.
        if (offOnStart)
        {
            ApagaRayo();
        }
    }

    void OnEnable()
    {
        // Clears any running on/off cycle or pending start, so re-enabling never leaves two cycles
        // running at once.
        StopAllCoroutines();
        if (enabledOnStart)
        {
            StartCoroutine("InitLaser");
        }
        else
        {
            ApagaRayo();
        }
    }
    void OnDisable()
    {
        StopAllCoroutines();
    }

    public void EnciendeLaser() {
        StopAllCoroutines();
        StartCoroutine("InitLaser");
    }

    public void ApagaLaser() {
        ApagaRayo();
    }
    /// <summary>
    /// Recursion stops at a match, so an ObjetoEscalable nested inside another ObjetoEscalable is
    /// not collected.
    /// </summary>
    private void BuscaHijosRayoEscalables(Transform contenedor)
    {
        foreach (Transform child in contenedor)
        {
            if (child.name == "ObjetoEscalable")
            {
                childsEscalables.Add(child);
            }
            else
            {
                BuscaHijosRayoEscalables(child);
            }
        }
    }

	void Update () {

        if (!buscaHit)
        {
            return;
        }

        RaycastHit hit;
        Vector3 originVector = transform.position;
        // The ray always starts at depth 0.25, whatever the object's own z.
        originVector.z = 0.25f;
        Vector3 directionVector = directionLaserVector;

        // Hits every layer except layer 24.
        int m = 1 << 24;
        m = ~m;
        if (Physics.Raycast (originVector, directionVector, out hit, maxRange, m)) {
            EscalaAlTope(hit);
        } else {
            EscalaAlMaximo();
        }
        // Direction comes from the z rotation, so rotating the object steers the beam from the
        // next frame on.
        directionLaserVector = GetAngleAsDirection(transform.eulerAngles);
    }
    /// <summary>
    /// Возвращает вектор направления из угла
    /// </summary>
    /// <param name="currentAngle">текущий угол</param>
    /// <returns>вектор поворота</returns>
    public Vector3 GetAngleAsDirection(Vector3 currentAngle)
    {
        // Rotation z of 0 gives (0, 1, 0), pointing up; 90 gives about (-1, 0, 0), pointing left.
        // Rotation x and y are ignored.
        Vector3 dir = Vector3.zero;

        float angle = (currentAngle.z / 180) * Mathf.PI;

        dir.y = Mathf.Cos(angle);
        dir.x = -Mathf.Sin(angle);

        return dir;
    }

    /// <summary>
    /// SetApagaRayo and SetPrendeRayo start each other, so the cycle runs until StopAllCoroutines,
    /// which is called on disable, on enable and in EnciendeLaser.
    /// </summary>
    IEnumerator SetApagaRayo()
    {
        yield return new WaitForSeconds(tiempoPrendido);
        ApagaRayo();
        StartCoroutine(SetPrendeRayo());
    }
    IEnumerator SetPrendeRayo()
    {
        yield return new WaitForSeconds(tiempoApagado);
        PrendeRayo();
        StartCoroutine(SetApagaRayo());
    }
    private void EscalaAlTope(RaycastHit hit) {
        Vector3 originVector = transform.position;
        Vector3 directionVector = directionLaserVector * hit.distance;
        // The damage update sits inside the loop, so with no scalable children the damage
        // transform keeps its old size.
        foreach (Transform graficoEscalable in childsEscalables) {
            Vector3 newScale = (graficoEscalable.localScale);
            newScale.y = hit.distance;
            graficoEscalable.localScale =  newScale;
            if (danio != null)
            {
                newScale = danio.localScale;
                newScale.y = hit.distance;
                danio.localScale = newScale;

                Vector3 currentPosition = danio.localPosition;
                // Centres the damage volume on the beam: a hit at 10 gives scale y 10 and local y
                // 5.
                currentPosition.y = newScale.y / 2;
                danio.localPosition = currentPosition;
            }
        }
        if(rayoGraficoFin != null)
        {
            // Puts the end graphic at the hit point along the local up axis.
            rayoGraficoFin.transform.localPosition = Vector3.up * hit.distance;
        }
    }
    private void EscalaAlMaximo() {
        foreach (Transform graficoEscalable in childsEscalables) {
            Vector3 newScale = (graficoEscalable.localScale);
            newScale.y = maxRange;
            graficoEscalable.localScale =  newScale;
            if (danio != null)
            {
                newScale = danio.localScale;
                newScale.y = maxRange;
                danio.localScale = newScale;

                Vector3 currentPosition = danio.localPosition;
                currentPosition.y = newScale.y / 2;
                danio.localPosition = currentPosition;
            }
        }
        if (rayoGraficoFin != null)
        {
            rayoGraficoFin.transform.localPosition = Vector3.up * maxRange;
        }
    }
    /// <summary>
    /// Apaga el rayo
    /// </summary>
    public virtual void ApagaRayo() {
        buscaHit = false;
        if (danio != null)
        {
            danio.gameObject.SetActive(false);
        }    
        rayoGrafico.gameObject.SetActive(false);
        rayoGraficoFin.gameObject.SetActive(false);
        rayoGraficoSalida.gameObject.SetActive(false);
        if(particulas != null)
        {
            if (particulas.GetComponent<ParticleSystem>())
            {
                particulas.GetComponent<ParticleSystem>().emissionRate = 0;
            }
        }
        if (audioController)
        {
            audioController.StopSound();
        }

        // A range of 0 marks the laser as off. PrendeRayo restores it to 85.
        maxRange = 0f;

        // StartCoroutine cannot run on an inactive object, so the shrink is skipped when the laser
        // is hidden.
        if (gameObject.activeInHierarchy)
        {
            StartCoroutine(ScaleRayos());
        }
        isRunning = false;
    }

    public virtual void PreparaRayo(){
        rayoGraficoSalida.gameObject.SetActive(true);
    }

    /// <summary>
    /// Prende el rayo
    /// </summary>
    public virtual void PrendeRayo() {
        isRunning = true;
        buscaHit = true;
        if (danio != null)
        {
            danio.gameObject.SetActive(true);
        }
        if (rayoGrafico != null)
        {
            rayoGrafico.gameObject.SetActive(true);
        }
        if (rayoGraficoFin != null)
        {
            rayoGraficoFin.gameObject.SetActive(true);
        }
        if (rayoGraficoSalida != null)
        {
            rayoGraficoSalida.gameObject.SetActive(true);
        }
        if (audioController)
        {
            audioController.PlaySound();
        }
        if (particulas != null)
        {
            if (particulas.GetComponent<ParticleSystem>())
            {
                particulas.GetComponent<ParticleSystem>().emissionRate = 45;
            }
        }
        maxRange = 85;
    }
        IEnumerator ScaleRayos(){

        // Children shrink one after another, each over about 0.5 s, which is around 26 fixed steps
        // at 0.02 s.
        int i = 0;
        foreach (Transform graficoEscalable in childsEscalables) {
            ulitmasXChildEscalables[i] = graficoEscalable.localScale.y;
            i++;
            float scaleInit = 0;
            float scaleFin = graficoEscalable.localScale.y;
            float scaleCurrent = graficoEscalable.localScale.y;
            float scaleOn = 0;
            float scaleEnd = 1;
            float scaleCurrentXYZ = 0;

            float tStart = 0;
            float tFinal = .5f;
            while (tStart <= tFinal)
            {
                float _time = tStart / tFinal;
                scaleCurrentXYZ = easeTypes.easeOutExpo (tStart, scaleInit, scaleFin, tFinal);
                // Subtracts the eased amount from the starting length, so the beam shrinks toward
                // zero.
                scaleCurrentXYZ = scaleCurrent - scaleCurrentXYZ;
                Vector3 newScale = (graficoEscalable.localScale);
                newScale.y = scaleCurrentXYZ;
                graficoEscalable.localScale =  newScale;
                tStart += Time.fixedDeltaTime;
                yield return new WaitForFixedUpdate ();
            }
        }
    }
    IEnumerator ScaleRayosGrande(){
        int i = 0;
        foreach (Transform graficoEscalable in childsEscalables) {
            float scaleInit =0;
            // Reads the length ScaleRayos saved for the child at the same index.
            float scaleFin = ulitmasXChildEscalables[i];
            float scaleCurrent = ulitmasXChildEscalables[i];
            float scaleOn = 0;
            float scaleEnd = 1;
            float scaleCurrentXYZ = 0;

            float tStart = 0;
            float tFinal = .5f;
            i++;


            while (tStart <= tFinal)
            {
                float _time = tStart / tFinal;
                scaleCurrentXYZ = easeTypes.easeOutExpo (tStart, scaleInit, scaleFin, tFinal);
                scaleCurrentXYZ = scaleCurrent + scaleCurrentXYZ;
                Vector3 newScale = (graficoEscalable.localScale);
                newScale.y = scaleCurrentXYZ;
                graficoEscalable.localScale =  newScale;

                tStart += Time.fixedDeltaTime;
                yield return new WaitForFixedUpdate ();
            }
        }
        // The raycast resumes only after every child has grown back.
        buscaHit = true;
    }
    public void EscalaRayoACeroDiamtro()
    {
        // Stopping the raycast first keeps Update from overwriting the shrinking beams.
        buscaHit = false;
        if (effectoSalidaPuerta != null)
        {
            StartCoroutine(FxSalidaPuerta());
        }
        StartCoroutine(ApagarFxSalida());
        StartCoroutine(ScaleRayosDiametro());
    }
    IEnumerator ScaleRayosDiametro()
    {
        foreach (Transform graficoEscalable in childsEscalables) {
            float scaleInit = 0;
            float scaleFin = graficoEscalable.localScale.x;
            float scaleCurrent = graficoEscalable.localScale.x;
            float scaleOn = 0;
            float scaleEnd = 1;
            float scaleCurrentXYZ = 0;
            
            float tStart = 0;
            float tFinal = .5f;
            while (tStart <= tFinal) {
                float _time = tStart / tFinal;
                scaleCurrentXYZ = easeTypes.easeOutExpo (tStart, scaleInit, scaleFin, tFinal);
                scaleCurrentXYZ = scaleCurrent - scaleCurrentXYZ;
                Vector3 newScale = (graficoEscalable.localScale);
                newScale.x = scaleCurrentXYZ;
                graficoEscalable.localScale = newScale;
                tStart += Time.fixedDeltaTime;
                yield return new WaitForFixedUpdate ();
            }
            // Forces the width to exactly 0, whatever the eased value reached on its last step.
            Vector3 newScale2 = (graficoEscalable.localScale);
            newScale2.x = 0;
            graficoEscalable.localScale = newScale2;
        }
    }

    IEnumerator FxSalidaPuerta()
    {
        // Fires a 0.35 s burst at emission rate 40, starting 1.05 s after the call.
        yield return new WaitForSeconds(1.05f);
        effectoSalidaPuerta.GetComponent<ParticleSystem>().emissionRate = 40;
        yield return new WaitForSeconds(0.35f);
        effectoSalidaPuerta.GetComponent<ParticleSystem>().emissionRate = 0;
    }
    private void BuscaEfectosSalida(Transform contenedor)
    {
        foreach (Transform child in contenedor)
        {
            if (child.GetComponent<EllipsoidParticleEmitter>())
            {
                efectosSalida.Add(child);
            }
            // Unlike BuscaHijosRayoEscalables, this keeps searching below a match, so emitters at
            // every depth are collected.
            BuscaEfectosSalida(child);
        }
    }
    IEnumerator ApagarFxSalida(){
        foreach (Transform childFXSalida in efectosSalida)
        {
            EllipsoidParticleEmitter particleEmmiter = childFXSalida.GetComponent<EllipsoidParticleEmitter>();
            float scaleInit = 0;
            float scaleFin = particleEmmiter.maxEmission;
            float scaleCurrent = scaleFin;
            float scaleOn = 0;
            float scaleEnd = 1;
            float newValue = 0;

            float tStart = 0;
            float tFinal = .45f;
            while( tStart <= tFinal){
                // The time advances before it is used, so the first step is already one fixed step
                // into the curve.
                tStart += Time.fixedDeltaTime;
                float _time = tStart / tFinal;
                newValue = easeTypes.easeOutExpo (tStart, scaleInit, scaleFin, tFinal);
                newValue = scaleCurrent - newValue;
                particleEmmiter.maxEmission = newValue;
                yield return new WaitForFixedUpdate ();
            }
            // Ends each emitter at exactly 0, whatever the curve reached last.
            particleEmmiter.maxEmission = 0;
        }
    }
}
