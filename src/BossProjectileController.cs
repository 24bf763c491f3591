/*
 * Moves a pooled projectile by setting its rigidbody velocity each physics step, reflects it off
 * surfaces it finds with short raycasts, and ends it by explosion, removal or timeout.
 * StartProjectile turns a launch angle, measured from straight up with positive values toward the
 * right, into a heading and a Z rotation and starts the TimeOut coroutine. FixedUpdate then either
 * handles a hit reported by the hit box, or probes for a surface with setCurrentAnchor, reflects
 * with SetNewAngle and feeds GatherSpeed's result into the rigidbody. explode, the hit-box branch
 * of FixedUpdate and TimeOut share the impact flag, the effects and removal through
 * EncounterController. RESET puts effects, bounce count and rotation back for the next launch.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DarkTonic.MasterAudio;

public class ProjectileController : MonoBehaviour
{
	/// <summary>
	/// Hit box whose HitEfectivo flag FixedUpdate polls and whose XVelocity it feeds; it is
	/// switched off on impact or after HitBoxMaxLiveSeconds and back on by RESET.
	/// </summary>
	[HideInInspector]
	public ReactionAlone myHitBox;


	/// <summary>
	/// Its parent becomes the exit effect's parent in StartProjectile unless EfectoSalidaNotParent
	/// is set, so GunMuzzle must be assigned before launch in that case.
	/// </summary>
	private GameObject _gunMuzzle;
	public GameObject GunMuzzle
	{
		set
		{
			_gunMuzzle = value;
		}
	}
    public ProjectileClass MyClass;
    /// <summary>
    /// TimeOut counts HitBoxMaxLiveSeconds and MaxLiveSeconds from launch; ActionAfterHitEffective
    /// decides whether an impact removes the projectile or leaves it stopped in place.
    /// </summary>
    public float HitBoxMaxLiveSeconds = 10f;
    public ProjectileAction ActionAfterHitEffective = ProjectileAction.Remove;
    public float MaxLiveSeconds = 10f;
    public ProjectileAction ActionAfterLiveSeconds = ProjectileAction.Remove;

    public bool EfectoSalidaDeadAlone;
    /// <summary>
    /// EfectoSalidaSigueBala makes FixedUpdate move the exit effect to the projectile every step;
    /// EfectoSalidaNotParent reparents it under the encounter controller's parent instead of the
    /// muzzle's.
    /// </summary>
    public bool EfectoSalidaSigueBala;
    public bool EfectoSalidaNotParent;
    public GameObject EfectoSalida;
    /// <summary>
    /// Each effect sound is played through MasterAudio only when its name is not null.
    /// </summary>
    public string EfectoSalidaSound = null;

    public GameObject EfectoExplosion;
    public string EfectoExplosionSound = null;

    public GameObject EfectoBala;
    public string EfectoBalaSound = null;

    public int projectileId;
    /// <summary>
    /// World Z rotation in degrees, counterclockwise from +X, derived from the launch angle;
    /// validateFrontalRay aims along it.
    /// </summary>
    public float ProjectileAngle;
    /// <summary>
    /// Launch angle in the up-based convention (0 up, 90 right, 180 down, negatives to the left);
    /// SetNewAngle reflects it and setCurrentAnchor may replace it for falling projectiles.
    /// </summary>
    private float originalAngle;
    public float ProjectileSpeed;
    /// <summary>
    /// Scaled by SpeedModifierAfterReboundSpeed on each bounce; it also sets the length of the
    /// probe rays.
    /// </summary>
    private float _currentProjectileSpeed;
    /// <summary>
    /// Fraction of the current forward speed added per second, so growth compounds from step to
    /// step.
    /// </summary>
    public float Acceleration;

    public bool UseGravity;
    public float Gravity;
    /// <summary>
    /// Caps both the forward speed and the magnitude of the vertical speed in GatherSpeed.
    /// </summary>
    public float MaxFallSpeed;
    private float _currentGravity;
    public float SpeedModifierAfterReboundSpeed = 1f;
    public float SpeedModifierAfterReboundGravity = 1f;

    public bool CanBounce;
    public int BounceTimes;
    /// <summary>
    /// Bounces left; reloaded from BounceTimes in Start and RESET and decremented after each
    /// reflection.
    /// </summary>
    private int _bounceTimes = 0;
    public string BounceSound = null;

    /// <summary>
    /// When set, the contact after the last allowed bounce explodes the projectile.
    /// </summary>
    public bool explodeAfterBounce;
    public float diametroExplosion;

    /// <summary>
    /// Tag-to-action table read by HasCollision; every entry whose tag matches acts, so duplicate
    /// tags act more than once.
    /// </summary>
    public List<ProjectileReactionObject> AffectedObjects;

    /// <summary>
    /// World-space velocity written to the rigidbody each step.
    /// </summary>
    private Vector3 moveDirection = new Vector3();

    public GameObject AreaBurst;
    public float SegundosVivoDespuesDeExplosion = 2f;

    public List<GameObject> Animations;
    public int currentAnimation;

    private bool AnimacionSalida = true;
    private bool projectileMoving = false;
    /// <summary>
    /// Direction for validateRay, set by setCurrentAnchor before each call together with posXpared
    /// and posYpared.
    /// </summary>
    private Vector3 rayHeading = new Vector3();
    private Vector3 _originalScale;
    private int EnemyIDCollided;
    private float previusXPos = 0f;
    private bool AnimacionImpacto = false;
    /// <summary>
    /// Rotation captured in Start; bounce probing and SetNewAngle return to it before applying a
    /// new angle.
    /// </summary>
    private Quaternion originalRotation;
    /// <summary>
    /// Forward speed along local X that GatherSpeed accelerates; only its x is used.
    /// </summary>
    private Vector3 temporalSpeed;
    /// <summary>
    /// Vertical world speed under gravity; zero means GatherSpeed reseeds it from the current
    /// direction.
    /// </summary>
    private float temporalYSpeed;

    /// <summary>
    /// Probe ray length per unit of speed: at speed 10 the rays reach 0.3 units.
    /// </summary>
    public float modificador = 0.03f;

    /// <summary>
    /// Offset from the centre to the origin of the axis-aligned probes in setCurrentAnchor.
    /// </summary>
    private float margen = 0.25f;

    /// <summary>
    /// Surface last found by setCurrentAnchor; SetNewAngle chooses its reflection from it, and it
    /// keeps its previous value when no test matches.
    /// </summary>
    private AnchorPosition _currentAnchorPosition;
    public AnchorPosition CurrentAnchorPosition
    {
        get { return _currentAnchorPosition; }
    }

    private HeadingState _direccionHorizontal;

    public HeadingState DireccionHorizontal
    {
        get { return _direccionHorizontal; }
        set { _direccionHorizontal = value; }
    }

    private UpDownState _direccionVertical;

    public UpDownState DireccionVertical
    {
        get { return _direccionVertical; }
        set { _direccionVertical = value; }
    }

    private float posXpared;
    private float posYpared;
    private int _contadorValidacion = 0;

    /// <summary>
    /// Puts the projectile on the Proyectil layer, stops it colliding with layers 26, 27 and other
    /// projectiles, and registers it with EncounterController.
    /// </summary>
    void Start()
    {
        _bounceTimes = BounceTimes;
        gameObject.layer = LayerMask.NameToLayer("Proyectil");
        Physics.IgnoreLayerCollision(gameObject.layer, 26);
        Physics.IgnoreLayerCollision(gameObject.layer, 27);
        Physics.IgnoreLayerCollision(gameObject.layer, gameObject.layer);
        EncounterController.Instance.ProjectileCollection.Add(gameObject);
        originalRotation = transform.rotation;
        temporalSpeed = new Vector3(ProjectileSpeed, 0, 0);
    }

    /// <summary>
    /// Must run before StartProjectile; otherwise _originalScale is still the zero vector and the
    /// hit box is shrunk to nothing.
    /// </summary>
    public void InitProjectile()
    {
        _originalScale = myHitBox.transform.localScale;
    }

    public void StartProjectile(float ang)
    {
        
        myHitBox.transform.localScale = _originalScale;

        // Non-kinematic so the velocity set in FixedUpdate moves the body; explode makes it
        // kinematic again.
        Rigidbody myBody = GetComponent<Rigidbody>();
        myBody.isKinematic = false;

        if (EfectoSalida != null)
        {
			if(EfectoSalidaNotParent)
			{
				EfectoSalida.transform.parent = EncounterController.Instance.transform.parent;
			}else{
				EfectoSalida.transform.parent = _gunMuzzle.transform.parent;
			}
            
            EfectoSalida.SetActive(true);
            if (EfectoSalidaSound != null)
                MasterAudio.PlaySound(EfectoSalidaSound);
        }

        originalAngle = ang;
        //fix angle in case its 180° or 0°
        ProjectileAngle = ang;
        // Maps the up-based launch angle to a heading and a Z rotation: -45 gives left, up, 135°;
        // -135 gives left, down, 225°; 45 gives right, up, 45°; 135 gives right, down, 315°.
        // Values at or below -180 or above 180 fall to the last branch and get 270°.
        if (ang > -180 && ang <= 0)
        {
            _direccionHorizontal = HeadingState.HeadingLeft;
            _direccionVertical = UpDownState.UP;
            if (ang < -90)
            {
                _direccionVertical = UpDownState.DOWN;
            }
            ProjectileAngle = (Mathf.Abs(ang) + 90);
        }
        else if (ang > 0 && ang <= 90)
        {
            _direccionHorizontal = HeadingState.HeadingRight;
            _direccionVertical = UpDownState.UP;
            ProjectileAngle = Mathf.Abs(ang - 90);
        }
        else if (ang > 90 && ang <= 180)
        {
            _direccionHorizontal = HeadingState.HeadingRight;
            _direccionVertical = UpDownState.DOWN;
            ProjectileAngle = (360 - (ang - 90));
        }
        else
        {
            _direccionHorizontal = HeadingState.HeadingLeft;
            _direccionVertical = UpDownState.UP;
            ProjectileAngle = 360 - 90;
        }
        _currentProjectileSpeed = ProjectileSpeed;

        // Rotate adds to the current rotation, so the launch direction is relative to it; RESET
        // zeroes the local rotation.
        transform.Rotate(Vector3.forward, ProjectileAngle);
        moveDirection = new Vector3(ProjectileSpeed, 0, 0);
        moveDirection = transform.TransformDirection(moveDirection);
        temporalSpeed = new Vector3(ProjectileSpeed, 0, 0);
        // Zero makes the first GatherSpeed seed the vertical speed from the launch direction.
        temporalYSpeed = 0;
        _currentGravity = Gravity;
        projectileMoving = true;
        // TimeOut runs until MaxLiveSeconds, or until explode, OnDisable or RESET stops
        // coroutines.
        StartCoroutine(TimeOut());
    }

    /// <summary>
    /// Applies the reaction configured for a collided tag: Explode and Remove act here, while
    /// Bounce, Damage and Ignore do nothing in this method.
    /// </summary>
    public void HasCollision(string theTag, int collisionX, int collisionY)
    {
        foreach (ProjectileReactionObject prato in AffectedObjects)
        {
            if (prato.TagToReact == theTag)
            {
                switch (prato.ActionOnCollision)
                {
                    case ProjectileAction.Bounce:
                        break;
                    case ProjectileAction.Damage:
                        break;
                    case ProjectileAction.Explode:
                        explode();
                        break;
                    case ProjectileAction.Ignore:
                        break;
                    case ProjectileAction.Remove:
                        EncounterController.Instance.RemoveProjectile(gameObject);
                        break;
                }
            }

        }
    }

    /// <summary>
    /// Freezes the projectile, shows the explosion effect and hands off to doExplosionAnim;
    /// StopAllCoroutines comes before the animation starts so TimeOut cannot fire again.
    /// </summary>
    private void explode()
    {
        projectileMoving = false;
        moveDirection *= 0;
        Rigidbody myBody = GetComponent<Rigidbody>();
        myBody.isKinematic = true;
        myBody.velocity = moveDirection;
        StopAllCoroutines();
        // Only a Remove action hides the bullet effect; otherwise the projectile stays visible
        // where it stopped.
        if (ActionAfterHitEffective == ProjectileAction.Remove)
        {
            projectileMoving = false;
            moveDirection *= 0;
            GetComponent<Rigidbody>().velocity = moveDirection;
            if (EfectoBala != null)
            {
                EfectoBala.SetActive(false);
            }
        }
        AnimacionImpacto = true;
        if (EfectoExplosion != null)
        {
            EfectoExplosion.transform.parent = transform;
            EfectoExplosion.SetActive(true);
            if (EfectoExplosionSound != null)
                MasterAudio.PlaySound(EfectoExplosionSound);
        }
        // The hit box stays off until RESET turns it back on.
        myHitBox.gameObject.SetActive(false);
        StartCoroutine("doExplosionAnim");
    }

    private void OnDisable()
    {
        projectileMoving = false;
        StopAllCoroutines();
    }

    /// <summary>
    /// Waits about half a second of physics steps (25 steps at a 0.02 s fixed step), then hides and
    /// re-centres the explosion; only a Remove action then returns the projectile to
    /// EncounterController.
    /// </summary>
    private IEnumerator doExplosionAnim()
    {
        float seconds = 0f;
        while (seconds < 0.5f)
        {
            yield return new WaitForFixedUpdate();
            seconds += Time.fixedDeltaTime;
        }

        if (EfectoExplosion != null)
        {
            EfectoExplosion.SetActive(false);
            EfectoExplosion.transform.localPosition = new Vector3(0, 0, 0);
        }
        if (ActionAfterHitEffective == ProjectileAction.Remove)
            EncounterController.Instance.RemoveProjectile(gameObject);
    }

    /// <summary>
    /// Builds moveDirection for this step. With fullStop it zeroes x, y and the vertical speed,
    /// which also makes the next normal call reseed it. Otherwise forward speed grows by speed ×
    /// Acceleration × fixedDeltaTime: 10 with Acceleration 0.5 and a 0.02 s step becomes 10.1,
    /// capped at MaxFallSpeed.
    /// </summary>
    public void GatherSpeed(bool fullStop = false)
    {
        if (fullStop)
        {
            moveDirection.x = 0;
            moveDirection.y = 0;
            temporalYSpeed = 0;
        }
        else
        {
            float acceleration = (temporalSpeed.x * Acceleration) * Time.fixedDeltaTime;
            temporalSpeed.x += acceleration;

            if (temporalSpeed.x >= MaxFallSpeed)
                temporalSpeed.x = MaxFallSpeed;

            // The forward speed is turned into world space with the current rotation.
            moveDirection = temporalSpeed;
            moveDirection = transform.TransformDirection(moveDirection);

            // Seeds vertical speed from the rotated direction after a launch or a full stop, so
            // gravity starts from the real upward or downward component.
            if (temporalYSpeed == 0)
                temporalYSpeed = moveDirection.y;


            if (UseGravity)
            {
                acceleration = (_currentGravity) * Time.fixedDeltaTime;
                temporalYSpeed -= acceleration;

                // Any magnitude above MaxFallSpeed, upward or downward, becomes -MaxFallSpeed.
                if (Mathf.Abs(temporalYSpeed) > MaxFallSpeed)
                    temporalYSpeed = -MaxFallSpeed;


                // Gravity replaces the y component while x still comes from the rotated forward
                // speed; the vertical state only ever switches to DOWN here.
                moveDirection.y = temporalYSpeed;
                if (moveDirection.y < 0)
                    _direccionVertical = UpDownState.DOWN;

            }
        }
    }

    /// <summary>
    /// Reflects the launch angle off the surface in CurrentAnchorPosition and relaunches with the
    /// rebound modifiers. Walls negate the angle; ground and ceiling use 180 − |angle|, negated
    /// when heading left. Example: 135 (right, falling) on the ground becomes 45 (right, rising);
    /// 45 on a right wall becomes -45 (left, rising); -135 on the ground becomes -45.
    /// </summary>
    public void SetNewAngle()
    {
        projectileMoving = false;
        transform.rotation = originalRotation;

        float ang = originalAngle;

        if (_direccionHorizontal == HeadingState.HeadingLeft)
        {
            switch (CurrentAnchorPosition)
            {
                case AnchorPosition.OnTheLeftWall:
                case AnchorPosition.OnTheRightWall:
                    ang *= -1;
                    break;
                case AnchorPosition.OnTheGround:
                case AnchorPosition.OnTheCeiling:
                    ang = (180 - (Mathf.Abs(ang))) * -1;
                    break;
            }
        }
        else
        {
            switch (CurrentAnchorPosition)
            {
                case AnchorPosition.OnTheLeftWall:
                case AnchorPosition.OnTheRightWall:
                    ang *= -1;
                    break;
                case AnchorPosition.OnTheGround:
                case AnchorPosition.OnTheCeiling:
                    ang = 180 - (Mathf.Abs(ang));
                    break;
            }
        }
        originalAngle = ang;


        // Same mapping as StartProjectile, but the rotation below is set absolutely rather than
        // added.
        if (ang > -180 && ang <= 0)
        {
            _direccionHorizontal = HeadingState.HeadingLeft;
            _direccionVertical = UpDownState.UP;
            if (ang < -90)
            {
                _direccionVertical = UpDownState.DOWN;
            }
            ProjectileAngle = (Mathf.Abs(ang) + 90);
        }
        else if (ang > 0 && ang <= 90)
        {
            _direccionHorizontal = HeadingState.HeadingRight;
            _direccionVertical = UpDownState.UP;
            ProjectileAngle = Mathf.Abs(ang - 90);
        }
        else if (ang > 90 && ang <= 180)
        {
            _direccionHorizontal = HeadingState.HeadingRight;
            _direccionVertical = UpDownState.DOWN;
            ProjectileAngle = (360 - (ang - 90));
        }
        else
        {
            _direccionHorizontal = HeadingState.HeadingLeft;
            _direccionVertical = UpDownState.UP;
            ProjectileAngle = 360 - 90;
        }

        transform.rotation = Quaternion.Euler(0, 0, ProjectileAngle);
        // Modifiers compound per bounce: a speed modifier of 0.8 leaves 0.64 of the launch speed
        // after two bounces.
        _currentProjectileSpeed *= SpeedModifierAfterReboundSpeed;
        temporalSpeed.x *= SpeedModifierAfterReboundSpeed;
        _currentGravity *= SpeedModifierAfterReboundGravity;
        // When called from FixedUpdate, the GatherSpeed that follows rebuilds moveDirection from
        // temporalSpeed and the new rotation.
        moveDirection = new Vector3(_currentProjectileSpeed, 0, 0);
        moveDirection = transform.TransformDirection(moveDirection);
        projectileMoving = true;
    }

    /// <summary>
    /// Decides whether a surface blocks the next move and records which side it is on. It first
    /// casts along the flight direction; if that misses, it casts along the horizontal heading and
    /// then the vertical one from points margen ahead, stopping at the first hit. Any hit zeroes
    /// the velocity through GatherSpeed(true).
    /// </summary>
    public bool setCurrentAnchor()
    {
        //setCurrentAnchor> Retorna si el proyectil se va a mover o no.
        bool _willMove = false;
        // Vertical speed must be read before GatherSpeed(true) clears it, because the gravity
        // correction at the end depends on it.
        float _previusYSpeed = 0f;

        if (validateFrontalRay())
        {
            _previusYSpeed = moveDirection.y;
            GatherSpeed(true);
            _willMove = true;
            // Uses the shared hit from validateFrontalRay and treats the collider as a box of its
            // transform's local scale centred on its position.
            Vector3 center = hit.collider.transform.position;
            Vector3 thisScale = hit.collider.transform.localScale;
            Vector2 topLeftPoint = new Vector2(center.x - (thisScale.x / 2), center.y + (thisScale.y / 2));
            Vector2 topRightPoint = new Vector2(center.x + (thisScale.x / 2), center.y + (thisScale.y / 2));
            Vector2 buttomLeftPoint = new Vector2(center.x - (thisScale.x / 2), center.y - (thisScale.y / 2));

            Vector3 myTransform = transform.position;

            //DireccionHorizontal izquierda
            if (_direccionHorizontal == HeadingState.HeadingLeft)
            {
                // Within each branch the wall test runs last, so a projectile both above the top
                // edge and beyond a side edge is anchored to the wall.
                if (_direccionVertical == UpDownState.DOWN)
                {
                    if (topLeftPoint.y < myTransform.y)
                    {
                        _currentAnchorPosition = AnchorPosition.OnTheGround;
                    }
                    if (topRightPoint.x < myTransform.x)
                    {
                        _currentAnchorPosition = AnchorPosition.OnTheLeftWall;
                    }

                }
                else
                {
                    if (buttomLeftPoint.y > myTransform.y)
                    {
                        _currentAnchorPosition = AnchorPosition.OnTheCeiling;
                    }
                    if (topRightPoint.x < myTransform.x)
                    {
                        _currentAnchorPosition = AnchorPosition.OnTheLeftWall;
                    }
                }
            }
            else
            {//DireccionHorizontal derecha
                if (_direccionVertical == UpDownState.DOWN)
                {
                    if (topLeftPoint.y < myTransform.y)
                    {
                        _currentAnchorPosition = AnchorPosition.OnTheGround;
                    }
                    if (topLeftPoint.x > myTransform.x)
                    {
                        _currentAnchorPosition = AnchorPosition.OnTheRightWall;
                    }

                }
                else
                {
                    if (buttomLeftPoint.y > myTransform.y)
                    {
                        _currentAnchorPosition = AnchorPosition.OnTheCeiling;
                    }
                    if (topLeftPoint.x > myTransform.x)
                    {
                        _currentAnchorPosition = AnchorPosition.OnTheRightWall;
                    }
                }
            }
        }
        else
        {
            float _tempYspeed = moveDirection.y;
            // Probes run right or left, then down or up, and _willMove stops later ones after a
            // hit; each hit also resets the rotation to originalRotation.
            if (_direccionHorizontal == HeadingState.HeadingRight && !_willMove)
            {
                rayHeading = Vector3.right;
                posYpared = transform.position.y;
                posXpared = transform.position.x + margen;

                if (validateRay())
                {
                    _previusYSpeed = moveDirection.y;
                    GatherSpeed(true);
                    transform.rotation = originalRotation;
                    _willMove = true;
                    _currentAnchorPosition = AnchorPosition.OnTheRightWall;
                }
            }
            if (_direccionHorizontal == HeadingState.HeadingLeft && !_willMove)
            {
                rayHeading = Vector3.left;
                posYpared = transform.position.y;
                posXpared = transform.position.x - margen;
                if (validateRay())
                {
                    _previusYSpeed = moveDirection.y;
                    GatherSpeed(true);
                    transform.rotation = originalRotation;
                    _willMove = true;
                    _currentAnchorPosition = AnchorPosition.OnTheLeftWall;
                }
            }
            if (_direccionVertical == UpDownState.DOWN && !_willMove)
            {
                rayHeading = Vector3.down;
                posYpared = transform.position.y - margen;
                posXpared = transform.position.x;
                if (validateRay())
                {
                    _previusYSpeed = moveDirection.y;
                    GatherSpeed(true);
                    transform.rotation = originalRotation;
                    _willMove = true;
                    _currentAnchorPosition = AnchorPosition.OnTheGround;
                }
            }
            if (_direccionVertical == UpDownState.UP && !_willMove)
            {
                rayHeading = Vector3.up;
                posYpared = transform.position.y + margen;
                posXpared = transform.position.x;
                if (validateRay())
                {
                    _previusYSpeed = moveDirection.y;
                    GatherSpeed(true);
                    transform.rotation = originalRotation;
                    _willMove = true;
                    _currentAnchorPosition = AnchorPosition.OnTheCeiling;
                }
            }
        }
        // For gravity projectiles falling at 90° or more, the outgoing angle comes from the fall
        // speed relative to the current gravity: 90 + |vy| / gravity × 60, clamped to 120–150.
        // With vy -5 and gravity 20 that is 105, raised to 120; at vy -30 it is 150. Zero gravity
        // takes the else branch, so there is no division by zero.
        if (UseGravity && _direccionVertical == UpDownState.DOWN && Mathf.Abs(originalAngle) >= 90)
        {
            _previusYSpeed = Mathf.Abs(_previusYSpeed);
            if (_previusYSpeed < _currentGravity)
            {
                originalAngle = 90 + ((_previusYSpeed / _currentGravity) * 60);
            }
            else
            {
                originalAngle = 150;
            }

            originalAngle = Mathf.Clamp(originalAngle, 120, 150);
            // The magnitude is multiplied by the numeric value of the horizontal heading, so its
            // sign follows how HeadingState is numbered.
            originalAngle = originalAngle * ((int)_direccionHorizontal);
        }

        return _willMove;
    }

    /// <summary>
    /// Shared result of the last probe; setCurrentAnchor reads it right after validateFrontalRay.
    /// </summary>
    RaycastHit hit;

    /// <summary>
    /// Raycast desde el centro del proyectil en la dirección del heading
    /// </summary>
    bool validateFrontalRay()
    {
        bool _hasCollition = false;
        Vector3 forward = transform.position;
        // Ray length is _currentProjectileSpeed × modificador; the point difference below reduces
        // to the unit vector (cos, sin) of ProjectileAngle, and to a zero direction at zero speed.
        float _magnitude = (_currentProjectileSpeed * modificador);
        float tmpX = _magnitude * Mathf.Cos(ProjectileAngle * Mathf.Deg2Rad);
        float tmpY = _magnitude * Mathf.Sin(ProjectileAngle * Mathf.Deg2Rad);
        Vector3 tmpTransform = forward;
        tmpTransform.x += tmpX;
        tmpTransform.y += tmpY;
        tmpTransform = (tmpTransform - forward).normalized;
        Ray ray = new Ray(forward, tmpTransform);

        // Only the nearest hit is examined, so a trigger or an excluded RandallCC or EnemyCC
        // collider in front hides any surface behind it on the same ray.
        if (Physics.Raycast(ray, out hit, _magnitude) && !hit.collider.isTrigger && hit.collider.name != "RandallCC" && hit.collider.tag != "RandallCC" && hit.collider.tag != "EnemyCC")
        {
            _hasCollition = true;
        }
        return _hasCollition;
    }

    /// <summary>
    /// Raycast desde la punta del proyectil en la dirección del heading
    /// </summary>
    bool validateRay()
    {
        bool _hasCollition = false;
        // Origin and direction come from posXpared, posYpared and rayHeading, which the caller
        // must set first.
        Vector3 forward = new Vector3(posXpared, posYpared, transform.position.z);

        Ray ray = new Ray(forward, rayHeading);
        float _magnitude = (_currentProjectileSpeed * modificador);
        if (Physics.Raycast(ray, out hit, _magnitude) && !hit.collider.isTrigger && hit.collider.name != "RandallCC" && hit.collider.tag != "RandallCC" && hit.collider.tag != "EnemyCC")
        {
            _hasCollition = true;
        }
        return _hasCollition;
    }

    /// <summary>
    /// Each physics step either handles a hit reported by the hit box and skips movement for that
    /// step, or, while moving, checks for a bounce, rebuilds the velocity and applies it.
    /// </summary>
    void FixedUpdate()
    {
        if (myHitBox != null)
        {
            if (myHitBox.HitEfectivo)
            {
                // The flag is consumed here so a hit is handled once; AnimacionImpacto blocks a
                // second impact sequence.
                myHitBox.HitEfectivo = false;
                // Same impact sequence as explode, except coroutines are not stopped, the body is
                // not made kinematic and no explosion sound plays, so TimeOut keeps counting.
                if(!AnimacionImpacto)
                {
                    if (ActionAfterHitEffective == ProjectileAction.Remove)
                    {
                        projectileMoving = false;
                        moveDirection *= 0;
                        GetComponent<Rigidbody>().velocity = moveDirection;
                        if (EfectoBala != null)
                        {
                            EfectoBala.SetActive(false);
                        }
                    }
                    AnimacionImpacto = true;
                    if (EfectoExplosion != null)
                    {
                        EfectoExplosion.transform.parent = transform;
                        EfectoExplosion.SetActive(true);
                    }
                    myHitBox.gameObject.SetActive(false);
                    StartCoroutine("doExplosionAnim");
                }
                return;
            }
        }
        if (projectileMoving)
        {
            // Probing happens only when CanBounce. With BounceTimes 2 the projectile reflects
            // twice, and the third contact explodes it if explodeAfterBounce is set.
            if (CanBounce && setCurrentAnchor())
            { 
                if (_bounceTimes == 0)
                {
                    if (explodeAfterBounce)
                    {
                        explode();
                    }
                }
                else
                {
                    if (BounceSound != null)
                        MasterAudio.PlaySound(BounceSound);

                    SetNewAngle();
                    _bounceTimes--;
                }
            }
            // Runs after any bounce so the velocity follows the new rotation and the cleared
            // vertical speed.
            GatherSpeed();
            if (myHitBox != null)
            {
                myHitBox.XVelocity = moveDirection.x;
            }
            GetComponent<Rigidbody>().velocity = moveDirection;

            if (EfectoSalidaSigueBala && EfectoSalida != null)
            {
                Vector3 position = transform.position;
                EfectoSalida.transform.position = position;
            }
        }
    }

    /// <summary>
    /// Returns effects under the projectile, stops coroutines and motion, and restores bounce
    /// count, bullet effect, hit box and rotation; hit box scale, speeds and gravity are restored
    /// by StartProjectile instead.
    /// </summary>
    public void RESET()
    {
        if (EfectoSalida != null)
        {
            EfectoSalida.transform.parent = transform;
            EfectoSalida.transform.localPosition = new Vector3(0, 0, 0);
            EfectoSalida.SetActive(false);
        }
        StopAllCoroutines();
        projectileMoving = false;
        moveDirection *= 0;
        GetComponent<Rigidbody>().velocity = moveDirection;
        _bounceTimes = BounceTimes;
        if (EfectoBala != null)
        {
            EfectoBala.SetActive(true);
            if (EfectoBalaSound != null)
                MasterAudio.PlaySound(EfectoBalaSound);
        }
        AnimacionImpacto = false;
        if (EfectoExplosion != null)
        {
            EfectoExplosion.transform.parent = transform;
            EfectoExplosion.SetActive(false);
        }
        myHitBox.gameObject.SetActive(true);
        transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));
    }

    /// <summary>
    /// Counts fixed steps from launch: at HitBoxMaxLiveSeconds the hit box is switched off, and at
    /// MaxLiveSeconds the loop ends (about 500 steps for 10 s at 0.02 s). Checks run before the
    /// first wait, so a zero limit acts at once.
    /// </summary>
    private IEnumerator TimeOut()
    {
        float secondsTotal = 0f;

        while (true)
        {
            if ((myHitBox.gameObject.activeSelf && secondsTotal >= HitBoxMaxLiveSeconds))
            {
                myHitBox.gameObject.SetActive(false);
            }
            if (secondsTotal >= MaxLiveSeconds)
                break;
            yield return new WaitForFixedUpdate();
            secondsTotal += Time.fixedDeltaTime;
        }

        // Explode explodes the projectile; Remove and every other action remove it.
        switch (ActionAfterLiveSeconds)
        {
            case ProjectileAction.Explode:
                explode();
                break;
            case ProjectileAction.Remove:
                EncounterController.Instance.RemoveProjectile(gameObject);
                break;
            default:
                EncounterController.Instance.RemoveProjectile(gameObject);
                break;
        }

    }
}

/// <summary>
/// One row of the AffectedObjects table: a tag and the action HasCollision applies to it, Ignore by
/// default.
/// </summary>
[System.Serializable]
public class ProjectileReactionObject
{
    public string TagToReact = string.Empty;
    public ProjectileAction ActionOnCollision = ProjectileAction.Ignore;
}
