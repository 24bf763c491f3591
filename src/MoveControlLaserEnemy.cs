using UnityEngine;
using System.Collections;
using System.Xml.Serialization;
using System.Collections.Generic;

/// <summary>
/// Moves the physics body by overwriting its Rigidbody velocity every physics step. The animation
/// child is snapped onto the body afterwards. Speed only changes when another component calls
/// GatherSpeed.
/// </summary>
public class MoveControlLaserEnemy : MonoBehaviour 
{
	#region component references
	private VisibleRenderer _visibilityComponent;
	private GameObject _myBody;
	private Animator _myAnimator;
	/// <summary>
	/// The referencia principal de los componentes del enemigo de la animacion
	/// </summary>
	private GameObject _myAnimation;
	private Rigidbody _rigidBody;
	private Rayo _myRayo;

	#endregion

	#region configurable variables
	/// <summary>
	/// Velocidad máxima que puede alcanzar en cualquiera de los ejes
	/// </summary>
	float MaxSpeedX;
	float AccelerationX;
	float DecelerationX;
	float AccelerationFactorX;

	float MaxSpeedY;
	float AccelerationY;
	float DecelerationY;
	float AccelerationFactorY;
	
	
	/// <summary>
	/// Posición a la que está anclado
	/// </summary>
	public AnchorPosition PosicionCuerpo;
	
	/// <summary>
	/// Límite izquierdo de movimiento del eje X
	/// </summary>
	float LimiteIzquierda;
	/// <summary>
	/// Límite Derecho de movimiento del eje X
	/// </summary>
	float LimiteDerecha;
	/// <summary>
	/// Limite superior de movimiento del eje Y
	/// </summary>
	float LimiteSuperior;
	/// <summary>
	/// Limite inferior de movimiento del eje Y
	/// </summary>
	float LimiteInferior;

	bool _movingToOriginalPosition;
	
	#endregion
	
	#region calculation variables
	
	private Vector3 originalPosition;
	/// <summary>
	/// Velocidad con la que se debe mover el enemigo
	/// </summary>
	Vector3 _myCurrentSpeed;
	#endregion

	#region public accesors
	
	/// <summary>
	/// Valor que determina a que velocidad se debe mover
	/// </summary>
	public HeadingState direccionHorizontalInicial;
	public UpDownState direccionVerticalInicial;

	HeadingState _direccionHorizontal;
	UpDownState _direccionVertical;

	float realDirection;



	float posX;
	float posY;

	public float distanciaBuscarFinPiso;
	public float distanciaBuscarPared;

	float posXpared;
	float posYpared;

	public float factorRayoPared;

	/// <summary>
	/// A single speed value serves both axes. Only the axis matching PosicionCuerpo ever writes it,
	/// so the anchor must not change after setup.
	/// </summary>
	float calculatedSpeed;



	Vector3 rayHeading = new Vector3();
	Vector3 rayHeadingPared = new Vector3();
	#endregion
	#region public accessors
	/// <summary>
	/// Distancia que hay desde la pared hasta el centro del cuerpo. Se necesita para que el rayo que mide la siguiente pared inicie de adentro del objeto, ya que sus componentes de fisica no lo afectan
	/// </summary>
	public float DistanciaDesdeBase = .5f;
	
	public VisibleRenderer VisibilityComponent 
	{
		get { return _visibilityComponent; }
		set { _visibilityComponent = value; }
	}
	
	public GameObject MyBody 
	{
		get { return _myBody; }
	}
	
	public Animator MyAnimator 
	{
		get { return _myAnimator; }
		set { _myAnimator = value; }
	}
	
	public GameObject MyAnimation 
	{
		get { return _myAnimation; }
	}
	
	public Rayo MyRayo 
	{
		get { return _myRayo; }
		set { _myRayo = value; }
	}
	
	public bool MovingToOriginalPosition
	{
		get { return _movingToOriginalPosition; }
	}
	
	public Vector3 MyCurrentSpeed 
	{
		get { return _myCurrentSpeed; }		
		set { _myCurrentSpeed = value; }
	}

	
	
	public HeadingState DireccionHorizontal 
	{
		get { return _direccionHorizontal; }	
	}
	public UpDownState DireccionVertical 
	{
		get { return _direccionVertical; }	
	}
	#endregion

	private bool _puedeAvanzar = true;


	// Use this for initialization
	void Start ()
	{
		// Puts the body on the items layer, then stops that layer from colliding with the enemy
		// layers.
		_myBody = transform.FindChild("Cuerpo").gameObject;
		_myBody.gameObject.layer = (int)libLayer.items;
		Physics.IgnoreLayerCollision((int)libLayer.items, (int)libLayer.enemy);
		Physics.IgnoreLayerCollision((int)libLayer.items, (int)libLayer.enemyPasado);
		
		_rigidBody = _myBody.GetComponent<Rigidbody>();
		_myAnimation = transform.FindChild("Animacion").gameObject;
		_myAnimator = _myAnimation.transform.FindChild("ModelAnimation").GetComponent<Animator>();
		_myRayo = _myAnimation.transform.FindChild("LaserEmition").gameObject.GetComponent<Rayo>();

		if(_myRayo == null)
			Debug.Log("No encontro el laser !!!!!!!!!!!!!!!!!!!!!");
	
		_myCurrentSpeed = new Vector3(0,0,0);
		// This is the point moveToOriginalPosition returns to. It is captured once, at Start.
		originalPosition = _myBody.transform.position;
	}

	
	/// <summary>
	/// Floor probe. It looks one stopping distance ahead, |speed| / deceleration, never less than
	/// distanciaBuscarFinPiso. With speed 6 and deceleration 3 it looks 2 units ahead; if
	/// distanciaBuscarFinPiso is 3, it looks 3 units ahead. Deceleration must be nonzero while
	/// moving.
	/// </summary>
	private bool puedeSeguirAvanzando()
	{
		/**
		 * Esta funcion detecta que si el enemigo esta a unos cuantos metros de acabarse el piso, este se devuelva y no se caiga
		 * 
		 **/

		bool toReturn = false;

		float distBuscar = 0;

		if(PosicionCuerpo == AnchorPosition.OnTheCeiling || PosicionCuerpo == AnchorPosition.OnTheGround)
		{
			if(_myCurrentSpeed.x != 0)
			{
				distBuscar = Mathf.Abs(_myCurrentSpeed.x)/DecelerationX ;
				
				if(distBuscar < distanciaBuscarFinPiso)
					distBuscar = distanciaBuscarFinPiso;
			}else
			{
				distBuscar = distanciaBuscarFinPiso;
			}
		}else
		if(PosicionCuerpo == AnchorPosition.OnTheLeftWall || PosicionCuerpo == AnchorPosition.OnTheRightWall)
		{
			if(_myCurrentSpeed.y != 0)
			{
				distBuscar = Mathf.Abs(_myCurrentSpeed.y)/DecelerationY;
				
				if(distBuscar < distanciaBuscarFinPiso)
					distBuscar = distanciaBuscarFinPiso;
			}else
			{
				distBuscar = distanciaBuscarFinPiso;
			}

		}


		switch(PosicionCuerpo)
		{


			case AnchorPosition.OnTheCeiling:

				// The ray starts 1 unit off the surface side and is cast 2 units toward the
				// surface. The surface counts only if it lies within about 1 unit past the body's
				// position.
				rayHeading = Vector3.up;
				posY = _myBody.transform.position.y - 1;
				// The heading's int value is used as the sign of the look-ahead offset.
				posX =  _myBody.transform.position.x + (distBuscar * (int)_direccionHorizontal);

				break;
			case AnchorPosition.OnTheGround:
				rayHeading = Vector3.down;
				posY = _myBody.transform.position.y + 1;
				posX =  _myBody.transform.position.x + (distBuscar * (int)_direccionHorizontal);
				break;



			//La pared izquierda, puse left right para que funcione aun cuando sea la direccion opuesta
			case AnchorPosition.OnTheLeftWall:
				rayHeading = Vector3.left;
				posY = _myBody.transform.position.y + (distBuscar * (int)_direccionVertical);
				posX = _myBody.transform.position.x + 1;
				break;

			//la pared derecha
			case AnchorPosition.OnTheRightWall:
				rayHeading = Vector3.right;
				posY = _myBody.transform.position.y + (distBuscar * (int)_direccionVertical);
				posX = _myBody.transform.position.x - 1;
				break;
		}
		Vector3 pos = new Vector3(posX, posY, _myBody.transform.position.z);
		


		RaycastHit hit;
		 
		Ray ray = new Ray(pos, rayHeading);


		// Only a non-trigger hit counts as floor. No hit means the edge is near.
		if (Physics.Raycast(ray, out hit, 2f))
		{
		    if(hit.collider.isTrigger == false)
		    {
		    	toReturn = true;
		    }
		}

		return toReturn;
	}


	/// <summary>
	/// Wall probe. Its reach is the stopping distance times factorRayoPared, never less than
	/// distanciaBuscarPared. The ray starts DistanciaDesdeBase off the anchor surface and 1 unit
	/// ahead, and is cast along the movement direction.
	/// </summary>
	private bool PuedeSeguirAvanzandoPared()
	{
		/**
		 * Esta funcion detecta que si el enemigo esta a unos cuantos metros de acabarse el piso, este se devuelva y no se caiga
		 * 
		 **/

		bool toReturn = false;

		float distBuscar = 0;

		if(PosicionCuerpo == AnchorPosition.OnTheCeiling || PosicionCuerpo == AnchorPosition.OnTheGround)
		{
			if(_myCurrentSpeed.x != 0)//esta en movimiento
			{
				distBuscar = Mathf.Abs(_myCurrentSpeed.x)/DecelerationX * factorRayoPared;
				
				if(distBuscar < distanciaBuscarPared)
					distBuscar = distanciaBuscarPared;
			}else
			{
				distBuscar = distanciaBuscarPared;//esta quieto
			}
		}else
		if(PosicionCuerpo == AnchorPosition.OnTheLeftWall || PosicionCuerpo == AnchorPosition.OnTheRightWall)
		{
			if(_myCurrentSpeed.y != 0)//esta en movimiento
			{
				distBuscar = Mathf.Abs(_myCurrentSpeed.y)/DecelerationY * factorRayoPared;
				
				if(distBuscar < distanciaBuscarPared)
					distBuscar = distanciaBuscarPared;
			}else
			{
				distBuscar = distanciaBuscarPared;//esta quieto
			}
		}


		switch(PosicionCuerpo)
		{


			case AnchorPosition.OnTheCeiling:

				if(_direccionHorizontal == HeadingState.HeadingLeft)
				{
					rayHeadingPared = Vector3.left;//voy hacia izquierda
				}else
				{
					rayHeadingPared = Vector3.right;//voy hacia derecha
				}
				posYpared = _myBody.transform.position.y - DistanciaDesdeBase;
				posXpared =  _myBody.transform.position.x + (1 * (int)_direccionHorizontal);

				break;




			case AnchorPosition.OnTheGround:

				if(_direccionHorizontal == HeadingState.HeadingLeft)
				{
					rayHeadingPared = Vector3.left;
				}else
				{
					rayHeadingPared = Vector3.right;
				}
				posYpared = _myBody.transform.position.y + DistanciaDesdeBase;
				posXpared =  _myBody.transform.position.x + (1 * (int)_direccionHorizontal);
				break;



			//La pared izquierda, puse left right para que funcione aun cuando sea la direccion opuesta
			case AnchorPosition.OnTheLeftWall:

				if(_direccionVertical == UpDownState.UP)
				{
					rayHeadingPared = Vector3.up;
				}else
				{
					rayHeadingPared = Vector3.down;
				}

				rayHeading = Vector3.left;
				posYpared = _myBody.transform.position.y + (1 * (int)_direccionVertical);
				posXpared = _myBody.transform.position.x + DistanciaDesdeBase;
				break;

			//la pared derecha
			case AnchorPosition.OnTheRightWall:

				if(_direccionVertical == UpDownState.UP)
				{
					rayHeadingPared = Vector3.up;
				}else
				{
					rayHeadingPared = Vector3.down;
				}

				rayHeading = Vector3.left;
				posYpared = _myBody.transform.position.y + (1 * (int)_direccionVertical);
				posXpared = _myBody.transform.position.x - DistanciaDesdeBase;
				break;
		}
		Vector3 pos = new Vector3(posXpared, posYpared, _myBody.transform.position.z);
		


		RaycastHit hit;
		 
		Ray ray = new Ray(pos, rayHeadingPared);

		LayerMask mask = 1 << LayerMask.NameToLayer("Randall");
		mask = ~ mask;

		// Returns true when nothing is in reach. It also returns true when the hit is a trigger or
		// the collider named "RandallCC", so the player never counts as a wall.
		if (Physics.Raycast(ray, out hit, distBuscar))
		{
		    if(hit.collider.isTrigger == true || hit.collider.name == "RandallCC")
		    {
		    	toReturn = true;
		    }
		}else
		{
			toReturn = true;
		}


		return toReturn;
	}
	/// <summary>
	/// Detiene completamente la ejecucion de ese personaje
	/// </summary>
	public void Stop()
	{
		// calculatedSpeed is left untouched, so the next GatherSpeed call continues from the old
		// value.
		_myCurrentSpeed.x = 0;
		_myCurrentSpeed.y = 0;

	}

	public void moveToOriginalPosition()
	{
		_movingToOriginalPosition = true;

		_myCurrentSpeed.x = 0;
		_myCurrentSpeed.y = 0;

		// Clearing calculatedSpeed makes the return trip start from rest. The heading is then
		// pointed at originalPosition along the anchor axis.
		calculatedSpeed = 0;

		if(PosicionCuerpo == AnchorPosition.OnTheCeiling || PosicionCuerpo == AnchorPosition.OnTheGround)
		{
			if(_myBody.transform.position.x > originalPosition.x)
			{
				changeHorizontalDirection(HeadingState.HeadingLeft);
			}else
			{
				changeHorizontalDirection(HeadingState.HeadingRight);
			}
		}
		
		if(PosicionCuerpo == AnchorPosition.OnTheLeftWall || PosicionCuerpo == AnchorPosition.OnTheRightWall)
		{
			if(_myBody.transform.position.y > originalPosition.y)
			{
				changeVerticalDirection(UpDownState.DOWN);
			}else
			{
				changeVerticalDirection(UpDownState.UP);
			}
		}

		ChangeAnimationDirection();

		// Started by name so that stopMovingToOriginalPosition can stop it with the string
		// overload.
		StartCoroutine("goingToOriginalPosition");
	}

	public void stopMovingToOriginalPosition()
	{
		StopCoroutine("goingToOriginalPosition");
		
		_movingToOriginalPosition = false;
	}

	/// <summary>
	/// Accelerates toward the origin until the body reaches or passes it on the anchor axis. It
	/// then keeps the flag set for 15 more physics steps, which is 0.3 s at a 0.02 s fixed step.
	/// </summary>
	IEnumerator goingToOriginalPosition()
	{
		
		_myAnimator.SetFloat("MotionId",0);
		_myAnimator.SetBool("DoMotion", true);

		while(true)
		{
			if(PosicionCuerpo == AnchorPosition.OnTheCeiling || PosicionCuerpo == AnchorPosition.OnTheGround)
			{
				if(_direccionHorizontal == HeadingState.HeadingLeft)
				{
					if(_myBody.transform.position.x <= originalPosition.x)
					{
						break;
					}
				}
				
				if(_direccionHorizontal == HeadingState.HeadingRight)
				{
					if(_myBody.transform.position.x >= originalPosition.x)
					{
						break;
					}
				}			
			}
			
			if(PosicionCuerpo == AnchorPosition.OnTheLeftWall || PosicionCuerpo == AnchorPosition.OnTheRightWall)
			{
				if(_direccionVertical == UpDownState.DOWN)
				{
					if(_myBody.transform.position.y <= originalPosition.y)
					{
						break;
					}
				}
				
				if(_direccionVertical == UpDownState.UP)
				{
					if(_myBody.transform.position.y >= originalPosition.y)
					{
						break;
					}
				}			
			}
			

			
			GatherSpeed(false);
		 	
			yield return new WaitForFixedUpdate();
		}
		
		int frm = 0;
		
		while(true)
		{
			
			if(frm >= 15)
				break;
				
			yield return new WaitForFixedUpdate();
			
			frm++;
		}

		_movingToOriginalPosition = false;
	
	}

	/// <summary>
	/// Coloca los valores en los limites determinados segun factores de comodidad del desarrollo
	/// </summary> 
	/// <param name="limit1">Limite hacia izquierda o hacia arriba</param>
	/// <param name="limit2">Limite hacia derecha o hacia abajo</param>
	public void setLimitValues(float limit1, float limit2)
	{
		// Looks up the children itself so it works even if it is called before Start.
		_myBody = transform.FindChild("Cuerpo").gameObject;
		
		_rigidBody = _myBody.GetComponent<Rigidbody>();
		_myAnimation = transform.FindChild("Animacion").gameObject;
		
		_myRayo = _myAnimation.transform.FindChild("LaserEmition").gameObject.GetComponent<Rayo>();

		switch(PosicionCuerpo)
		{
			case AnchorPosition.OnTheCeiling:
				// Rotate adds to the current rotation, so every call turns the animation again.
				// The laser is pointed away from the anchor surface.
				_myAnimation.transform.Rotate(Vector3.forward, 180);
				_myRayo.laserDown = true;
				break;
			case AnchorPosition.OnTheLeftWall:
				_myAnimation.transform.Rotate(Vector3.forward, 270);
				_myRayo.laserRight = true;
				break;
			case AnchorPosition.OnTheRightWall:
				_myAnimation.transform.Rotate(Vector3.forward, 90);
				_myRayo.laserLeft = true;
				break;
			default:
				_myRayo.laserUp = true;
				break;
		}
		
			
			
		if(PosicionCuerpo == AnchorPosition.OnTheCeiling|| PosicionCuerpo == AnchorPosition.OnTheGround)
		{
			// Limits are offsets from the current body position. At x = 10 with limits 3 and 5,
			// the range is 7 to 15. On walls, limit1 goes up and limit2 goes down.
			LimiteIzquierda = _myBody.transform.position.x - limit1;
			LimiteDerecha = _myBody.transform.position.x + limit2;
			_direccionHorizontal = direccionHorizontalInicial;
			_direccionVertical = UpDownState.ZERO;
		}
		
		if(PosicionCuerpo == AnchorPosition.OnTheLeftWall|| PosicionCuerpo == AnchorPosition.OnTheRightWall)
		{
			LimiteSuperior = _myBody.transform.position.y + limit1;
			LimiteInferior = _myBody.transform.position.y - limit2;
			_direccionHorizontal = HeadingState.HeadingZero;
			// Wall-anchored enemies always start moving up.
			_direccionVertical = UpDownState.UP;
		}
		
		ChangeAnimationDirection();

	}

	
	
	/// <summary>
	/// Coloca los valores de velocidad, desaceleracion del enemigo
	/// </summary>
	/// <param name="speed">velocidad</param>
	/// <param name="acceleration">aceleracion</param>
	/// <param name="deceleration">desaceleracion</param>
	public void setSpeedValues(float speed, float acceleration, float deceleration, float factor)
	{
		// Only the anchor axis is set. The other axis keeps whatever values it had.
		if(PosicionCuerpo == AnchorPosition.OnTheCeiling || PosicionCuerpo == AnchorPosition.OnTheGround)
		{
			MaxSpeedX = speed;
			AccelerationX = acceleration;
			DecelerationX = deceleration;
			AccelerationFactorX = factor;
			
		}
		
		if(PosicionCuerpo == AnchorPosition.OnTheLeftWall|| PosicionCuerpo == AnchorPosition.OnTheRightWall)
		{
			
			MaxSpeedY = speed;
			AccelerationY = acceleration;
			DecelerationY = deceleration;
			AccelerationFactorY = factor;
		}
	}


    /// <summary>
    //se utiliza para establecer una direccion en específico
    /// </summary>

    public void changeHorizontalDirection(HeadingState dir)
    {
    	// Does not update the animation scale. Callers must follow up with
    	// ChangeAnimationDirection.
    	_direccionHorizontal = dir;    	
    }

    public void changeVerticalDirection(UpDownState dir)
    {
    	_direccionVertical = dir;   
    }

    /// <summary>
    /// invierte la direccion del enemigo
    /// </summary>

    public void changeDirection()
    {
    	// A zero horizontal heading becomes HeadingRight, and a ZERO vertical one becomes DOWN.
    	if(PosicionCuerpo == AnchorPosition.OnTheCeiling|| PosicionCuerpo == AnchorPosition.OnTheGround)
		{
			if(_direccionHorizontal == HeadingState.HeadingRight)
			{
				_direccionHorizontal = HeadingState.HeadingLeft;    	
			}else
			{
				_direccionHorizontal = HeadingState.HeadingRight;    	
			}
			
			
		}

		if(PosicionCuerpo == AnchorPosition.OnTheLeftWall|| PosicionCuerpo == AnchorPosition.OnTheRightWall)
		{
			
			if(_direccionVertical == UpDownState.DOWN)
			{
				_direccionVertical = UpDownState.UP;
			}else
			{
				_direccionVertical = UpDownState.DOWN;
			}
		}
	}

	public bool PuedeAvanzar
	{
		get 
		{
			return _puedeAvanzar;
		}
	}

    /// <summary>
    /// Mirrors the model on its local x by the sign of the heading. The sign is negated on the
    /// ceiling and the left wall.
    /// </summary>
    public void ChangeAnimationDirection()
    {
    	//Si la posicion base esta arriba o abajo, la direccion horizontal es la determinante
		switch(PosicionCuerpo)
		{
			case AnchorPosition.OnTheCeiling:
				_myAnimation.transform.localScale = new Vector3(-(int)_direccionHorizontal,1,1);
				break;
			case AnchorPosition.OnTheGround:
				_myAnimation.transform.localScale = new Vector3((int)_direccionHorizontal,1,1);;
				break;
			case AnchorPosition.OnTheLeftWall:
				_myAnimation.transform.localScale = new Vector3(-(int)_direccionVertical,1,1);;
				break;
			case AnchorPosition.OnTheRightWall:
				_myAnimation.transform.localScale = new Vector3((int)_direccionVertical,1,1);;
				break;
		}
    }

	/// <summary>
	/// The velocity is overwritten every step, so physics forces do not build up on the body. The
	/// animation is moved onto the body because it is not moved by physics.
	/// </summary>
	void FixedUpdate()
	{
		// The wall probe runs only when floor is found ahead.
		_puedeAvanzar = puedeSeguirAvanzando();
		if(_puedeAvanzar ==true)
		{
			_puedeAvanzar = PuedeSeguirAvanzandoPared();
		}

		//el cuerpo es el que se mueve
    	_rigidBody.velocity = _myCurrentSpeed;
		
		
    	//lo pongo donde debe estar
		_myAnimation.transform.position = _myBody.transform.position;
	}


	/// <summary>
	/// Calcula la velocidad y la incrementa de acuerdo a las funciones
	/// </summary>
	public void GatherSpeed(bool fullStop = false)
	{


		//coge la velocidad segun la posicion
		if(PosicionCuerpo == AnchorPosition.OnTheCeiling || PosicionCuerpo == AnchorPosition.OnTheGround)
		{
			// Braking removes MaxSpeed * Deceleration * dt per step. With max 5, deceleration 2
			// and dt 0.02, that is 0.1 per step, so 50 steps to stop. The clamp keeps the result
			// on the heading's side of zero. If the heading was just reversed, the speed snaps to
			// 0 at once.
			if(fullStop)
			{
				
				float newSpeed = MaxSpeedX * (int)_direccionHorizontal * DecelerationX* Time.fixedDeltaTime;
				
				calculatedSpeed = calculatedSpeed - newSpeed;
				
				if(_direccionHorizontal == HeadingState.HeadingRight)
				{
					calculatedSpeed = Mathf.Clamp(calculatedSpeed , 0, MaxSpeedX);
					_myCurrentSpeed.x = calculatedSpeed;
					
				}else
				{
					calculatedSpeed = Mathf.Clamp(calculatedSpeed , -MaxSpeedX, 0);
					_myCurrentSpeed.x = calculatedSpeed;
					
				}
				
			}else
			{
				// Acceleration adds Acceleration * Factor * dt per step. With 10, 1 and 0.02 that
				// is 0.2 per step, so a maximum of 5 is reached in 25 steps.
				calculatedSpeed = calculatedSpeed + AccelerationX * (int)_direccionHorizontal * Time.fixedDeltaTime * AccelerationFactorX ;
				
				calculatedSpeed = Mathf.Clamp(calculatedSpeed , -MaxSpeedX, MaxSpeedX);
				
				_myCurrentSpeed.x = calculatedSpeed;
			}
		}
		
		if(PosicionCuerpo == AnchorPosition.OnTheLeftWall || PosicionCuerpo == AnchorPosition.OnTheRightWall)
		{
			if(fullStop)
			{
				
				float newSpeed = MaxSpeedY * (int)_direccionVertical * DecelerationY* Time.fixedDeltaTime;
				
				calculatedSpeed = calculatedSpeed - newSpeed;
				
				if(_direccionVertical == UpDownState.UP)
				{
					
					calculatedSpeed = Mathf.Clamp(calculatedSpeed , 0, MaxSpeedY);
					_myCurrentSpeed.y = calculatedSpeed;
					
				}else
				{
										
					calculatedSpeed = Mathf.Clamp(calculatedSpeed , -MaxSpeedY, 0);
					_myCurrentSpeed.y = calculatedSpeed;
					
				}
				
			}else
			{
				
				calculatedSpeed = calculatedSpeed + AccelerationY * (int)_direccionVertical * Time.fixedDeltaTime * AccelerationFactorY ;
				
				calculatedSpeed = Mathf.Clamp(calculatedSpeed , -MaxSpeedY, MaxSpeedY);
				
				_myCurrentSpeed.y = calculatedSpeed;
			}		
		}
	}

	/// <summary>
	/// Determina si el cuerpo esta en algun limite de calculo de patrullaje, e indica la direccion para realizar el cambio manualmente...
	/// </summary>
	/// <returns><c>true</c>, Esta en un extremo <c>false</c> , no lo esta.</returns>
	public bool isOnLimit()
	{
		bool toReturn = false;


		// The horizontal heading is checked first; vertical limits apply only when the heading is
		// neither left nor right. True is returned only while moving toward the passed limit, so
		// it turns false right after a reversal.
		if(_direccionHorizontal == HeadingState.HeadingLeft)
		{
			if(_myBody.transform.position.x <= LimiteIzquierda)
			{
				toReturn = true;
			}
		}else
		if(_direccionHorizontal == HeadingState.HeadingRight)
		{
			if(_myBody.transform.position.x >= LimiteDerecha)
			{
				toReturn = true;
			}
		}else
		if(_direccionVertical == UpDownState.UP)
		{
			if(_myBody.transform.position.y >= LimiteSuperior)
			{
				toReturn = true;
			}
		}else
		if(_direccionVertical == UpDownState.DOWN)
		{
			if(_myBody.transform.position.y <= LimiteInferior)
			{
				toReturn = true;
			}
		}

		return toReturn;
	}

	
	
}
