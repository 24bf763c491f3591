/*
 * Proximity trigger on an enemy that tells the behaviour system, through SetSensor, whether its
 * target overlaps it, passing an attack action chosen from its list. SetProperties copies settings
 * from an assigned profile and stamps the range index into every action. OnEnable resets detection
 * state and finds the controller. The target is normally the player; under mind control it is
 * another enemy of the encounter. An optional interrupt timer turns off combo-interrupt sensors
 * after a set number of physics steps.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BotSensorProximity : MonoBehaviour
{
	public EnemyStateControllerBase botController;

	//Perfil Enemigo
	public PerfilPrefab_SensorAtaque PerfilPrefabAtaque;
	private int _sensorID = 0;
	private sensorTypeEnumeration _sensorType;
	private bool _interrumpirCombo = false;
	private int _framesActivoInterrumpirCombo;
	private bool _desactivarNunca = false;
	private bool _desactivarAlIniciarComportamiento = false;
	private bool _activarAlFinalizarComportamient = false;
	private bool _cancelaComportamientoAnterior = false;
	private List<PerfilAccionAtaque> _accionesAtaque;

	public int SensorID {get { return _sensorID; } private set { _sensorID = value; }}
	public sensorTypeEnumeration SensorType {get { return _sensorType; } set { _sensorType = value; }}
	public bool InterrumpirCombo {get { return _interrumpirCombo; } set { _interrumpirCombo = value; }}
	public int FramesActivoInterrumpirCombo {get { return _framesActivoInterrumpirCombo; } set { _framesActivoInterrumpirCombo = value; }}
	public bool DesactivarNunca {get { return _desactivarNunca; }set { _desactivarNunca = value; }}
	public bool DesactivarAlIniciarComportamiento {get { return _desactivarAlIniciarComportamiento; }set { _desactivarAlIniciarComportamiento = value; }}
	public bool ActivarAlFinalizarComportamiento {get { return _activarAlFinalizarComportamient; }set { _activarAlFinalizarComportamient = value; }}
	public bool CancelaComportamientoAnterior {get { return _cancelaComportamientoAnterior; }set { _cancelaComportamientoAnterior = value; }}
	public List<PerfilAccionAtaque> AccionesAtaque {get { return _accionesAtaque; }set { _accionesAtaque = value; }}

	private bool ExitMessageSent;
	private GameObject DetectedEnemyObject;
	private List<GameObject> DetectedObjects;
	private GameObject objetoDetectado = null;
	private bool sensorActive;
	private HeadingState direccionAtaque;

	void Awake()
	{

	}
	
	public void SetProperties(EnemyStateControllerBase bot)
	{
		botController = bot;
		// This instance id is overwritten below with the range index, so SensorID ends up between
		// 0 and 5.
		_sensorID = transform.GetInstanceID();
		// Without a profile the current field values are kept, but _accionesAtaque must already be
		// set or the loop below throws.
		if (PerfilPrefabAtaque != null)
		{
			_sensorType = PerfilPrefabAtaque.SensorType;
			_desactivarNunca = PerfilPrefabAtaque.DesactivarNunca;
			_desactivarAlIniciarComportamiento = PerfilPrefabAtaque.DesactivarAlIniciarComportamiento;
			_activarAlFinalizarComportamient = PerfilPrefabAtaque.ActivarAlFinalizarComportamiento;
			_cancelaComportamientoAnterior = PerfilPrefabAtaque.CancelaComportamientoAnterior;
			_accionesAtaque = PerfilPrefabAtaque.AccionesAtaque;
			_interrumpirCombo = PerfilPrefabAtaque.InterrumpirCombo;
			_framesActivoInterrumpirCombo = PerfilPrefabAtaque.FramesActivoInterrumpirCombo;
		}
		int SensorType = 0;
		_sensorID = 0;
		// For example, ThirdRange gives Rango and SensorID 2 on every action; types not listed
		// give 0.
		switch (_sensorType)
		{
		case sensorTypeEnumeration.SecondRange: SensorType = 1; break;
		case sensorTypeEnumeration.ThirdRange: SensorType = 2; break;
		case sensorTypeEnumeration.FourthRange: SensorType = 3; break;
		case sensorTypeEnumeration.FifthRange: SensorType = 4; break;
		case sensorTypeEnumeration.SixthRange: SensorType = 5; break;
		}
		_sensorID = SensorType;
		for (int i = 0; i < _accionesAtaque.Count; i++)
		{
			_accionesAtaque[i].Rango = SensorType;
			_accionesAtaque[i].SensorID = _sensorID;
		}
	}

	void OnEnable()
	{
		sensorActive = false;
		ExitMessageSent = false;
		DetectedEnemyObject = null;
		DetectedObjects = new List<GameObject>();
		// The controller is taken from this transform's great-grandparent, replacing whatever
		// SetProperties stored.
		botController = transform.parent.parent.parent.GetComponent<EnemyStateControllerBase>();

		// The timer starts only if InterrumpirCombo is already true when the object becomes
		// enabled.
		if (_interrumpirCombo)
		{
			StartCoroutine("InterruptorTimer");
		}
	}

	void OnDisable()
	{
		// Reporting the sensor as cleared keeps the behaviour from holding a hit from a disabled
		// trigger; stopping coroutines ends any running timer.
		if (botController != null)
		{
			if (botController.BehaviourComponent.enabled)
			{
				botController.BehaviourComponent.SetSensor(_sensorType, false, null);
			}
		}
		else
		{
			Debug.Log("EL controller es nulo !!!!!! " + botController);
		}
		StopAllCoroutines();
	}

	private IEnumerator InterruptorTimer()
	{
		// Counts physics steps: with _framesActivoInterrumpirCombo = 3 it waits three fixed
		// updates before acting, and with 0 or less it acts at once.
		int _currentFrames = 0;
		while(true)
		{
			if(_currentFrames >= _framesActivoInterrumpirCombo)
			{
				break;
			}
			_currentFrames ++;
			yield return new WaitForFixedUpdate();
		}
		StopAllCoroutines();
		// Turns the interruptor off, disables every sensor of the bot marked InterrumpirCombo and
		// re-enables those marked ActivarAlFinalizarComportamiento.
		botController.BehaviourComponent.ActivateInterruptor = false;
		for(int i = 0; i < botController.ProximitySensorCollection.Count; i++)
		{
			BotSensorProximity detectorComponent = botController.ProximitySensorCollection[i];
			if (detectorComponent.InterrumpirCombo)
			{
				detectorComponent.gameObject.SetActive(false);
			}
			else
			{
				if (detectorComponent.ActivarAlFinalizarComportamiento)
				{
					detectorComponent.gameObject.SetActive(true);
				}
			}
		}
		gameObject.SetActive(false);
	}

	void FixedUpdate()
	{
		// Runs only once a controller exists, the enemy is initialised, its behaviour is enabled
		// and the body isn't player controlled.
		if (botController == null)
			return;
		
		if (!botController.EnemigoInicializado)
			return;

		if (!botController.BehaviourComponent.enabled)
			return;

		if (botController.bodyController.PLAYERCONTROLLED)
			return;
		
		// Under mind control the candidates are the other enemies of the encounter, never the
		// bot's own body.
		if (botController.EnemyUnderMindControl)
		{
			if (EncounterController.Instance.currentEncounter == -1)
				return;
			for(int i = 0; i < EncounterController.Instance.enemyCollection.Count; i++)
			{
				GameObject possibleBot = EncounterController.Instance.enemyCollection[i].GetComponent<EnemyStateControllerBase>().bodyController.gameObject;
				if (possibleBot == botController.bodyController.gameObject)
					continue;
				// Only one target is held at a time; while objetoDetectado is set, each pass only
				// checks whether it still overlaps.
				if (objetoDetectado == null)
				{
					if (EncounterController.Instance.ObjectsColliding(gameObject, possibleBot))
					{
						PerfilAccionAtaque accion = getPerfilAccionMovimiento(_accionesAtaque);
						// If no action fits, no target is held, so the search repeats next step.
						if (accion == null)
							return;
						
						accion.ObjetoAtacado = possibleBot;
						objetoDetectado = possibleBot;
						ExitMessageSent = false;
						sensorActive = true;
						if (botController.BehaviourComponent.enabled)
						{
							botController.BehaviourComponent.SetSensor(_sensorType, true, accion);
						}
					}
				}
				else{
					// Clearing objetoDetectado here lets a later enemy in the same loop be picked
					// up in this step.
					if(!EncounterController.Instance.ObjectsColliding(gameObject, objetoDetectado))
					{
						ExitMessageSent = true;
						sensorActive = false;
						if (botController.BehaviourComponent.enabled)
						{
							botController.BehaviourComponent.SetSensor(_sensorType, false, null);
						}
						objetoDetectado = null;
					}
				}
			}
		}
		else
		{
			// The sensor is reported again with a freshly chosen action on every step the overlap
			// lasts; ExitMessageSent makes the cleared report go out once per exit.
			if(EncounterController.Instance.ObjectsColliding(gameObject, EncounterController.Instance.ThePlayerController.gameObject))
			{
				PerfilAccionAtaque accion = getPerfilAccionMovimiento(_accionesAtaque);
				if (accion == null) return;
				
				accion.ObjetoAtacado = EncounterController.Instance.ThePlayerController.gameObject;
				ExitMessageSent = false;
				sensorActive = true;

				if (botController.BehaviourComponent.enabled)
				{
					botController.BehaviourComponent.SetSensor(_sensorType, true, accion);
				}
			}else{
				if(!ExitMessageSent)
				{
					ExitMessageSent = true;
					sensorActive = false;
					if (botController.BehaviourComponent.enabled)
					{
						botController.BehaviourComponent.SetSensor(_sensorType, false, null);
					}
				}
			}
		}
	}
	
	PerfilAccionAtaque getPerfilAccionMovimiento (List<PerfilAccionAtaque> lista)
	{
		// Each action is added at most once, by the first of its reaction flags that matches the
		// player's current state.
		List<PerfilAccionAtaque> _ListaDefinitiva = new List<PerfilAccionAtaque>();

		//Comprueba por prioridad que reaccion es con la que cuenta el personaje, en caso de no reaccionar con ninguna perfil se para un funcionamiento normal y se activa el ataqie normal
		if (lista != null)
		{
			randallCharacterController.State _RandallState = EncounterController.Instance.ThePlayerController.stateRandall;
			for(int i = 0; i < lista.Count; i++)
			{
				if (lista[i].reaccionaCrouch && _RandallState == randallCharacterController.State.Crouch) { _ListaDefinitiva.Add(lista[i]); }
				else if (lista[i].reaccionaDash && _RandallState == randallCharacterController.State.Dash) { _ListaDefinitiva.Add(lista[i]); }
				else if (lista[i].reaccionaFighting && _RandallState == randallCharacterController.State.Fighting) { _ListaDefinitiva.Add(lista[i]); }
				else if (lista[i].reaccionaFightingAir && _RandallState == randallCharacterController.State.FightingAir) { _ListaDefinitiva.Add(lista[i]); }
				else if (lista[i].reaccionaHop && _RandallState == randallCharacterController.State.Hop) { _ListaDefinitiva.Add(lista[i]); }
				else if (lista[i].reaccionaJump && _RandallState == randallCharacterController.State.jump) { _ListaDefinitiva.Add(lista[i]); }
				else if (lista[i].reaccionaReactionAir && _RandallState == randallCharacterController.State.ReactionAir) { _ListaDefinitiva.Add(lista[i]); }
				else if (lista[i].reaccionaReaction && _RandallState == randallCharacterController.State.Reaction) { _ListaDefinitiva.Add(lista[i]); }
				else if (lista[i].reaccionaRun && _RandallState == randallCharacterController.State.Run) { _ListaDefinitiva.Add(lista[i]); }
				else if (lista[i].reaccionaStand && _RandallState == randallCharacterController.State.Stand) { _ListaDefinitiva.Add(lista[i]); }
			}
			//Comprueba si en la lista se ha puesto alguno que provoque dicha accion
			//Recorremos la lista Definitiva para asegurarnos que se han obviado todos los acciones que reaccionan con el estado actual de Randall

			if (_ListaDefinitiva.Count == 0)
			{
				//Si esta lista se encuentra Vacia es que no se ha establecido en ninguna accion una reaccion ante el estado de Randall
				//Por ello se procede a añadir todos los movimientos que no han sido selvccionados para reaccionar ya que no se ha establecido ninguna reaccion en ninguna accion
				//Y se ejecuta la accion con el codigo inferior
				for(int i = 0; i < lista.Count; i++)
				{
					// Only actions with no reaction flag set are kept; if every action has some
					// flag but none matches, the list stays empty and null is returned.
					if (!lista[i].reaccionaCrouch && !lista[i].reaccionaDash && !lista[i].reaccionaFighting && !lista[i].reaccionaFightingAir && !lista[i].reaccionaHop && !lista[i].reaccionaJump && !lista[i].reaccionaReactionAir && !lista[i].reaccionaReaction && !lista[i].reaccionaRun && !lista[i].reaccionaStand)
					{
						_ListaDefinitiva.Add(lista[i]);
					}
				}	
			}
		}

		//MAGIA DE RANDOM POR PORCENTAJE//
		int Porcentaje = 0;
		// Weighted pick: the weights are summed, then a random integer from 0 up to, but
		// excluding, the total is compared against running sums.
		for (int i = 0; i < _ListaDefinitiva.Count; i++)
		{
			Porcentaje += _ListaDefinitiva[i].PorcentajeSeleccion;
		}
		var NumeroRandom = UnityEngine.Random.Range(0, Porcentaje);
		Porcentaje = 0;
		PerfilAccionAtaque Elegido = null;
		for (int i = 0; i < _ListaDefinitiva.Count; i++)
		{
			Porcentaje += _ListaDefinitiva[i].PorcentajeSeleccion;
			// With weights 30 and 70 the total is 100; a roll of 0 to 30 picks the first and 31 to
			// 99 the second. If all weights are 0, the roll is 0 and the first action is picked.
			if (NumeroRandom <= Porcentaje) 
			{
				Elegido = _ListaDefinitiva[i];
				break;
			}
		}
		return Elegido;
	}
}
