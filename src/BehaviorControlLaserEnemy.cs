using UnityEngine;
using System.Collections;
using System.Collections.Generic;


[System.Serializable]
public class objetoMateriales{
	public Material lineMaterial;			//Material para línea de láser
	public Material flareMaterial;			//MAterial para baliza
	public Material sparkMaterial;			//Material para chispa
	public Color lightColor;				//Color de luz aleatoria
}

public class BehaviorControlLaserEnemy : MonoBehaviour {


	//Declaración de variables privadas
	private MoveControlLaserEnemy _movementController;	//Controlador de movimiento
	private bool WaitingOnLimit = false;				//El chucho está esperando en el límite?
	private bool _randallDetected = false;				//Si el juador fue detectado
	private bool HaciendoPatrullaje = false;			//Chucho en modo patrullaje?
	private bool HaciendoBusqueda = false;				//Chucho en modo busqueda?

	//Declaracion de variables para acceso en el editor de unity
	public GameObject myHitBox;							//Hitbox de láser
	public GameObject myHitBox2;						//Hitbox de láser en forma de cortina
	public GameObject myPerceptionBox;					//Hotbox de percepción
	GameObject laserDanio;
	GameObject laserPerception;
	public List<objetoMateriales> MaterialesEstados;
	public List<AccionMovimiento> WonkieList;

	public List<ParticleRenderer> sparkElement;			//Lista de particulas tipo chispa
	public List<ParticleRenderer> flareElement;			//Lista de particulas tipo baliza
	public List<MeshRenderer> lineElement;				//Lista de lineas de láser
	public List<Light> lightElement;					//Lista de las luces

	public float SecondsIdleOnLimit;					//Segundos de duracion de idle on limit
	public float MaxSpeedPatrullaje;						//Velocidades maximas aceptables
	public float AccelerationPatrullaje;					//Aceleraciones
	public float DecelerationPatrullaje;					//Desacceleraciones
	public float AccelerationFactorPatrullaje;			//Factores de aceleracion
	public float MaxSpeedSearch;					//Velocidades maximas aceptables
	public float AccelerationSearch;				//Aceleraciones
	public float DecelerationSearch;				//Desacceleraciones
	public float AccelerationFactorSearch;			//Factores de aceleracion
	public float PatrullajeLimite1;							//Limites de patrullaje
	public float PatrullajeLimite2;
	public float TiempoTotalBusqueda;					//Tiempos para atacar
	public float TiempoLaserActivo;
	public float TiempoLaserInactivo;
	public float MaxTurnFrames;							//Giro
	public float SecondsAlerta;							//Alerta

	//Getters and setters
	public MoveControlLaserEnemy MovementController{
		get { return _movementController; }
		set { _movementController = value; }
	}

	//Getters and setters
	public bool RandallDetected{
		get { return _randallDetected; }
		set { _randallDetected = value; }
	}

	// Use this for initialization
	void Start () 
	{
		// The laser starts harmless and only perception is active. The movement controller must
		// sit on the same GameObject.
		myHitBox.SetActive (false);
		myHitBox2.SetActive (false);
		myPerceptionBox.SetActive (true);
		_movementController = GetComponent<MoveControlLaserEnemy> ();
		_movementController.setLimitValues (PatrullajeLimite1, PatrullajeLimite2);
	}
	
	// Update is called once per frame
	void Update ()
	{

	}


	/// <summary>
	/// Runs at each patrol limit. It waits for the speed to be exactly zero, turns, idles, then
	/// plays the turn animation before patrol may move again.
	/// </summary>
	IEnumerator waitOnLimit()
	{
		while (true) 
		{
			if (_movementController.MyCurrentSpeed.x == 0 && _movementController.MyCurrentSpeed.y == 0) 
			{
				break;
			} 
			else 
			{
				yield return new WaitForFixedUpdate ();
			}
		}
		_movementController.changeDirection ();
		// Even odds between idle animation 0 and 1.
		float wonkieID = Random.Range (0.0f, 100.0f);
		if (wonkieID < 50)
			wonkieID = 0f;
		else
			wonkieID = 1f;
		_movementController.MyAnimator.SetBool ("DoMotion", false);
		_movementController.MyAnimator.SetFloat ("WonkieId", wonkieID);
		_movementController.MyAnimator.SetBool ("DoWonkie", true);
		float seconds = 0;
		while (true) 
		{
			// Idle time is summed in fixed steps, so it ends on the first step at or past the
			// limit. For example, 1 s with a fixedDeltaTime of 0.02 takes 50 steps.
			if (seconds >= SecondsIdleOnLimit) 
			{
				_movementController.MyAnimator.SetBool ("DoWonkie", false);
				_movementController.MyAnimator.SetBool ("DoGiro", true);
				break;
			} 
			else 
			{
				yield return new WaitForFixedUpdate ();
				seconds += Time.fixedDeltaTime;
			}
		}

		float giroCounter = 0;
		while (true) 
		{
			// The turn is counted in fixed steps, not seconds. A MaxTurnFrames of 10 lasts 0.2 s
			// at a 0.02 step.
			if (giroCounter >= MaxTurnFrames) 
			{
				_movementController.MyAnimator.SetBool ("DoGiro", false);
				_movementController.MyAnimator.SetFloat ("GiroCounter", 0f);
				// The ray range is put back to 75 whenever patrol resumes or a turn ends.
				_movementController.MyRayo.maxRange = 75f;
				break;
			} 
			else 
			{
				_movementController.MyAnimator.SetFloat ("GiroCounter", giroCounter);
				yield return new WaitForFixedUpdate ();
				_movementController.ChangeAnimationDirection();
				giroCounter++;
			}
		}
		WaitingOnLimit = false;
	}


	void FixedUpdate()
	{
		//Resize perception box in relation to hitbox
		myPerceptionBox.transform.localScale = myHitBox.transform.localScale;
		myPerceptionBox.transform.localPosition = (myHitBox.transform.localPosition);


		//Enciende la perception after randall respawn!
		if (!_movementController.MovingToOriginalPosition)
		{
			if (HaciendoPatrullaje && !myPerceptionBox.activeSelf)
			{
				myPerceptionBox.SetActive(true);
			}
		}
		//Si no se ha detectado a randall y no se esta en modo patrullaje
		if (!_randallDetected && !HaciendoPatrullaje) 
		{
			HaciendoBusqueda = false;
			HaciendoPatrullaje = true;
			_movementController.setSpeedValues (MaxSpeedPatrullaje, AccelerationPatrullaje, DecelerationPatrullaje, AccelerationFactorPatrullaje);
			// Coroutines are stopped by name, which works only because each is started with the
			// string form of StartCoroutine. A waitOnLimit stopped here leaves WaitingOnLimit true
			// until a search exit clears it.
			StopCoroutine ("waitOnLimit");
			StopCoroutine ("Busqueda");
			StartCoroutine ("Patrullaje");
		}

		//Si se ha detectado a randall y no se esta en modo busqueda
		if (_randallDetected && !HaciendoBusqueda) 
		{
			_movementController.stopMovingToOriginalPosition ();
			HaciendoPatrullaje = false;
			HaciendoBusqueda = true;
			_movementController.setSpeedValues (MaxSpeedSearch, AccelerationSearch, DecelerationSearch, AccelerationFactorSearch);
			StopCoroutine ("waitOnLimit");
			StopCoroutine ("Patrullaje");
			StartCoroutine ("Busqueda");
		}


	}


	/// <summary>
	/// materialIndex must be below MaterialesEstados.Count. Index 1 is used for patrol, 2 for the
	/// alert and 0 while the laser is on.
	/// </summary>
	private void ChangeMaterials(int materialIndex)
	{
		for (int i = 0; i < lineElement.Count; i++)
		{
			lineElement[i].material = MaterialesEstados[materialIndex].lineMaterial;
		}

		for (int i = 0; i < flareElement.Count; i++)
		{
			flareElement[i].material = MaterialesEstados[materialIndex].flareMaterial;
			
		}

		for (int i = 0; i < sparkElement.Count; i++)
		{
			sparkElement[i].material = MaterialesEstados[materialIndex].sparkMaterial;
			
		}

		for (int i = 0; i < lightElement.Count; i++)
		{
			lightElement[i].color = MaterialesEstados[materialIndex].lightColor;
			
		}
	}

	private IEnumerator Patrullaje()
	{
		ChangeMaterials (1);
		// These two flags make each animator change happen once per transition instead of every
		// step.
		bool animacionMotionIniciada = false;
		bool animacionMotionOutIniciada = false;
		while (true) 
		{		
			if(_movementController.isOnLimit() || !_movementController.PuedeAvanzar)
			{	
				if (!WaitingOnLimit) 
				{
					WaitingOnLimit = true;
					StartCoroutine ("waitOnLimit");
				}
				if (!animacionMotionOutIniciada)
				{
					animacionMotionIniciada = false;
					animacionMotionOutIniciada = true;
					_movementController.MyAnimator.SetBool ("DoMotion", false);
				}
				_movementController.GatherSpeed (true);
			}
			else
			{	
				if (!WaitingOnLimit)
				{
					if (!animacionMotionIniciada)
					{
						animacionMotionIniciada = true;
						animacionMotionOutIniciada = false;
						_movementController.MyAnimator.SetFloat ("MotionId", 0f);
						_movementController.MyAnimator.SetBool ("DoMotion", true);
					}
					_movementController.GatherSpeed (false);				
				}
			}

			yield return new WaitForFixedUpdate ();
		}
	}

	private IEnumerator Busqueda()
	{
		
		float seconds = 0;
		float relativePosition = 0;
		float secondsTotal = 0;
		float secondsInactivo = 0;
		float secondsActivo = 0;
		bool laserActivo = false;
		ChangeMaterials(2);
		_movementController.MyAnimator.SetBool ("DoWonkie", false);
		_movementController.MyAnimator.SetBool ("DoMotion", false);
		_movementController.MyAnimator.SetBool ("DoAlerta", true);
		bool animacionMotionIniciada = false;
		bool animacionMotionOutIniciada = false;

		while (true) 
		{
			// During the alert the enemy only brakes. The laser hitboxes switch on only after
			// SecondsAlerta.
			if (seconds >= SecondsAlerta) 
			{
				_movementController.MyAnimator.SetBool ("DoAlerta", false);
				laserActivo = true;
				myHitBox.SetActive (true);
				myHitBox2.SetActive (true);
				break;
			} 
			else 
			{
				_movementController.GatherSpeed (true);
				yield return new WaitForFixedUpdate ();
				seconds += Time.fixedDeltaTime;
			}
		}
		ChangeMaterials(0);

		HeadingState nextHorizontalHeading = HeadingState.HeadingZero;
		UpDownState nextVerticalHeading = UpDownState.ZERO;
		bool _decelerateForHeadingChange = false;
		float _distanceToRandall = 0f;
		while (true) 
		{
			//Si el juador esta muerto termina con la busqueda
			if (myHitBox.GetComponent<KillAndRespawn>().RandallKilled || myHitBox2.GetComponent<KillAndRespawn>().RandallKilled)
			{
				_movementController.Stop ();
				_movementController.MyAnimator.SetBool ("DoWonkie", false);
				_movementController.MyAnimator.SetBool ("DoMotion", false);
				_movementController.MyAnimator.SetBool ("DoAlerta", true);
				seconds = 0;
				while (true) 
				{
					if (seconds >= SecondsAlerta) 
					{
						_movementController.MyAnimator.SetBool ("DoAlerta", false);
						break;
					} 
					else 
					{
						yield return new WaitForFixedUpdate ();
						seconds += Time.fixedDeltaTime;
					}
				}
				_movementController.setSpeedValues (MaxSpeedPatrullaje, AccelerationPatrullaje, DecelerationPatrullaje, AccelerationFactorPatrullaje);
				_movementController.moveToOriginalPosition ();
				// If waitOnLimit was stopped halfway, this flag would stay true, and Patrullaje
				// would then neither start a new wait nor move off a limit.
				WaitingOnLimit = false;
				// Clearing detection while HaciendoPatrullaje is still false makes the next
				// FixedUpdate restart Patrullaje with patrol speeds.
				_randallDetected = false;
				_movementController.MyRayo.maxRange = 75f;
				myHitBox.SetActive (false);
				myHitBox2.SetActive (false);
				break;
			}
			//Chucho pierde su busqueda, entra en modo patrullaje de nuevo
			if (secondsTotal >= TiempoTotalBusqueda) 
			{
				_movementController.Stop ();
				_movementController.MyAnimator.SetBool ("DoWonkie", false);
				_movementController.MyAnimator.SetBool ("DoMotion", false);
				_movementController.MyAnimator.SetBool ("DoAlerta", true);
				seconds = 0;
				while (true) 
				{
					if (seconds >= SecondsAlerta) 
					{
						_movementController.MyAnimator.SetBool ("DoAlerta", false);
						break;
					} 
					else 
					{
						yield return new WaitForFixedUpdate ();
						seconds += Time.fixedDeltaTime;
					}
				}
				_movementController.setSpeedValues (MaxSpeedPatrullaje, AccelerationPatrullaje, DecelerationPatrullaje, AccelerationFactorPatrullaje);
				_movementController.moveToOriginalPosition ();
				WaitingOnLimit = false;
				_randallDetected = false;
				_movementController.MyRayo.maxRange = 75f;
				myHitBox.SetActive (false);
				myHitBox2.SetActive (false);
				// Unlike the kill path, a timeout turns perception back on at once.
				myPerceptionBox.SetActive (true);
				break;
			}	
			//Si el chucho esta en el piso o en el techo
			if ( _movementController.PosicionCuerpo == AnchorPosition.OnTheCeiling || _movementController.PosicionCuerpo == AnchorPosition.OnTheGround) 
			{
				//Revisa hacia donde queda el jugador
				relativePosition = EncounterController.Instance.getPlayerRelativePosition (_movementController.MyBody.transform);
				//Revisa si esta a la izquierda del chucho y si el chucho no se esta moviendo en esta direccion, ordena darse la vuelta
				if (relativePosition == -1 && _movementController.DireccionHorizontal != HeadingState.HeadingLeft) 
				{
					_decelerateForHeadingChange = true;
					nextHorizontalHeading = HeadingState.HeadingLeft;
				} 
				//Lo mismo, pero -1 por 1
				else if (relativePosition == 1 && _movementController.DireccionHorizontal != HeadingState.HeadingRight) 
				{
					_decelerateForHeadingChange = true;
					nextHorizontalHeading = HeadingState.HeadingRight;
				}
			} 
			//Si el malo esta en la pared izquierda o derecha
			else if (_movementController.PosicionCuerpo == AnchorPosition.OnTheLeftWall || _movementController.PosicionCuerpo == AnchorPosition.OnTheRightWall) 
			{
				//Revisa si la pos del chucho esta por arriba del jugador
				relativePosition = _movementController.MyBody.transform.position.y - EncounterController.Instance.getPlayerV3Position ().y;
				//Si esta por arriba, baja
				if (relativePosition > 0 && _movementController.DireccionVertical != UpDownState.DOWN) 
				{
					_decelerateForHeadingChange = true;
					nextVerticalHeading = UpDownState.DOWN;
				} 
				//Si esta por debajo, sube
				else if (relativePosition < 0 && _movementController.DireccionVertical != UpDownState.UP) 
				{
					_decelerateForHeadingChange = true;
					nextVerticalHeading = UpDownState.UP;
				}
			}			
			if (!_movementController.PuedeAvanzar)
			{
				if (!animacionMotionOutIniciada)
				{
					animacionMotionIniciada = false;
					animacionMotionOutIniciada = true;
					_movementController.MyAnimator.SetBool ("DoMotion", false);
				}
				// _distanceToRandall here is the value last measured while able to advance, and it
				// starts at 0. A blocked turn therefore keeps DoMotion off until a later
				// measurement exceeds 3.
				if(_decelerateForHeadingChange)
				{
					_movementController.changeHorizontalDirection(nextHorizontalHeading);
					_movementController.changeVerticalDirection(nextVerticalHeading);
					// Within 3 units the flag stays set, so the enemy stays halted and not
					// animating instead of jittering past the player.
					if (_distanceToRandall > 3f)
					{
						if (!animacionMotionIniciada)
						{
							animacionMotionIniciada = true;
							animacionMotionOutIniciada = false;
							_movementController.MyAnimator.SetFloat ("MotionId", 1f);
							_movementController.MyAnimator.SetBool ("DoMotion", true);
						}
						_decelerateForHeadingChange = false;
					}
					else
					{
						_movementController.MyAnimator.SetBool ("DoMotion", false);
					}
				}
				_movementController.GatherSpeed (true);
			}
			else 
			{
				if (!animacionMotionIniciada)
				{
					animacionMotionIniciada = true;
					animacionMotionOutIniciada = false;
					_movementController.MyAnimator.SetFloat ("MotionId", 1f);
					_movementController.MyAnimator.SetBool ("DoMotion", true);
				}
				//If i need to change heading
				if (_decelerateForHeadingChange)
				{

					if(_movementController.PosicionCuerpo == AnchorPosition.OnTheCeiling || _movementController.PosicionCuerpo == AnchorPosition.OnTheGround)
					{
						_distanceToRandall = Mathf.Abs (EncounterController.Instance.ThePlayerController.transform.position.x - _movementController.MyBody.transform.position.x);
					} 
					else if(_movementController.PosicionCuerpo == AnchorPosition.OnTheLeftWall || _movementController.PosicionCuerpo == AnchorPosition.OnTheRightWall)
					{
						_distanceToRandall = Mathf.Abs (EncounterController.Instance.ThePlayerController.transform.position.y - _movementController.MyBody.transform.position.y);
					}
					//And i am stopped
					if(_movementController.MyCurrentSpeed.x == 0 && _movementController.MyCurrentSpeed.y == 0)
					{
						_movementController.changeHorizontalDirection(nextHorizontalHeading);
						_movementController.changeVerticalDirection(nextVerticalHeading);
						if (_distanceToRandall > 3f)
						{
							if (!animacionMotionIniciada)
							{
								animacionMotionIniciada = true;
								animacionMotionOutIniciada = false;
								_movementController.MyAnimator.SetFloat ("MotionId", 1f);
								_movementController.MyAnimator.SetBool ("DoMotion", true);
							}
							_decelerateForHeadingChange = false;
						}
						else
						{
							_movementController.MyAnimator.SetBool ("DoMotion", false);
						}
					}
					//if i amnt stopped, but i am still decelerating
					else
					{
						if (!animacionMotionOutIniciada)
						{
							animacionMotionIniciada = false;
							animacionMotionOutIniciada = true;
							_movementController.MyAnimator.SetBool ("DoMotion", false);
						}
						_movementController.GatherSpeed (true);
					}
				} 
				else 
				{
					_movementController.GatherSpeed (false);
				}
			}
			// This runs every step so the sprite faces the current heading even while braking.
			_movementController.ChangeAnimationDirection ();

			yield return new WaitForFixedUpdate ();
			secondsTotal += Time.fixedDeltaTime;
			secondsActivo += Time.fixedDeltaTime;
			secondsInactivo += Time.fixedDeltaTime;
		}

		// Reached only through a break, after one of the exits above.
		ChangeMaterials(1);
	}
}
