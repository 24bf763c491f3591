using UnityEngine;
using System.Collections;

/// <summary>
/// Patrols with random leaps while the player is unseen, aims leaps at the player while seen, and
/// blows up once RandallDetectedProximity is set.
/// </summary>
public class BehaviorControlRebotanteEnemy : MonoBehaviour {

    //Modo Gunner
    public bool useGun = false;
    private GunCannon _myGun;
    private bool _gunShot;
    private bool _randallDetectedProximity;
    public bool RandallDetectedProximity {
        set { _randallDetectedProximity = value; }
    }
    
	//Componente de movimiento
    private MoveControlRebotanteEnemy _movementController;
    public MoveControlRebotanteEnemy MovementController {
        get{ return _movementController; }
        set { _movementController = value; }
    }

	public AnchorPosition PosicionInicialCuerpo;

    //Variables de patrullaje
    public float PatroolIdleSecMin;
    public float PatroolIdleSecMax;

    public float SearchIdleSecMin;
    public float SearchIdleSecMax;

    private bool HaciendoPatrullaje;
    private bool HaciendoBusqueda;
    private bool _randallDetected;
    private bool _onIdle;
    private bool _onSearch;
    private bool _onMovement;

    //Uso de ángunlo angulo
    public float minDistance; //Mínima distancia donde puede haber algo que detecte antes de hacer razy random input
    public bool UseEditorAngle;

    private int _contadorValidacion;

    public float secondsToLoseSight;
    public float secondsToExplode;

    public bool autoRun = true;
    public float minDistanceHitValidation = 2f;

    void Start() {
		_movementController = GetComponent<MoveControlRebotanteEnemy>();
        if (useGun) {
            _myGun = _movementController.MyBody.gameObject.GetComponent<GunCannon>();
        }
        _onIdle = true;
        _onSearch = false;
        // prepareToMove does nothing while the body is idle, so no leap is chosen before this
        // first idle ends.
        _movementController.doIdle(0.3f, 0.7f);
    }

    /// <summary>
    /// Angle convention: positive is right and negative is left. Magnitude up to 90 is up, above 90
    /// is down. For example, 45 is right and up, -120 is left and down. Values above 180 also count
    /// as left.
    /// </summary>
    public void moveWithAngle(float angle) {
        if (angle < 0 || angle > 180) {
            _movementController.DireccionHorizontal = HeadingState.HeadingLeft;
        }
        else {
            _movementController.DireccionHorizontal = HeadingState.HeadingRight;
        }

        if (Mathf.Abs(angle) > 90 && Mathf.Abs(angle) < 270) {
            _movementController.DireccionVertical = UpDownState.DOWN;
        }
        else {
            _movementController.DireccionVertical = UpDownState.UP;
        }

        _movementController.SetNewAngle(angle);
    }

    private void prepareToMove(bool CheckPlayerPosition, int angleRange) {
        if (!_movementController.DoingIdle) {
            Vector3 playerPosition = EncounterController.Instance.getPlayerV3Position(); //Creo un vector de la posición de randall

            bool xGreater = false;
            bool yGreater = false;

            float newAngle = 0;

            if (CheckPlayerPosition) {
                if (playerPosition.x < _movementController.MyBody.transform.position.x) {
                    xGreater = true;
                }

                if (playerPosition.y < _movementController.MyBody.transform.position.y) {
                    yGreater = true;
                }
            }
            else {
                // Random.Range with ints excludes the max, so this yields 0 to 98. Values above 49
                // are 49 of 99, slightly under half.
                int rand = Random.Range(0, 99);
                if (rand > 49) {
                    xGreater = true;
                }

                rand = Random.Range(0, 99);
                if (rand > 49) {
                    yGreater = true;
                }
            }

            // Centers the random span in a quadrant. A range of 60 gives rest 15, so ground leaps
            // fall between 15 and 74 degrees; a range of 80 gives 5 to 84.
            int rest = (90 - angleRange) / 2;

            switch (_movementController.CurrentAnchorPosition) {
                case AnchorPosition.OnTheCeiling:
                    //Pongo los valores de dirección
                    _movementController.DireccionVertical = UpDownState.DOWN;
                    
                    //Designo un nuevo ángulo
                    newAngle = Random.Range(90 + rest, 90 + rest + angleRange);
                    if (xGreater) {
                        _movementController.DireccionHorizontal = HeadingState.HeadingLeft;
                        newAngle *= -1;
                    }
                    else {
                        _movementController.DireccionHorizontal = HeadingState.HeadingRight;
                    }
                    break;

                case AnchorPosition.OnTheGround:
                    //Pongo los valores de dirección
                    _movementController.DireccionVertical = UpDownState.UP;

                    //Designo un nuevo ángulo
                    newAngle = Random.Range(0 + rest, 0 + rest + angleRange);
                    if (xGreater) {
                        _movementController.DireccionHorizontal = HeadingState.HeadingLeft;
                        newAngle *= -1;
                    }
                    else {
                        _movementController.DireccionHorizontal = HeadingState.HeadingRight;
                    }
                    break;

                case AnchorPosition.OnTheLeftWall:
                    //Pongo los valores de dirección
                    _movementController.DireccionHorizontal = HeadingState.HeadingRight;

                    if (yGreater) {
                        _movementController.DireccionVertical = UpDownState.DOWN;
                        //Designo un nuevo ángulo
                        newAngle = Random.Range(90 + rest, 90 + rest + angleRange);
                    }
                    else {
                        _movementController.DireccionVertical = UpDownState.UP;
                        //Designo un nuevo ángulo
                        newAngle = Random.Range(0 + rest, 0 + rest + angleRange);
                    }
                    break;

                case AnchorPosition.OnTheRightWall:
                    //Pongo los valores de dirección
                    _movementController.DireccionHorizontal = HeadingState.HeadingLeft;

                    if (yGreater) {
                        //Designo un nuevo ángulo
                        newAngle = Random.Range(90 + rest, 90 + rest + angleRange);
                        newAngle *= -1;
                        _movementController.DireccionVertical = UpDownState.DOWN;
                    }
                    else {
                        //Designo un nuevo ángulo
                        newAngle = Random.Range(0 + rest, 0 + rest + angleRange);
                        newAngle *= -1;
                        _movementController.DireccionVertical = UpDownState.UP;
                    }
                    break;
            }

			float distanceHitted;
			bool validMove = validateDistance(newAngle, out distanceHitted);

            // A blocked angle is retried on later calls, up to 5 times. The sixth attempt is taken
            // even when blocked. Any accepted move resets the count.
            if (!validMove && _contadorValidacion < 5) {
                _contadorValidacion = _contadorValidacion + 1;
            }
            else {
                _onIdle = false;
                _onSearch = true;
                _contadorValidacion = 0;

                // distanceHitted stays 100 unless a solid collider was hit, so this turn only
                // happens on a real obstacle closer than minDistanceHitValidation.
                if (!validMove && distanceHitted <= minDistanceHitValidation) {
                    float trueAngle = Mathf.Abs(newAngle);
                    float key = 1; //1 = right|+ -1 = left|-
                    if (newAngle < 0) {
                        key = -1;
                    }
                    if (_movementController.CurrentAnchorPosition == AnchorPosition.OnTheCeiling || _movementController.CurrentAnchorPosition == AnchorPosition.OnTheGround) {
                        newAngle *= -1;
                        _movementController.DireccionHorizontal = newAngle < 0 ? HeadingState.HeadingLeft : HeadingState.HeadingRight;
                    }
                    else {
                        if (trueAngle < 90) {
                            // Wall leaps are mirrored about 90 and keep their side: 30 becomes
                            // 150, and -120 becomes -60.
                            newAngle = (90 + (90 - trueAngle)) * key;
                        }
                        else {
                            newAngle = (90 - (trueAngle - 90)) * key;
                        }
                        
                        validateDistance(newAngle, out distanceHitted);
                        if (Mathf.Abs(newAngle) < 90) {
                            _movementController.DireccionVertical = UpDownState.UP;
                        }
                        else {
                            _movementController.DireccionVertical = UpDownState.DOWN;
                        }

                        if (newAngle < 0) {
                            _movementController.DireccionHorizontal = HeadingState.HeadingLeft;
                        }
                        else {
                            _movementController.DireccionHorizontal = HeadingState.HeadingRight;
                        }
                    }
                }

                //Designo el angulo por el que tengo que moverme
                _movementController.SetNewAngle(newAngle);
            }
        }
    }

	/// <summary>
	/// Converts the movement angle (0 up, positive to the right) to a standard angle: 0 gives 90,
	/// 45 gives 45, 135 gives 315, -90 gives 180. Anything else falls to 270, straight down.
	/// </summary>
	private bool validateDistance(float angle, out float distanceHitted){
		//El angulo real en relaidad lo modifico a la escala mia, que mi angulo inicial esta en 90° en la forma Cartesiano
		//No en 360° sexegesimal o 6.28 Radianes correspondiente a Randall
		//Asi que voy a sacar el angulo que debio genera a unir esta posición con la posición que yo tengo
		//Si el ángulo es negativo, le puse 90°
		if (angle <= 0 && angle > -180) {
			angle = Mathf.Abs (angle) + 90;
		}
		
		//Si el angulo es positivo y menor a 90°, le tengo que restar 90°
		else if (angle > 0 && angle <= 90) {
			angle = Mathf.Abs(angle - 90);
		}
		//Si es positivo y mayor a 90°
		else if (angle > 90 && angle <= 180) {
			angle = 360 - (angle - 90);
		}
		
		//De lo contrario le puse 270
		else {
			angle = 270;
		}
		
		bool validMove = false;
		
		//Luego mando un rayo con el valor de distancia del ángulo que estoy tratando de usar
		Vector3 start = _movementController.MyBody.transform.position;
		float x = minDistance * Mathf.Cos (angle * Mathf.Deg2Rad);
		float y = minDistance * Mathf.Sin (angle * Mathf.Deg2Rad);
		
		Vector3 end = start;
		end.x += x;
		end.y += y;
		end = (end - start).normalized;
		// The direction is turned into world space by the body's rotation, so it is relative to
		// how the body is oriented.
		end = _movementController.MyBody.transform.TransformDirection(end);
		
		RaycastHit hit;
        Ray ray = new Ray(start, end);

		distanceHitted = 100f; 
		
		//Y si el rayo no colisiona con nada aceptable, entonces digo que el movimiento es válido
		if (Physics.Raycast (ray, out hit, minDistance)) { //Si el rayo choca con una superficie con la que realmente mantenemos contacto, validamos
			// Triggers and the player do not block a leap.
			if (hit.collider.isTrigger || hit.collider.name == "RandallCC") {//Ignoramos los triggers
				validMove = true;
			}
			else {
				distanceHitted = hit.distance; //De lo contrario si que choco
			}
		}
		else { //Si el rayo no encuentra nada entonces validamos
			validMove = true;
		}

		return validMove;
	}

    /// <summary>
    /// Runs each physics step. While idle and not using the editor angle it tries to pick a leap.
    /// Once the leap ends it idles for a random time.
    /// </summary>
    private IEnumerator Patrullaje() {
        while (true) {
            //Si estoy en espera de movimiento
            if (_onIdle && !UseEditorAngle) {
                prepareToMove(false, 60);
            }

            //Si estoy buscando hacía dónde me voy a mover
            if (_onSearch && !_movementController.DoingMovement) {
                //Entonces entro en estado de idle
                _onIdle = true;
                _onSearch = false;
                _movementController.doIdle(PatroolIdleSecMin, PatroolIdleSecMax);
            }

            yield return new WaitForFixedUpdate();
        }
    }

    private IEnumerator Busqueda() {
        while (true) {
            //Si estoy en espera de movimiento
            if (_onIdle && !UseEditorAngle) {
                // Search aims at the player and uses a wider 80-degree span.
                prepareToMove(true, 80);
            }

            //Si estoy buscando hacía dónde me voy a mover
            if (_onSearch && !_movementController.DoingMovement) {
                //Entonces entro en estado de idle
                _onIdle = true;
                _onSearch = false;
                _movementController.doIdle(SearchIdleSecMin, SearchIdleSecMax);
            }

            yield return new WaitForFixedUpdate();
        }
    }

    /// <summary>
    /// Started only when the player is first seen, so a single timer runs. When it ends,
    /// FixedUpdate looks again on the next step.
    /// </summary>
    private IEnumerator looseSightOnRandall() {
        float seconds = 0;
        while (seconds < secondsToLoseSight) {
            yield return new WaitForFixedUpdate();
            seconds += Time.fixedDeltaTime;
        }

        _randallDetected = false;
    }

    private IEnumerator Explode() {
        float seconds = 0;
        while (seconds < secondsToExplode) {
            yield return new WaitForFixedUpdate();
            seconds += Time.fixedDeltaTime;
        }
        // The object is destroyed only after the gun, if any, reports it has stopped shooting.
        if (useGun) _myGun.ShootWeapon(0f, false);
        while (true) {
            if (!useGun || !_myGun.ShootingGun) {
                Destroy(gameObject);
                break;
            }
            yield return new WaitForFixedUpdate();
        }
    }

    void FixedUpdate() {
        // With autoRun off nothing runs, the explosion included.
        if (!autoRun) {
            return;
        }

        // _gunShot latches. The explosion starts once, and every later step returns early.
        if (_randallDetectedProximity && !_gunShot) {
            StopCoroutine("Busqueda");
            StopCoroutine("Patrullaje");
            StopCoroutine("looseSightOnRandall");

            _movementController.FullStop();
            _gunShot = true;
            StartCoroutine("Explode");
        }

        if (_gunShot) {
            return;
        }

        //Si no he detectado a randall aún, lo busco
        if (!_randallDetected) {
            _randallDetected = _movementController.lookForRandall();
            if (_randallDetected) {
                StartCoroutine("looseSightOnRandall");
            }
        }

        //Si no está haciendo patrullaje, y no encontró a randall haciendo Random Input
        if (!_randallDetected && !HaciendoPatrullaje) {
            HaciendoBusqueda = false;
            HaciendoPatrullaje = true;
            StopCoroutine("Busqueda");
            StartCoroutine("Patrullaje");
        }
        else if (_randallDetected && !HaciendoBusqueda) {
            HaciendoPatrullaje = false;
            HaciendoBusqueda = true;
            StopCoroutine("Patrullaje");
            StartCoroutine("Busqueda");
        }
    }
}
