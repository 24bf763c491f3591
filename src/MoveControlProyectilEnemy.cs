/*
 * Moves an enemy body along one surface (ground, ceiling or either wall), one axis at a time, by
 * ramping a signed speed and writing it to the body's Rigidbody on every physics step.
 * setLimitValues and setSpeedValues set the travel limits, starting directions and speed profile
 * for the anchor in PosicionCuerpo. Callers then drive motion through GatherSpeed, changeDirection
 * and isOnLimit, or hand it to moveToOriginalPosition, whose coroutine accelerates until the start
 * position is reached or passed. Each FixedUpdate, two raycasts refresh PuedeAvanzar: one checks
 * that the surface continues ahead and one that nothing solid blocks the path.
 */
using UnityEngine;
using System.Collections;

public class MoveControlProyectilEnemy : MonoBehaviour {
	//Gameobjects, components y sonidos (y todo lo que respecta al cuerpo en si)
	private GameObject _myBody;
	private GameObject _myAnimation;

	/// <summary>
	/// Velocity is written here every FixedUpdate from _myCurrentSpeed, so direct velocity changes
	/// made elsewhere last only one physics step.
	/// </summary>
	private Rigidbody _rigidBody;
	
	//Configuraciones de velocidad
    private float MaxSpeedX; 
    /// <summary>
    /// These six values stay zero until setSpeedValues fills either the X trio (ceiling or ground)
    /// or the Y trio (walls), so a body that is never configured does not move.
    /// </summary>
    private float AccelerationX; 
    private float DecelerationX; 

    private float MaxSpeedY; 
    private float AccelerationY; 
    private float DecelerationY; 

	//Movimiento del cuerpo
	public AnchorPosition PosicionCuerpo;
	
	//Variables de límite y delimitadores para mantenerse dentro del área asignada
    private float LimiteIzquierda;
    /// <summary>
    /// The horizontal limits are set by setLimitValues for ceiling or ground anchors and the
    /// vertical ones for wall anchors; the other pair stays at zero and isOnLimit never reads it
    /// for that anchor.
    /// </summary>
    private float LimiteDerecha;

    private float LimiteSuperior;
    private float LimiteInferior;
	
	private bool _movingToOriginalPosition; //Variable que me dice si estoy llendo hacia mi posición original o no
	private Vector3 originalPosition; //Vector para almacenar mi posición inicial
	/// <summary>
	/// Only one component is ever nonzero, because GatherSpeed writes x for ceiling or ground and y
	/// for walls.
	/// </summary>
	private Vector3 _myCurrentSpeed; //Variable que me diócra mi la velocidad con la que me estoy desplazando
    public HeadingState direccionHorizontalInicial; //Hacia donde es mi dirección inicial cuando corro en el suelo o el techo
    public UpDownState direccionVerticalInicial;
	
	private HeadingState _direccionHorizontal; //Variable que me habla hascia donde corro horizontalmente (derecha o izquierda)
	private UpDownState _direccionVertical; //Variable que me habla hascia donde corro verticalmente (arriba o abajo)
	//Si estoy en una pared entonces en X no pondré NUNCA valor. Sólo pondré valor a Y.
	//Si estoy en el suelo o el techo entonces en Y no pondré NUNCA valor. SÓLO pondré valor a X
	
	//--------Uso del ángulo---------
	private float realDirection;
	
	//Variables para las direcciones de los raycast
	private float posX;
	/// <summary>
	/// Scratch ray origin shared between calls; puedeSeguirAvanzando rewrites it fully before each
	/// cast.
	/// </summary>
	private float posY;
	
	private float posXpared;
	private float posYpared;
    /// <summary>
    /// One signed scalar serves both axes; each anchor drives only one axis, so there is no
    /// conflict between them.
    /// </summary>
    private float calculatedSpeed;

    public float sightRayDistance = 30f;

    /// <summary>
    /// Ray directions are stored as fields and reassigned by the anchor switch before each cast.
    /// </summary>
    private Vector3 rayHeading = new Vector3();
    private Vector3 rayHeadingPared = new Vector3();

	public GameObject MyBody{
		get{return _myBody;}
	}
	
	public GameObject MyAnimation{
		get{return _myAnimation;}
	}
	
	public bool MovingToOriginalPosition{
		get{return _movingToOriginalPosition;}
	}
	
	public Vector3 MyCurrentSpeed{
		get{return _myCurrentSpeed;}
	}
	
	public HeadingState DireccionHorizontal{
		get{return _direccionHorizontal;}
	}
	
	public UpDownState DireccionVertical{
		get{return _direccionVertical;}
	}

	// Use this for initialization
	void Start () {
		// FindChild throws if either child is missing, because .gameObject is read on the null
		// result; setLimitValues repeats these lookups so it can run before Start.
		_myBody = transform.FindChild("Cuerpo").gameObject;
        _rigidBody = _myBody.GetComponent<Rigidbody>();
		
		_myAnimation = transform.FindChild("Animacion").gameObject;
		
        _myCurrentSpeed = new Vector3(0.0f, 0.0f, 0.0f);

        // The body's start-time position is the target later used by moveToOriginalPosition.
        originalPosition = _myBody.transform.position; //Marco la posición original del cuerpo
	}

    /// <summary>
    /// angulo is written whether or not the player is found, so callers can read the bearing even
    /// without a line of sight.
    /// </summary>
    public bool lookForRandall(out float angulo, bool paraDisparo = false) {
        //Busqueda con raycast
        bool playerFound = false;
        RaycastHit hit;
        Vector3 start = _myBody.transform.position;
        // The aim point is 1.5 units above the player's transform, and its z is left at zero by
        // the two-argument constructor.
        Vector3 paraPosicionamientoRandall = new Vector3(EncounterController.Instance.ThePlayerController.transform.position.x, EncounterController.Instance.ThePlayerController.transform.position.y + 1.5f);
        Vector3 end = (paraPosicionamientoRandall - start).normalized;
        
        // Vector3.Angle returns 0 to 180 degrees measured from this object's up axis; negating it
        // when the player is to the left gives a signed result, e.g. a player straight to the left
        // yields -90.
        angulo = Vector3.Angle(transform.up, end);
        if (paraPosicionamientoRandall.x < start.x) {
            angulo *= -1;
        }

        // The ray stops at the player or at sightRayDistance, whichever is nearer; a player at 50
        // units with the default 30 is therefore never found.
        float realSightRayDistance = Vector3.Distance(paraPosicionamientoRandall, start);
        if (realSightRayDistance > sightRayDistance) {
            realSightRayDistance = sightRayDistance;
        }

        Ray ray = new Ray(start, end);
        // Only the first collider hit counts, so any obstacle in between, including triggers,
        // hides the player.
        if (Physics.Raycast(ray, out hit, realSightRayDistance) && hit.transform.name == "RandallCC") {
            playerFound = true;
        }
        
        return playerFound;
    }

    /// <summary>
    /// Checks that there is still surface ahead: it casts from 1 unit off the surface, 3 times the
    /// direction's integer value along the path, back toward the surface for 2 units, and succeeds
    /// only when a non-trigger collider is hit.
    /// </summary>
    private bool puedeSeguirAvanzando() {
        bool PuedeAvanzar = false;
        switch (PosicionCuerpo) {
            case AnchorPosition.OnTheCeiling:
                rayHeading = Vector3.up;
                posY = _myBody.transform.position.y - 1;
                posX = _myBody.transform.position.x + (3 * (int)_direccionHorizontal);
            break;

            case AnchorPosition.OnTheGround:
                rayHeading = Vector3.down;
                posY = _myBody.transform.position.y + 1;
                posX = _myBody.transform.position.x + (3 * (int)_direccionHorizontal);
            break;

            case AnchorPosition.OnTheLeftWall:
                rayHeading = Vector3.left;
                // On walls the forward offset comes from the vertical direction rather than the
                // horizontal one.
                posY = _myBody.transform.position.y + (3 * (int)_direccionVertical);
                posX = _myBody.transform.position.x + 1;
            break;

            case AnchorPosition.OnTheRightWall:
                rayHeading = Vector3.right;
                posY = _myBody.transform.position.y + (3 * (int)_direccionVertical);
                posX = _myBody.transform.position.x - 1;
            break;
        }

        Vector3 hit = new Vector3(posX, posY, _myBody.transform.position.z);//Creo el vector de partida para la dirección

        RaycastHit checarColision;
        Ray raycheca = new Ray(hit, rayHeading);
        if (Physics.Raycast(raycheca, out checarColision, 2f)) { //Corro el raycast a X distancia
            if (!checarColision.collider.isTrigger) {//Si no es un trigger (una caja de colisión de otro cuerpo)
                PuedeAvanzar = true;//Entonces puedo seguir avanzando
            }
        }

        return PuedeAvanzar;
    }

    /// <summary>
    /// Checks for a blocking obstacle: it casts along the direction of travel from a point 1 unit
    /// off the surface, 1.5 units ahead on ceiling or ground and 1 unit ahead on walls, for 2.5
    /// units, and passes when nothing is hit or only a trigger is hit.
    /// </summary>
    private bool PuedeSeguirAvanzandoPared() {
        bool PuedeAvanzar = false;

        switch (PosicionCuerpo) {
            case AnchorPosition.OnTheCeiling:
                if (_direccionHorizontal == HeadingState.HeadingLeft) {
                    rayHeadingPared = Vector3.left;
                }
                else {
                    rayHeadingPared = Vector3.right;
                }
                posYpared = _myBody.transform.position.y - 1;
                posXpared = _myBody.transform.position.x + (1.5f * (int)_direccionHorizontal);
                
            break;

            case AnchorPosition.OnTheGround:
                if (_direccionHorizontal == HeadingState.HeadingLeft) {
                    rayHeadingPared = Vector3.left;
                }
                else {
                    rayHeadingPared = Vector3.right;
                }
                posYpared = _myBody.transform.position.y + 1;
                posXpared = _myBody.transform.position.x + (1.5f * (int)_direccionHorizontal);
            break;

            case AnchorPosition.OnTheLeftWall:
                
                if (_direccionVertical == UpDownState.UP) {
                    rayHeadingPared = Vector3.up;
                }
                else {
                    rayHeadingPared = Vector3.down;
                }
                // This rayHeading assignment has no effect on this method's cast, which uses
                // rayHeadingPared.
                rayHeading = Vector3.left;
                posYpared = _myBody.transform.position.y + 1 * (int)_direccionVertical;
                posXpared = _myBody.transform.position.x + 1;
            break;

            case AnchorPosition.OnTheRightWall:
                if (_direccionVertical == UpDownState.UP) {
                    rayHeadingPared = Vector3.up;
                }
                else {
                    rayHeadingPared = Vector3.down;
                }
                rayHeading = Vector3.left;
                posYpared = _myBody.transform.position.y + 1 * (int)_direccionVertical;
                posXpared = _myBody.transform.position.x - 1;
            break;
        }
        //Creo el vector de partida para la dirección
        Vector3 hit = new Vector3(posXpared, posYpared, _myBody.transform.position.z);

        //Corro el raycast a X distancia
        RaycastHit checarColision;
        Ray raycheca = new Ray(hit, rayHeadingPared);
        if (Physics.Raycast(raycheca, out checarColision, 2.5f)) {
            if (checarColision.collider.isTrigger) {//Si es un trigger (una caja de colisión de otro cuerpo) podemos seguir avanzando
                //Entonces puedo seguir avanzando
                PuedeAvanzar = true;
            }
        }
        else {
            PuedeAvanzar = true;
        }

        return PuedeAvanzar;
    }
    
    /// <summary>
    /// The direction is chosen by comparing the current position with originalPosition along the
    /// anchor's axis. Each call starts another coroutine instance by name.
    /// </summary>
    public void moveToOriginalPosition() {
		_movingToOriginalPosition = true;

        switch (PosicionCuerpo) {
            case AnchorPosition.OnTheCeiling:
                if (_myBody.transform.position.x > originalPosition.x) {
                    changeHorizontalDirection(HeadingState.HeadingLeft);
                }
                else {
                    changeHorizontalDirection(HeadingState.HeadingRight);
                }
            break;

            case AnchorPosition.OnTheGround:
                if (_myBody.transform.position.x > originalPosition.x) {
                    changeHorizontalDirection(HeadingState.HeadingLeft);
                }
                else {
                    changeHorizontalDirection(HeadingState.HeadingRight);
                }
            break;

            case AnchorPosition.OnTheLeftWall:
                if (_myBody.transform.position.y > originalPosition.y) {
                    changeVerticalDirection(UpDownState.DOWN);
                }
                else {
                    changeVerticalDirection(UpDownState.UP);
                }
            break;

            case AnchorPosition.OnTheRightWall:
                if (_myBody.transform.position.y > originalPosition.y) {
                    changeVerticalDirection(UpDownState.DOWN);
                }
                else {
                    changeVerticalDirection(UpDownState.UP);
                }
            break;
        }

        StartCoroutine("goingToOriginalPosition");
    }

    /// <summary>
    /// The exit test depends on direction: heading left stops once x is at or below the target, and
    /// heading right once it is at or above. Overshooting inside one step still stops the loop,
    /// since the test uses inequalities.
    /// </summary>
    private IEnumerator goingToOriginalPosition() {
        while (true) {
            if (PosicionCuerpo == AnchorPosition.OnTheCeiling || PosicionCuerpo == AnchorPosition.OnTheGround) {
                if (_direccionHorizontal == HeadingState.HeadingLeft) {
                    if (_myBody.transform.position.x <= originalPosition.x) { //Si llegamos a nuestra posición original
                        break;
                    }
                }
                else if (_direccionHorizontal == HeadingState.HeadingRight) {
                    if (_myBody.transform.position.x >= originalPosition.x) { //Si llegamos a nuestra posición original
                        break;
                    }
                }
            }

            if (PosicionCuerpo == AnchorPosition.OnTheLeftWall || PosicionCuerpo == AnchorPosition.OnTheRightWall) {
                if (_direccionVertical == UpDownState.DOWN) {
                    if (_myBody.transform.position.y <= originalPosition.y) { //Si llegamos a nuestra posición original
                        break;
                    }
                }
                else if (_direccionVertical == UpDownState.UP) {
                    if (_myBody.transform.position.y >= originalPosition.y) { //Si llegamos a nuestra posición original
                        break;
                    }
                }
            }
            // Acceleration is applied only while the target has not been reached, once per physics
            // step.
            GatherSpeed();
            yield return new WaitForFixedUpdate();
        }

        // Both components and the scalar are cleared, so the next GatherSpeed call ramps up from
        // rest.
        _myCurrentSpeed.x = 0f; //Detengo el cuerpo
        _myCurrentSpeed.y = 0f; //Detengo el cuerpo

        calculatedSpeed = 0f; //Situo mi velocidad en 0

        _movingToOriginalPosition = false; //Creo que llegue a mi posición original           
    }
	
	/// <summary>
	/// For ceiling or ground, limit1 extends left and limit2 right of the current x. For walls,
	/// limit1 extends up and limit2 down of the current y. With x = 10 and limits 3 and 5, the
	/// range is 7 to 15.
	/// </summary>
	public void setLimitValues( float limit1, float limit2){

		_myBody = transform.FindChild("Cuerpo").gameObject;
        _rigidBody = _myBody.GetComponent<Rigidbody>();
		
		_myAnimation = transform.FindChild("Animacion").gameObject;
		
        switch (PosicionCuerpo) {
            case AnchorPosition.OnTheCeiling:
                // Transform.Rotate is relative, so each call to setLimitValues adds another turn
                // to the animation; ground anchors keep their rotation unchanged.
                _myAnimation.transform.Rotate(Vector3.forward, 180);
            break;

            case AnchorPosition.OnTheLeftWall:
                _myAnimation.transform.Rotate(Vector3.forward, 270);
            break;

            case AnchorPosition.OnTheRightWall:
                _myAnimation.transform.Rotate(Vector3.forward, 90);
            break;
        }
		if(PosicionCuerpo == AnchorPosition.OnTheCeiling  || PosicionCuerpo == AnchorPosition.OnTheGround){

			LimiteIzquierda = _myBody.transform.position.x - limit1;
			LimiteDerecha = _myBody.transform.position.x + limit2;
			_direccionHorizontal = direccionHorizontalInicial;
			_direccionVertical = UpDownState.ZERO;
			
		}
		
		if(PosicionCuerpo == AnchorPosition.OnTheLeftWall  || PosicionCuerpo == AnchorPosition.OnTheRightWall){
		
			LimiteSuperior = _myBody.transform.position.y + limit1;
			LimiteInferior = _myBody.transform.position.y - limit2;
			// Wall anchors clear the horizontal heading so that isOnLimit falls through to its
			// vertical checks.
			_direccionHorizontal = HeadingState.HeadingZero;
			_direccionVertical = UpDownState.UP;
		}
	}

    /// <summary>
    /// The same three numbers go to the X or Y set depending on the anchor; if PosicionCuerpo
    /// changes afterwards, the other set stays at zero.
    /// </summary>
    public void setSpeedValues(float speed, float acceleration, float deceleration) {
        if (PosicionCuerpo == AnchorPosition.OnTheCeiling || PosicionCuerpo == AnchorPosition.OnTheGround) {
            MaxSpeedX = speed;
            AccelerationX = acceleration;
            DecelerationX = deceleration;
        }

        if (PosicionCuerpo == AnchorPosition.OnTheLeftWall || PosicionCuerpo == AnchorPosition.OnTheRightWall) {
            MaxSpeedY = speed;
            AccelerationY = acceleration;
            DecelerationY = deceleration;
        }
    }

    public void changeHorizontalDirection(HeadingState dir) {
        _direccionHorizontal = dir;
    }

    public void changeVerticalDirection(UpDownState dir) {
        _direccionVertical = dir;
    }

    /// <summary>
    /// The toggle is not symmetric: on ceiling or ground any heading other than right becomes
    /// right, including the zero heading, and on walls anything other than down becomes down.
    /// </summary>
    public void changeDirection() {

		//Cambio de dirección yo mismo
        if (PosicionCuerpo == AnchorPosition.OnTheCeiling || PosicionCuerpo == AnchorPosition.OnTheGround) {
            if (_direccionHorizontal == HeadingState.HeadingRight) {
                _direccionHorizontal = HeadingState.HeadingLeft;
            }
            else {
                _direccionHorizontal = HeadingState.HeadingRight;
            }
        }

        if (PosicionCuerpo == AnchorPosition.OnTheLeftWall || PosicionCuerpo == AnchorPosition.OnTheRightWall) {
            if (_direccionVertical == UpDownState.DOWN) {
                _direccionVertical = UpDownState.UP;
            }
            else {
                _direccionVertical = UpDownState.DOWN;
            }
        }
	}

    //moviendome
    private bool _puedeAvanzar = true;
    public bool PuedeAvanzar {
        get {
            return _puedeAvanzar;
        }
    }
    
	/// <summary>
	/// The wall check runs only when the surface check passed, so PuedeAvanzar is true only if
	/// surface continues ahead and no solid collider blocks the path.
	/// </summary>
	void FixedUpdate () {
        _puedeAvanzar = puedeSeguirAvanzando();
        if (_puedeAvanzar) {
            _puedeAvanzar = PuedeSeguirAvanzandoPared();
        }

        _rigidBody.velocity = _myCurrentSpeed;
		// The animation object has no physics of its own and is snapped to the body after velocity
		// is set.
		_myAnimation.transform.position = _myBody.transform.position;
    }
	
	/// <summary>
	/// Called once per physics step by its user. Normal mode adds acceleration * direction * dt *
	/// deceleration and clamps to ±max: with acceleration 10, deceleration 1, dt 0.02 and a
	/// direction value of 1, speed grows 0.2 per step and reaches a max of 5 after 25 steps.
	/// </summary>
	public void GatherSpeed(bool fullStop = false) {
        if (PosicionCuerpo == AnchorPosition.OnTheCeiling || PosicionCuerpo == AnchorPosition.OnTheGround) {

            if (fullStop) {
                // fullStop subtracts max * direction * deceleration * dt and then clamps to the
                // current direction's side of zero, so speed decays without reversing: max 5,
                // deceleration 2, dt 0.02 and direction 1 remove 0.2 per step, bringing 5 to 0 in
                // 25 steps.
                float speedDec = MaxSpeedX * (int)_direccionHorizontal * DecelerationX * Time.fixedDeltaTime;
                calculatedSpeed = calculatedSpeed - speedDec;

                if (_direccionHorizontal == HeadingState.HeadingRight) {
                    calculatedSpeed = Mathf.Clamp(calculatedSpeed, 0, MaxSpeedX);
                    _myCurrentSpeed.x = calculatedSpeed;
                }
                else {
                    calculatedSpeed = Mathf.Clamp(calculatedSpeed, -MaxSpeedX, 0);
                    _myCurrentSpeed.x = calculatedSpeed;
                }
            }
            else {
                calculatedSpeed = calculatedSpeed + (AccelerationX * (int)_direccionHorizontal * Time.fixedDeltaTime * DecelerationX);
                calculatedSpeed = Mathf.Clamp(calculatedSpeed, -MaxSpeedX, MaxSpeedX);
                _myCurrentSpeed.x = calculatedSpeed;
            }
        }

        if (PosicionCuerpo == AnchorPosition.OnTheLeftWall || PosicionCuerpo == AnchorPosition.OnTheRightWall) {

            if (fullStop) {
                float speedDec = MaxSpeedY * (int)_direccionVertical * DecelerationY * Time.fixedDeltaTime;
                calculatedSpeed = calculatedSpeed - speedDec;

                if (_direccionVertical == UpDownState.UP) {
                    calculatedSpeed = Mathf.Clamp(calculatedSpeed, 0 , MaxSpeedY);
                    _myCurrentSpeed.y = calculatedSpeed;
                }
                else {
                    calculatedSpeed = Mathf.Clamp(calculatedSpeed, -MaxSpeedY, 0);
                    _myCurrentSpeed.y = calculatedSpeed;
                }
            }
            else {
                calculatedSpeed = calculatedSpeed + (AccelerationY * (int)_direccionVertical * Time.fixedDeltaTime * DecelerationY);
                
                calculatedSpeed = Mathf.Clamp(calculatedSpeed, -MaxSpeedY, MaxSpeedY);
                _myCurrentSpeed.y = calculatedSpeed;
            }
        }
	}
	
	/// <summary>
	/// Horizontal headings take priority; vertical limits are checked only when the horizontal
	/// heading is neither left nor right, which setLimitValues arranges for wall anchors.
	/// </summary>
	public bool isOnLimit(){
		bool llegue = false;
		//Detectando llegada a los límites
        if (_direccionHorizontal == HeadingState.HeadingLeft) {
            if (_myBody.transform.position.x <= LimiteIzquierda) {
                llegue = true;
            }
        }
        else if (_direccionHorizontal == HeadingState.HeadingRight) {
            if (_myBody.transform.position.x >= LimiteDerecha) {
                llegue = true;
            }
        }
        else if (_direccionVertical == UpDownState.UP) {
            if (_myBody.transform.position.y >= LimiteSuperior) {
                llegue = true;
            }
        }
        else if (_direccionVertical == UpDownState.DOWN) {
            if (_myBody.transform.position.y <= LimiteInferior) {
                llegue = true;
            }
        }
        
		return llegue;
	}
}
