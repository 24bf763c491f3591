/*
 * Drives a pooled bomb from launch to explosion. init places the body and starts MovingInArc,
 * which fits a ballistic x/y arc from the start point to Target; while that coroutine runs,
 * FixedUpdate copies the arc's velocity into the Rigidbody. After a short grace period, contact
 * with anything not tagged RandallCC starts a countdown. When it expires, initExplote stops
 * motion, spawns a pooled effect and shakes the camera. initHitBox then hides the graphic, briefly
 * enables the hitbox and deactivates the object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Main script of CarceleroBomb "enemigo"
/// </summary>
public class bombaCarcelero : MonoBehaviour
{
    /// <summary>
    /// Seconds between the first valid collision and the explosion.
    /// </summary>
    public float timeLiveAfterCollision = 3f;
    public float timeLiveAfterHitTrigger = 0.016f;
    /// <summary>
    /// Grace period after init during which collisions are ignored.
    /// </summary>
    public float mintTimeCollision = 0.25f;

    public Rigidbody rigi;
    public Vector3 vel;
    public bool started;

    private float timeInit;   
    public Vector3 Target;
    /// <summary>
    /// Travel speed that sets flight time as time = distance / _FactorTime, so it must be non-zero.
    /// For example, 8 units at 4 gives a 2 second flight.
    /// </summary>
    public float _FactorTime;
    private float finalYPos;
    private float finalXPos;

    //Movement
    private float gravity;        
    private float startYPos;           
    private float startXPos;            
    private float startYSpeed;       
    private float startXSpeed;    

    private Vector3 JumpToObject;
    private Vector3 moveDirection;
    private float multDistance;
    private bool _processingArcMovement;
    public bool ShowMovementPath;

    /// <summary>
    /// Arc tuning: the height multiplier runs from 16 for a level target down to 10 once the
    /// vertical gap reaches 7 units.
    /// </summary>
    private float _timePerUnit              = 0.055f;        
    private float _minDistanceMultiplier    = 10f;         
    private float _maxDistanceMultiplier    = 16f;          
    private float _maxYDistanceForMultiplier = 7f;

    public string fxExplotaName;
    public GameObject HitBox;
    public GameObject grafico;
    public GameObject activador;
    
    private bool initEndByCollision;
    private bool initEndByTrigger;
    public bool puedeChocar;
    public float ShowMovementPathSeconds = 4f;

    public float TimePerUnit { set { _timePerUnit = value; } }
    public float MinDistanceMultiplier { set { _minDistanceMultiplier = value; } }
    public float MaxDistanceMultiplier { set { _maxDistanceMultiplier = value; } }
    public float MaxYDistanceForMultiplier { set { _maxYDistanceForMultiplier = value; } }

    public bool ProcessingArcMovement { get { return _processingArcMovement; } }

    // Use this for initialization
    void Start()
    {
        // The hitbox stays hidden until the explosion turns it on.
        HitBox.SetActive(false);
        rigi = GetComponent<Rigidbody>();

    }

    // Update is called once per frame
    void Update()
    {
    }


    public void init(Vector3 _target, Vector3 _transformInit)
    {
        timeInit = Time.time;
        puedeChocar = false;
        activador.SetActive(true);
        grafico.SetActive(true);
        moveDirection = Vector3.zero;
        HitBox.SetActive(false);
        Target = _target;
        // Fetched again because Start does not run until the object's first frame, so a pooled
        // bomb activated and initialised in the same frame would still have rigi unset here.
        rigi = GetComponent<Rigidbody>();
        rigi.velocity = Vector3.zero;
        rigi.transform.position = _transformInit;
        // The coroutine runs up to its first yield at once, so the position set just above is the
        // arc's start point.
        StartCoroutine("MovingInArc");

        
        // Engine gravity stays on but is overridden while the arc runs, because FixedUpdate
        // rewrites velocity each step. It only acts once the arc coroutine finishes.
        rigi.useGravity = true;
        started = true;
        initEndByCollision = false;
        initEndByTrigger = false;
    }

    void FixedUpdate()
    {
        if (started)
        {
            // Re-evaluated every physics step, so puedeChocar turns true once mintTimeCollision
            // seconds have passed since init.
            if (Time.time - timeInit > mintTimeCollision)
            {
               puedeChocar = true;
            }
            else
            {
                puedeChocar = false;
            }

            if (_processingArcMovement)
            {
                // Keeps the motion in the x/y plane; the computed velocity replaces whatever the
                // physics step produced.
                moveDirection.z = 0;
                //Reassign velocity
                rigi.velocity = moveDirection;
            }
        }
    }

    void OnCollisionEnter(Collision collision)
    {
        if (puedeChocar)
        {
            // Only the first such contact starts a countdown; the flag stops later contacts from
            // starting more timers.
            if (collision.gameObject.tag != "RandallCC" && !initEndByCollision)
            {
                initEndByCollision = true;
                StartCoroutine("timerEndByCollision");
            }
        }

    }

    private IEnumerator timerEndByCollision()
    {
        yield return new WaitForSeconds(timeLiveAfterCollision);
        initExplote();
       
    }

    public void initExplote()
    {
      
        if (_processingArcMovement)
        {
            StopCoroutine("MovingInArc");
        }

        if (initEndByCollision)
        {
            // Cancels a pending countdown when the explosion starts some other way first, so the
            // timer cannot trigger a second explosion.
            StopCoroutine("timerEndByCollision");
        }
        activador.SetActive(false);
        started = false;
        rigi.useGravity = false;
        rigi.velocity = Vector3.zero;
        // The effect is taken from the shared pool by name and may be null, in which case the
        // explosion goes on without it.
        GameObject fx = PoolFXManager.Instance.GetPooledObject(fxExplotaName);
        if (fx != null)
        {
            fx.transform.localPosition = transform.position;
            fx.SetActive(true);
        }
        EncounterController.Instance.CameraShakeController.Shake(0.8f, 0.9f);

        StartCoroutine("initHitBox");
    }

    private IEnumerator initHitBox()
    {
        // The graphic vanishes 0.1 s after the explosion starts, the hitbox stays on for 0.17 s,
        // and then the whole object is deactivated.
        yield return new WaitForSeconds(0.1f);
        grafico.SetActive(false);
        HitBox.SetActive(true);
        yield return new WaitForSeconds(0.17f);
        HitBox.SetActive(false);
        gameObject.SetActive(false);
    }

    private IEnumerator MovingInArc()
    {
        _processingArcMovement = true;

        startXPos = this.transform.position.x;
        startYPos = this.transform.position.y;

        finalXPos = Target.x;
        finalYPos = Target.y;

        // Distance is measured in 3D, but only x and y are fitted; z is zeroed in FixedUpdate.
        float distance = Vector3.Distance(this.transform.position, Target);
        float time = distance / _FactorTime;
        float yDistance = Mathf.Abs(finalYPos - startYPos);

        multDistance = _minDistanceMultiplier;



        // Picks the height multiplier from the vertical gap. With defaults 10/16/7 and a gap of
        // 3.5, the middle branch gives 16-10=6, then 10+(6-3.5/6)≈15.42.
        if (yDistance <= 0) { multDistance = _maxDistanceMultiplier; }
        else if (yDistance >= _maxYDistanceForMultiplier) { multDistance = _minDistanceMultiplier; }
        else
        {
            multDistance = _maxDistanceMultiplier - _minDistanceMultiplier;
            multDistance = _minDistanceMultiplier + (multDistance - (yDistance / multDistance));
        }

        // Gravity grows with distance and shrinks with flight time squared. For a level 8-unit
        // shot with time 2 and multiplier 16, gravity = -(8·0.25·16)/4 = -8.
        gravity = Mathf.Abs((distance * 0.25f * multDistance) / (time * time)) * -1;

        // Solves finalY = startY + v·t + ½·g·t² for v, so the arc lands at Target's height at t =
        // time. In the example above, v = (0 + 16 - 0)/2 = 8, which peaks at height 4 after 1 s.
        startYSpeed = ((finalYPos - 0.5f * gravity * (time * time) - startYPos)) / time;
        startXSpeed = Mathf.Abs(finalXPos - startXPos) / time;

        // The horizontal speed was taken as a magnitude (8/2 = 4 in the example), so its sign is
        // restored here for targets to the left.
        if (finalXPos < startXPos)
        {
            startXSpeed = startXSpeed * -1;
        }
        float currentTime = 0;

        moveDirection.x = startXSpeed;
        while (true)
        {
            moveDirection.y = startYSpeed;
            // After the planned flight time, one more integrated step is applied before leaving,
            // so the final velocity keeps the arc's downward speed.
            if (currentTime >= time)
            {
                startYSpeed = startYSpeed + (gravity * Time.deltaTime);

                yield return new WaitForFixedUpdate();
                moveDirection.y = startYSpeed;

                break;
            }
            startYSpeed = startYSpeed + (gravity * Time.deltaTime);

            currentTime += Time.deltaTime;
            yield return new WaitForFixedUpdate();
        }

        // Clearing the flag makes FixedUpdate stop overriding velocity, so engine gravity carries
        // the bomb from here.
        _processingArcMovement = false;
    }

    private void TracePath()
    {
        Vector3 pointA = new Vector3(0,0,0);
        pointA.x = rigi.transform.position.x -0.2f;
        pointA.y = rigi.transform.position.y;

        Vector3 pointB = new Vector3(0, 0, 0);
        pointB.x = rigi.transform.position.x +0.2f;
        pointB.y = rigi.transform.position.y;

        Vector3 pointC = new Vector3(0, 0, 0);
        pointC.y = rigi.transform.position.y -0.2f;
        pointC.x = rigi.transform.position.x;

        Vector3 pointD = new Vector3(0, 0, 0);
        pointD.y = rigi.transform.position.y +0.2f;
        pointD.x = rigi.transform.position.x; 

        Color pointColor = Color.green;
    }
}
