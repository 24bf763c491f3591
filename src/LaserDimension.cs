/*
 * Drives a pooled laser beam whose length follows a raycast from a muzzle point. On each enable it
 * resets scale, waits one physics step, then primerPaso picks the muzzle and the sign `_heading`.
 * The muzzle is its own transform when USARINDEPENDIENTE is set, otherwise the posProj of the
 * nearest GunCannon ancestor. Every physics step, setDistance writes the beam length into zTotal
 * and dimensionYPosicion places and scales the beam, hitbox, muzzle and impact effects from it.
 * grow widens the beam, then cycles the hitbox with a hit-stop pause for totalDuracionSegundos,
 * then plays the dissipation effect and returns the object to its pool.
 */
using UnityEngine;
using System.Collections;
using DarkTonic.MasterAudio;

public class LaserDimension : MonoBehaviour
{

    /// <summary>
    /// Captured from efectoRayo in Start; OnDisable puts the scale back, so a reused instance does
    /// not begin with the last stretched beam size.
    /// </summary>
    public Quaternion startingRotation;
    public Vector3 startingScale;
    public GameObject _hitBox;
    /// <summary>
    /// When true the beam fires along +Y: angle is forced to 180, OnEnable mirrors the parent on X,
    /// and beam length goes into Y offsets and scales instead of X.
    /// </summary>
    public bool DireccionVerticalArriba = false;

    private float angle;
    /// <summary>
    /// Direction sign, normally 1 or -1; it multiplies X offsets and hitbox scale, and the == 1 /
    /// == -1 tests decide which side the impact effects go.
    /// </summary>
    private float _heading;
    public float Heading
    {
        get { return _heading; }
        set { _heading = value; }
    }
    /// <summary>
    /// Filled in primerPaso and passed to the raycast in setDistance.
    /// </summary>
    private LayerMask layerMask;

    /// <summary>
    /// Longest raycast, and the beam length used when the ray hits nothing.
    /// </summary>
    public float minDistance = 100;
    public float totalDuracionSegundos = 4;
    public bool USARINDEPENDIENTE;
    public GameObject efectoRayo;
    public GameObject efectoRayoDisipado;
    public GameObject efectoSalida;
    public ParticleSystem efectoSalidaHumo1;
    public GameObject efectoImpacto;
    public GameObject efectoImpactoDanio;
    public float totalDuracionDisipado = 1;
    public float xInicial;
    public float xFinal;
    public float secondsGrow;
    /// <summary>
    /// Current beam length, rewritten by setDistance on every physics step while the beam is live.
    /// </summary>
    public float zTotal;
    public HeadingState DireccionPredeterminada;
    private Transform gunCannonParent;
    private Transform posicionEnCanion;
    /// <summary>
    /// False from OnEnable until grow's dissipation phase; while true, dimensionYPosicion also
    /// places and stretches efectoRayoDisipado.
    /// </summary>
    private bool esRayoDisipado;
    /// <summary>
    /// How long the hitbox stays off after a registered hit before grow turns it back on.
    /// </summary>
    public float totHitStopSeconds;


    void Start()
    {
        if (efectoRayo != null)
        {
            startingRotation = efectoRayo.transform.rotation;
            startingScale = efectoRayo.transform.localScale;
        }
    }

    void OnDisable()
    {
        if (efectoRayo != null)
        {
            efectoRayo.transform.localScale = startingScale;
        }
    }

    /// <summary>
    /// Runs on every activation, including reuse from a pool, so scale and the dissipation state
    /// are reset before the firing coroutine starts.
    /// </summary>
    void OnEnable()
    {
        Vector3 scale1;
        scale1 = new Vector3(1, 1, 1);
        transform.localScale = scale1;

        if (efectoRayoDisipado != null)
        {
            efectoRayoDisipado.SetActive(false);
        }
        esRayoDisipado = false;

        if (DireccionVerticalArriba)
        {
            scale1 = new Vector3(-1, 1, 1);
            // A vertical beam mirrors its parent on X; ReturnToPool on that parent is one of the
            // exits at the end of grow.
            transform.parent.transform.localScale = scale1;
        }

        StartCoroutine("primerPaso");
    }

    IEnumerator primerPaso()
    {

        //wait till the bot has properly flipped
        yield return new WaitForFixedUpdate();

        // Snaps to the parent's origin after the wait, once the owner has finished flipping.
        transform.localPosition = new Vector3(0, 0, 0);

        if (USARINDEPENDIENTE)
        {
            // Independent mode: the laser itself is the muzzle, and the heading comes from
            // DireccionPredeterminada or defaults to -1.
            posicionEnCanion = transform;

            if (DireccionPredeterminada != HeadingState.NoImporta)
            {
                _heading = (int)DireccionPredeterminada;   //Set the bullet's heading (-1 or 1).
            }
            else {
                _heading = -1;
            }

        }
        else
        {
            gunCannonParent = transform;

            GunCannon cannon;

            // Walks up from this transform until an object with a GunCannon is found; that object
            // is also used later to read the owner's body facing.
            while (true)
            {
                if (gunCannonParent.GetComponent<GunCannon>())
                {
                    cannon = gunCannonParent.GetComponent<GunCannon>();
                    break;
                }

                gunCannonParent = gunCannonParent.parent;
            }

            posicionEnCanion = cannon.posProj.transform;

            if (DireccionPredeterminada != HeadingState.NoImporta)
            {
                _heading = (int)DireccionPredeterminada;   //Set the bullet's heading (-1 or 1).
            }
            else {
                // With no preset direction, the heading follows the X scale of the owner's body,
                // i.e. the way it faces.
                _heading = gunCannonParent.GetComponent<EnemyStateControllerBase>().bodyController._randall.transform.localScale.x;
            }

        }

        layerMask = -218103813;
        // angle rotates Vector3.down around Z in setDistance. For example, 90 gives +X (NoImporta
        // with heading 1), -90 gives -X (preset heading 1), and 180 gives +Y for the vertical
        // beam.
        if (DireccionVerticalArriba)
        {
            angle = 180;
        }
        else if (DireccionPredeterminada == HeadingState.NoImporta)
        {
            angle = 90 * _heading;
        }
        else {
            angle = -90 * _heading;
        }

        // Heading 1 leaves the muzzle effect unmirrored and tilts impact particles by PI/18; the
        // other heading mirrors the muzzle and uses PI. Vertical beams use 1.5·PI either way.
        if (_heading == 1)
        {
            if (efectoSalida != null)
            {
                efectoSalida.transform.localScale = new Vector3(1, 1, 1);
            }
            if (efectoImpacto != null)
            {
                if (DireccionVerticalArriba)
                {
                    efectoImpacto.GetComponent<ParticleSystem>().startRotation = Mathf.PI * 1.5f;
                }
                else
                {
                    efectoImpacto.GetComponent<ParticleSystem>().startRotation = Mathf.PI / 18f;
                }
            }

            if (efectoImpactoDanio != null)
            {
                if (DireccionVerticalArriba)
                {
                    efectoImpactoDanio.GetComponent<ParticleSystem>().startRotation = Mathf.PI * 1.5f;
                }
                else
                {
                    efectoImpactoDanio.GetComponent<ParticleSystem>().startRotation = Mathf.PI / 18f;
                }
            }
        }
        else
        {
            if (efectoSalida != null)
            {
                efectoSalida.transform.localScale = new Vector3(-1, 1, 1);
            }

            if (efectoImpacto != null)
            {
                if (DireccionVerticalArriba)
                {
                    efectoImpacto.GetComponent<ParticleSystem>().startRotation = Mathf.PI * 1.5f;
                }
                else
                {
                    efectoImpacto.GetComponent<ParticleSystem>().startRotation = Mathf.PI;
                }
            }

            if (efectoImpactoDanio != null)
            {
                if (DireccionVerticalArriba)
                {
                    efectoImpactoDanio.GetComponent<ParticleSystem>().startRotation = Mathf.PI * 1.5f;
                }
                else
                {
                    efectoImpactoDanio.GetComponent<ParticleSystem>().startRotation = Mathf.PI;
                }
            }
        }
        // zTotal must be measured before InitLaser, because InitLaser sizes everything from it.
        if (efectoRayo != null)
        {
            setDistance();
        }
        InitLaser();

    }

    /// <summary>
    /// Casts from the muzzle, with Z flattened to 0, along the direction given by angle; the hit
    /// distance becomes zTotal, or minDistance if the ray hits nothing.
    /// </summary>
    void setDistance()
    {
        Vector3 position = posicionEnCanion.position;
        position.z = 0;

        Vector3 posicionYRotacion = Quaternion.Euler(0f, 0f, angle) * Vector3.down;


        RaycastHit hit;
        Ray ray = new Ray(position, posicionYRotacion);
        Debug.DrawRay(position, posicionYRotacion * minDistance, Color.cyan);


        if (Physics.Raycast(ray, out hit, minDistance, layerMask))
        {
            zTotal = hit.distance;

        }
        else
        {
            zTotal = minDistance;

        }

    }

    /// <summary>
    /// xVal is the beam thickness (X scale of efectoRayo). position is the beam's midpoint at z
    /// -0.6; horizontally it also pulls back 1.5 units. Example: muzzle x 10, zTotal 20, heading -1
    /// gives 10 - 10 + 1.5 = 1.5.
    /// </summary>
    void dimensionYPosicion(float xVal)
    {
        Vector3 position = posicionEnCanion.position;
        Vector3 positionClearZ = posicionEnCanion.position;
        positionClearZ.z = 0;
        position.z = -.6f;


        if (DireccionVerticalArriba)
        {
            position.y = position.y + zTotal / 2;
        }
        else
        {
            position.x = position.x + (zTotal / 2) * _heading - 1.5f * _heading;
        }

        if (efectoSalida != null)
        {
            efectoSalida.transform.position = positionClearZ;
        }

        if (esRayoDisipado && efectoRayoDisipado != null)
        {
            efectoRayoDisipado.transform.position = position;

            if (DireccionVerticalArriba)
            {
                efectoRayoDisipado.transform.localScale = new Vector3(1, zTotal, 1);
            }
            else
            {
                efectoRayoDisipado.transform.localScale = new Vector3(zTotal, 1, 1);
            }
        }

        if (efectoRayo != null)
        {
            efectoRayo.transform.position = positionClearZ;

            if (_hitBox != null)
            {

                _hitBox.transform.position = position;

                // In independent horizontal mode the hitbox's local X is negated after it is
                // placed, which mirrors it about the parent.
                if (USARINDEPENDIENTE && DireccionVerticalArriba == false)
                {
                    //Horizontal + plataforma
                    Vector3 m = _hitBox.transform.localPosition;
                    m.x = m.x * -1;
                    _hitBox.transform.localPosition = m;
                }

                // A vertical hitbox is 5 wide with length zTotal on Y; a horizontal one is zTotal
                // + 3 long, multiplied by the heading when a preset direction is used, so a
                // negative heading mirrors it.
                if (DireccionVerticalArriba)
                {
                    _hitBox.transform.localScale = new Vector3(5, zTotal, .1f);
                }
                else if (DireccionPredeterminada != HeadingState.NoImporta)
                {
                    if (USARINDEPENDIENTE)
                    {
                        //Usa posotion y heading antes de tocar la escala
                        _hitBox.transform.localScale = new Vector3(zTotal + 3, 5, .1f) * _heading;
                    }
                    else
                    {
                        _hitBox.transform.localScale = new Vector3(zTotal + 3, 5, .1f) * _heading;
                    }

                }
                else {
                    _hitBox.transform.localScale = new Vector3(zTotal + 3, 5, .1f);
                }
            }

            // The beam is stretched along local Z with Y at 0. Its Z sign comes from the heading
            // and, when attached to a cannon, is flipped again if the owner's body faces positive
            // X.
            if (DireccionPredeterminada != HeadingState.NoImporta)
            {
                if (USARINDEPENDIENTE)
                {
                    efectoRayo.transform.localScale = new Vector3(xVal, 0, (zTotal * _heading));
                }
                else
                {
                    if (gunCannonParent.GetComponent<EnemyStateControllerBase>().bodyController._randall.transform.localScale.x > 0)
                    {
                        efectoRayo.transform.localScale = new Vector3(xVal, 0, (zTotal * _heading) * -1);
                    }
                    else
                    {
                        efectoRayo.transform.localScale = new Vector3(xVal, 0, (zTotal * _heading));
                    }
                }

            }
            else
            {
                efectoRayo.transform.localScale = new Vector3(xVal, 0, zTotal);
            }
        }

        // Puts the impact effect at the far end of the beam. Example, independent horizontal with
        // heading 1: muzzle x 0 and zTotal 20 give x = 0 - (20 - 1.45) = -18.55. A vertical beam
        // adds zTotal + 2 to Y.
        if (efectoImpacto != null)
        {
            if (DireccionVerticalArriba)
            {
                positionClearZ.y += zTotal + 2;
            }
            else
            {
                if (USARINDEPENDIENTE)
                {
                    if (_heading == 1)
                    {
                        positionClearZ.x -= zTotal - 1.45f;
                    }
                    else
                    {
                        positionClearZ.x += zTotal - 1.45f;
                    }
                }
                else
                {
                    if (_heading == -1)
                    {
                        positionClearZ.x -= zTotal - 1.45f;
                    }
                    else
                    {
                        positionClearZ.x += zTotal - 1.45f;
                    }

                }

            }

            efectoImpacto.transform.position = positionClearZ;
        }
    }

    /// <summary>
    /// Called from primerPaso once heading, angle and zTotal are set: it sizes the beam at
    /// xInicial, shows the effects and starts grow.
    /// </summary>
    public void InitLaser()
    {
        dimensionYPosicion(xInicial);
        if (efectoSalida != null)
        {
            efectoSalida.SetActive(true);
        }
        if (efectoImpacto != null)
        {
            efectoImpacto.SetActive(true);
        }

        if (efectoRayo != null)
        {
            efectoRayo.SetActive(true);
        }

        StartCoroutine("grow");
    }

    IEnumerator grow()
    {
        float seconds = 0;
        float newScaleX = 0;


        // The widening phase runs only with a beam effect and before dissipation; each step
        // re-measures the length so the beam follows moving geometry.
        if (efectoRayo != null)
        {
            if (esRayoDisipado == false)
            {
                MasterAudio.PlaySound("4-REC(Full)-EnergyWave-Explota1vez");

                while (seconds < secondsGrow)
                {
                    yield return new WaitForFixedUpdate();

                    seconds += Time.fixedDeltaTime;

                    // Example: xInicial 0, xFinal 2, secondsGrow 0.5, seconds 0.25 gives 2 · 0.25
                    // / 0.5 + 0 = 1.
                    newScaleX = linearTween(seconds, xInicial, xFinal, secondsGrow);

                    if (efectoRayo != null)
                    {
                        setDistance();
                    }
                    dimensionYPosicion(newScaleX);
                }
                // The final width is set to exactly xFinal after the loop.
                newScaleX = xFinal;
                dimensionYPosicion(newScaleX);
            }


        }
        else
        {
            MasterAudio.PlaySound("4-REC(Full)EnergyWave_in");
        }


        // The hitbox only becomes active once widening has finished.
        if (_hitBox != null)
        {
            _hitBox.SetActive(true);
        }

        seconds = 0;
        float secondsHitStop = 0;


        ReactionAlone ra = null;

        if (_hitBox != null) { ra = _hitBox.GetComponent<ReactionAlone>(); }
        bool countHitStop = false;
        bool countHitEffect = false;

        int countHitEffectFrames = 0;

        // Active phase: each physics step handles hits, advances the hit-stop timer and
        // re-measures and resizes the beam at full width.
        while (seconds < totalDuracionSegundos)
        {

            // Hit-stop over: the hitbox comes back and the damage effect countdown starts. The
            // effect is hidden on the eighth step, when countHitEffectFrames has reached 7.
            if (_hitBox != null && countHitStop && secondsHitStop >= totHitStopSeconds)
            {
                countHitStop = false;
                _hitBox.SetActive(true);
                countHitEffect = true;
            }

            yield return new WaitForFixedUpdate();


            seconds += Time.fixedDeltaTime;


            if (_hitBox != null)
            {
                // On a hit, the damage effect is moved to the receiver's body on the beam axis, 1
                // unit back toward the muzzle horizontally. The hitbox is switched off and the
                // flag cleared so each hit is handled once, then the hit-stop timer restarts.
                if (ra.HitEfectivo == true)
                {
                    countHitEffect = false;
                    countHitEffectFrames = 0;

                    Vector3 pos = posicionEnCanion.position;

                    if (DireccionVerticalArriba)
                    {
                        pos.y = ra.RecieverCode._randall.transform.position.y;
                    }
                    else
                    {
                        pos.x = ra.RecieverCode._randall.transform.position.x - 1 * _heading;
                    }

                    efectoImpactoDanio.transform.position = pos;


                    efectoImpactoDanio.SetActive(true);
                    _hitBox.SetActive(false);
                    ra.HitEfectivo = false;


                    countHitStop = true;
                    secondsHitStop = 0;

                }
                else if (countHitEffect)
                {
                    if (countHitEffectFrames > 6)
                    {

                        if (efectoImpactoDanio != null)
                        {
                            efectoImpactoDanio.SetActive(false);
                        }

                        countHitEffect = false;
                        countHitEffectFrames = 0;
                    }

                    countHitEffectFrames += 1;
                }
            }

            if (countHitStop)
            {
                secondsHitStop += Time.fixedDeltaTime;
            }

            if (efectoRayo != null)
            {
                setDistance();
            }
            dimensionYPosicion(xFinal);

        }

        if (efectoImpactoDanio != null)
        {
            efectoImpactoDanio.SetActive(false);
        }

        // The active phase has ended, so the hitbox is disabled for good for this shot.
        if (_hitBox != null)
        {
            MasterAudio.PlaySound("4-REC(Full)-EnergyWave-shortout_");

            _hitBox.SetActive(false);
        }


        // Dissipation: emission grows with beam length (zTotal 20 gives 40). The effect is moved
        // under EncounterController while it plays and moved back under this transform at the end.
        if (efectoRayoDisipado != null)
        {
            esRayoDisipado = true;
            efectoRayoDisipado.GetComponent<ParticleSystem>().emissionRate = zTotal * 2f;
            efectoRayoDisipado.transform.parent = EncounterController.Instance.transform;
            efectoRayoDisipado.SetActive(true);

            dimensionYPosicion(xFinal);

            seconds = 0;
            while (seconds < totalDuracionDisipado)
            {
                // Once secondsGrow has passed in this phase, the beam, muzzle and impact effects
                // are hidden, and only the dissipation effect keeps playing.
                if (seconds >= secondsGrow)
                {
                    if (efectoRayo != null && efectoRayo.activeSelf == true)
                    {
                        efectoRayo.SetActive(false);
                        if (efectoSalida != null)
                        {
                            efectoSalida.SetActive(false);
                        }

                        if (efectoImpacto != null)
                        {
                            efectoImpacto.SetActive(false);
                        }

                    }
                }

                yield return new WaitForFixedUpdate();


                seconds += Time.fixedDeltaTime;

                // Until then the beam narrows, at width xFinal minus the same tween used for
                // growing.
                if (efectoRayo != null && efectoRayo.activeSelf == true)
                {
                    newScaleX = linearTween(seconds, xInicial, xFinal, secondsGrow);
                    dimensionYPosicion(xFinal - newScaleX);
                }
            }
            efectoRayoDisipado.transform.parent = transform;

        }

        if (efectoImpactoDanio != null)
        {
            efectoImpactoDanio.SetActive(false);
        }


        // Returns itself to the pool; for a vertical beam with no ReturnToPool of its own, the
        // mirrored parent is returned instead.
        if (gameObject.GetComponent<ReturnToPool>())
        {
            gameObject.GetComponent<ReturnToPool>().returnToPool();
        }
        else if (DireccionVerticalArriba && transform.parent.GetComponent<ReturnToPool>())
        {
            transform.parent.GetComponent<ReturnToPool>().returnToPool();
        }

    }

    /// <summary>
    /// Computes c·t/d + b with t elapsed, b start, c target and d duration; example t 1, b 0, c 4,
    /// d 2 gives 2.
    /// </summary>
    float linearTween(float t, float b, float c, float d)
    {
        return c * t / d + b;
    }


}
