using UnityEngine;
using System.Collections;


/// <summary>
/// Switches between a patrol coroutine and a search coroutine, depending on whether the player is
/// detected.
/// </summary>
public class BehaviorControlProyectilEnemy : MonoBehaviour {
	#region component references
	/// <summary>
	/// Componente de movimiento, que me da acceso a las coordenadas del personaje y a su velocidad
	/// </summary>
	MoveControlProyectilEnemy _movementController;
	GunCannon _myGun;
		
	#endregion   
	#region configurable variables	



	/// <summary>
	/// Segundos que se espera la IA cuando esta en un limite
	/// </summary>
	public float SecondsIdleOnLimit;

	/// <summary>
	/// Velocidad máxima que puede alcanzar en cualquiera de los ejes
	/// </summary>
	public float MaxSpeedPatrullaje;
	/// <summary>
	/// Factor de Aceleracion que sufre la IA
	/// </summary>
	public float AccelerationPatrullaje;
	/// <summary>
	/// Factor de desaceleracion que sufre la IA
	/// </summary>
	public float DecelerationPatrullaje;


	/// <summary>
	/// Velocidad máxima que puede alcanzar en cualquiera de los ejes
	/// </summary>
	public float MaxSpeedSearch;
	/// <summary>
	/// Factor de Aceleracion que sufre la IA
	/// </summary>
	public float AccelerationSearch;
	/// <summary>
	/// Factor de desaceleracion que sufre la IA
	/// </summary>
	public float DecelerationSearch;



	
	
	/// <summary>
	/// Limite 1 de Patrullaje hacia izquierda o arriba
	/// </summary>
	public float PatrullajeLimite1;
	/// <summary>
	/// Limite 2 de Patrullaje hacia derecha abajo
	/// </summary>
	public float PatrullajeLimite2;
	
	/// <summary>
	/// Tiempo que pasa buscando a la randy cuando la pierde de vista
	/// </summary>
	public float TiempoTotalBusqueda;
	
	/// <summary>
	/// Tiempo que dura activo el laser cuando busca
	/// </summary>
	public float TiempoLaserActivo;
	/// <summary>
	/// Tiempo que dura inactivo el laser cuando busca
	/// </summary>
	public float TiempoLaserInactivo;


	
	#endregion
	#region internal properties	
	/// <summary>
	/// Estado del modo de espera en la patrulla
	/// </summary>
	bool WaitingOnLimit;	
	
	/// <summary>
	/// Bool que dice si "Vio" a la randy
	/// </summary>
	bool _randallDetected;
	#endregion
	
	#region public accessors
	/// <summary>
	/// Distancia a la que una randall abortara la busqueda de plataformas y pasara a la plataforma de arriba
	/// </summary>
	public float distanciaSeparacionBusqueda;
	public float SegundosMoverseEnBusqueda;

	public float SegundosAntesDeDisparar ;
	public float secondsToLoseSight;
	#endregion
	
	#region	   Accessor methods
	/// <summary>
	/// Componente de movimiento, que me da acceso a las coordenadas del personaje y a su velocidad
	/// </summary>
	public MoveControlProyectilEnemy MovementController 
	{
		get { return _movementController; }
		set { _movementController = value; }
	}
	
	/// <summary>
	/// Lectura de la variable "DetectadaRandall"
	/// </summary>
	public bool RandallDetected 
	{
		get { return _randallDetected; }
		set { _randallDetected = value; }
	}
	#endregion	 

	// Use this for initialization
	void Start () 
	{
		_movementController = GetComponent<MoveControlProyectilEnemy>();
		
		_movementController.setLimitValues(PatrullajeLimite1, PatrullajeLimite2 );

		_myGun = _movementController.MyBody.gameObject.GetComponent<GunCannon>();

	}
	
	// Update is called once per frame
	void Update () 
	{

	}
	
	/// <summary>
	/// Espera a que el enemigo tenga velocidad 0 en ambos ejes
	/// </summary>
	IEnumerator waitOnLimit()
	{
		
		// Waits for exactly zero speed on both axes before reversing.
		while(true)
		{
			if(_movementController.MyCurrentSpeed.x == 0 && _movementController.MyCurrentSpeed.y == 0)
			{
				break;
			}
			

			yield return new WaitForFixedUpdate();
		}
		
		
		_movementController.changeDirection();
		
		float seconds = 0;
		// The idle time is counted in physics steps. Until WaitingOnLimit clears, Patrullaje does
		// not accelerate.
		while(true)
		{
			if(seconds >= SecondsIdleOnLimit)
			{
				break;
			}
			
			yield return new WaitForFixedUpdate();
			
			seconds = seconds + Time.fixedDeltaTime;
		}
		
		
		WaitingOnLimit = false;
		
	}
	
	/*
	 * After a determined amount of time without seeing Randall, it loses the sight
	 */
	IEnumerator looseSightOnRandall()
	{
	
		
		// Counts from the moment of detection, not from the last sighting. Detection is dropped
		// after secondsToLoseSight whatever happens in between. While detected, lookForRandall is
		// not polled.
		float seconds = 0;
		while(seconds<secondsToLoseSight)
		{

			yield return new WaitForFixedUpdate();
			
			seconds = seconds + Time.fixedDeltaTime;
		}
		
		_randallDetected = false;
		
	}
	
	private void FixedUpdate()
	{
		// No mode changes happen while the enemy is returning to its origin.
		if(_movementController.MovingToOriginalPosition == false)
		{
			if(_randallDetected == false)
			{
				_randallDetected = _movementController.lookForRandall(out _anguloDisparo, false);

				if(_randallDetected)
				{
					StartCoroutine("looseSightOnRandall");

				}
			}
			
			// The Haciendo flags make each mode start only once per transition. Coroutines are
			// started by name so that the string StopCoroutine calls can stop them.
			if (_randallDetected == false && HaciendoPatrullaje == false)
			{
				
					HaciendoBusqueda = false;
					HaciendoPatrullaje = true;
					
					_movementController.setSpeedValues(MaxSpeedPatrullaje, AccelerationPatrullaje, DecelerationPatrullaje);

					StopCoroutine("waitOnLimit");
					WaitingOnLimit = false;
					StopCoroutine("Busqueda");
					
					StartCoroutine("Patrullaje");
				
			}
			
			if(_randallDetected == true && HaciendoBusqueda == false)
			{

					HaciendoPatrullaje = false;
					HaciendoBusqueda = true;
					
					_movementController.setSpeedValues(MaxSpeedSearch, AccelerationSearch, DecelerationSearch);

					StopCoroutine("waitOnLimit");
					StopCoroutine("Patrullaje");
					
					StartCoroutine("Busqueda");
				
			}
		}
	}
	
	private bool HaciendoPatrullaje = false;
	
	IEnumerator Patrullaje()
	{
		while(true)
		{

			
			// At a limit or when blocked, waitOnLimit is started once and the enemy brakes every
			// step. Away from limits, it accelerates only when no wait is pending.
			if(_movementController.isOnLimit() == true || _movementController.PuedeAvanzar == false)
			{
				//mi velocidad es 0
				
				
				if(WaitingOnLimit == false)
				{
					WaitingOnLimit = true;			
					StartCoroutine("waitOnLimit");
				}
				
				_movementController.GatherSpeed(true);
				
			}else
			{
				if(WaitingOnLimit == false)
				{
					_movementController.GatherSpeed(false);
				
				}
			}			
			yield return new WaitForFixedUpdate();
		}
	}
	private bool  HaciendoBusqueda = false;
	
	IEnumerator Busqueda()
	{
		float secondsToShootePulse = 0 ;
		
		float relativePosition =0;
		
		bool shootingProcess = false;
		bool shooting = false;

		
		// Search starts by braking for SecondsIdleOnLimit seconds.
		float seconds = 0;
		while(true)
		{
			if(seconds >= SecondsIdleOnLimit)
			{
				break;
			}
			
			_movementController.GatherSpeed(true);
			yield return new WaitForFixedUpdate();
			seconds = seconds + Time.fixedDeltaTime;
		}
		float secondsTotal = 0;
			
		float secondsInactivo = 0;
		float secondsActivo = 0;

		// Once SegundosAntesDeDisparar has passed, a shooting process starts. It fires once, only
		// when both speed axes are zero, and ends when the gun stops shooting, which resets the
		// pulse timer. Outside the process, the enemy only brakes while it is farther than
		// distanciaSeparacionBusqueda. Nearer than that, it heads by the player's position.
		while(true)
		{

			//inicializo todo para pasar a estado activo
			if(secondsToShootePulse >= SegundosAntesDeDisparar && shootingProcess == false)
			{
				secondsActivo = 0;
				shootingProcess = true;
			}

			if(shootingProcess == true)
			{
				//si me estoy moviendo

				if(_movementController.MyCurrentSpeed.x == 0)
					if(_movementController.MyCurrentSpeed.y == 0)						
					{
						//estoy completamente quieto

						if(shooting == false)
						{
							shooting = true;
							
							_movementController.lookForRandall(out _anguloDisparo, true);

							// Off the ceiling, the aim is clamped to ±60. 75 becomes 60 and -80
							// becomes -60.
							if(_movementController.PosicionCuerpo != AnchorPosition.OnTheCeiling && Mathf.Abs(_anguloDisparo) > 60)
							{
								if(_anguloDisparo < 0)
								{
									_anguloDisparo = -60;
								}else
								{
									_anguloDisparo = 60;
								}
							}
							
	       					_myGun.ShootWeapon(_anguloDisparo, false);
						}
						
						
					}
				

				if(shooting == true)
				{
					if(_myGun.ShootingGun == false)
					{
						shooting = false;
						shootingProcess = false;

						secondsToShootePulse = 0;
					}
				}

				if( _movementController.MyCurrentSpeed.x != 0 || _movementController.MyCurrentSpeed.y != 0)
				{
					_movementController.GatherSpeed(true);
				}
					
			}else
			{
				//si todavia no se ha acercado lo suficiente
				if(Vector3.Distance(_movementController.MyBody.transform.position, EncounterController.Instance.ThePlayerController.transform.position) >= distanciaSeparacionBusqueda)
				{
					//hay que seguir acercandose
					_movementController.GatherSpeed(true);
				}else
				{	
											
					if(_movementController.PosicionCuerpo == AnchorPosition.OnTheCeiling || _movementController.PosicionCuerpo == AnchorPosition.OnTheGround)
					{
						// -1 turns the enemy right and +1 turns it left. Any other value keeps the
						// current heading.
						relativePosition = EncounterController.Instance.getPlayerRelativePosition(_movementController.MyBody.transform);
						//si la posicion es negativa y la velocidad es positiva
						
						if(relativePosition == -1)
						{
							
							if(_movementController.DireccionHorizontal != HeadingState.HeadingRight)
							{
								_movementController.changeHorizontalDirection(HeadingState.HeadingRight);
							}
						}else
						if(relativePosition == +1)
						{
							
							if(_movementController.DireccionHorizontal != HeadingState.HeadingLeft)
							{
								_movementController.changeHorizontalDirection(HeadingState.HeadingLeft);
							}
						}
					}else 
					if(_movementController.PosicionCuerpo == AnchorPosition.OnTheLeftWall || _movementController.PosicionCuerpo == AnchorPosition.OnTheRightWall)
					{
						// A positive value means the body is above the player, and this turns it
						// UP. Equal heights keep the current heading.
						relativePosition = _movementController.MyBody.transform.position.y - EncounterController.Instance.getPlayerV3Position().y;
						
						
						if(relativePosition > 0 )
						{
							
							if(_movementController.DireccionVertical != UpDownState.UP)
							{
								_movementController.changeVerticalDirection(UpDownState.UP);
							}
						}else
						if(relativePosition < 0)
						{
							
							if(_movementController.DireccionVertical != UpDownState.DOWN)
							{
								_movementController.changeVerticalDirection(UpDownState.DOWN);
							}
						}
					}


					
					if(_movementController.PuedeAvanzar == false)
					{
						_movementController.GatherSpeed(true);
					}else
					{
						_movementController.GatherSpeed(false);
					}
				}
			}
			
			yield return new WaitForFixedUpdate();

			// Timers advance only after the physics step has been waited for.
			secondsTotal += Time.fixedDeltaTime;
			
			secondsActivo += Time.fixedDeltaTime;
			
			secondsInactivo += Time.fixedDeltaTime;
			secondsToShootePulse += Time.fixedDeltaTime;



		}
	}

	private float _anguloDisparo;
}
