/*
 * Holds attack profiles and, when triggered, pushes them onto the enemies of the current
 * encounter. At start it writes a range index, derived from each profile's sensor type, into every
 * attack action of both profile lists. Each physics step it fires when the player overlaps it (if
 * ActivarAlContacto is set) or when the current encounter object reports RandallAtacado or
 * RandallVisto with the matching toggle on. Firing goes through every enemy in the encounter. Each
 * prefab profile that lists the enemy's class updates that enemy's behaviour, then either rebuilds
 * or overwrites the proximity sensor of the same type. The component finally deactivates its own
 * object.
 */
using UnityEngine;
using System.Collections.Generic;

public class BotSensorExterno : MonoBehaviour 
{
	public List<BotSensorExterno> ListaActivarAlReaccionar;
	public List<BotSensorExterno> ListaDesactivarAlReaccionar;
	public List<PerfilPrefab_SearchAndAttack> Perfiles_Prefab;
	public List<SearchAndAttackObject> Perfiles;
	public bool ActivarAlContacto = false;
	public bool ActivarRandallAtacado = false;
	public bool ActivarRandallVisto = false;
	public bool _enabledOnStart = true;

	public bool EnabledOnStart 
	{
	    get { return _enabledOnStart; }
	    set { _enabledOnStart = value; }
	}

	void Start () 
	{
		//Convertimos el SensorType en Rango
		for (int i = 0; i < Perfiles_Prefab.Count; i++)
		{
			for (int j = 0; j < Perfiles_Prefab[i].ColeccionPerfiles.Count; j++)
			{
				// Maps the sensor type to a range index: SecondRange gives 1 up to SixthRange 5,
				// and any type not listed keeps 0; for example, a FourthRange profile stamps Rango
				// = 3 on each of its actions.
				int SensorType = 0;
				switch (Perfiles_Prefab[i].ColeccionPerfiles[j].PerfilAtaque.SensorType)
				{
				case sensorTypeEnumeration.SecondRange: SensorType = 1; break;
				case sensorTypeEnumeration.ThirdRange: SensorType = 2; break;
				case sensorTypeEnumeration.FourthRange: SensorType = 3; break;
				case sensorTypeEnumeration.FifthRange: SensorType = 4; break;
				case sensorTypeEnumeration.SixthRange: SensorType = 5; break;
				}

				for (int h = 0; h < Perfiles_Prefab[i].ColeccionPerfiles[j].PerfilAtaque.AccionesAtaque.Count; h++)
				{
					// Assigning through the list indexer changes the action object itself, so
					// every holder of a reference to that action sees the new Rango.
					Perfiles_Prefab[i].ColeccionPerfiles[j].PerfilAtaque.AccionesAtaque[h].Rango = SensorType;
				}
			}
		}
		// Same conversion for the profiles held directly on this component; the trigger below
		// reads only the prefab profiles.
		for (int i = 0; i < Perfiles.Count; i++)
		{
			for (int j = 0; j < Perfiles[i].ColeccionPerfiles.Count; j++)
			{
				int SensorType = 0;
				switch (Perfiles[i].ColeccionPerfiles[j].PerfilAtaque.SensorType)
				{
				case sensorTypeEnumeration.SecondRange: SensorType = 1; break;
				case sensorTypeEnumeration.ThirdRange: SensorType = 2; break;
				case sensorTypeEnumeration.FourthRange: SensorType = 3; break;
				case sensorTypeEnumeration.FifthRange: SensorType = 4; break;
				case sensorTypeEnumeration.SixthRange: SensorType = 5; break;
				}

				for (int h = 0; h < Perfiles[i].ColeccionPerfiles[j].PerfilAtaque.AccionesAtaque.Count; h++)
				{
					Perfiles[i].ColeccionPerfiles[j].PerfilAtaque.AccionesAtaque[h].Rango = SensorType;
				}
			}
		}
	}

	private void OnEnable()
	{
	}

	void FixedUpdate () 
	{
		if(ActivarAlContacto)
		{
			if(EncounterController.Instance.ObjectsColliding(gameObject, EncounterController.Instance.ThePlayerController.gameObject))
			{
				ActivaTrigger();
			}
		}
		// Both encounter flags are read only while an encounter object is current; each enabled
		// condition that holds calls ActivaTrigger.
		if(EncounterController.Instance.currentEncounterObject != null)
		{
			if(ActivarRandallAtacado && EncounterController.Instance.currentEncounterObject.RandallAtacado)
			{
				ActivaTrigger();
			}
			if(ActivarRandallVisto && EncounterController.Instance.currentEncounterObject.RandallVisto)
			{
				ActivaTrigger();
			}
		}
	}

	void ActivaTrigger()
	{
		EncounterObject encounter = null;
		// Without a current encounter object no profile is applied, but the component still
		// deactivates at the end.
		if(EncounterController.Instance.currentEncounterObject != null)
		{
			encounter = EncounterController.Instance.currentEncounterObject;
			for(int i = 0; i < EncounterController.Instance.enemyCollection.Count; i++)
			{
				// The class check below compares this controller's class against each prefab
				// profile's affected enemy types.
				EnemyStateControllerBase botController = EncounterController.Instance.enemyCollection[i].GetComponent<EnemyStateControllerBase>();
				BehaviourSystem botBehaviour = EncounterController.Instance.enemyCollection[i].GetComponent<BehaviourSystem>();
				for(int j = 0; j < Perfiles_Prefab.Count; j++)
				{
					foreach(EnemyClass tipo in Perfiles_Prefab[j].TipoDeEnemigosAfectados)
					{
						if(botController.MyClass == tipo)
						{
							// The matched profile's BUSQUEDA and PATRULLAJE settings go to the
							// enemy's behaviour before its sensors are changed.
							botBehaviour.UpdateProperties(Perfiles_Prefab[j].BUSQUEDA, Perfiles_Prefab[j].PATRULLAJE, false);
							foreach(ObjetoPerfilAtaque p in Perfiles_Prefab[j].ColeccionPerfiles)
							{
								// Rebuild path: drops an existing sensor of the same type, then
								// builds a fresh trigger object under the enemy's sensor anchor.
								if(p.CrearYSobreescribirTrigger)
								{
									for(int k = 0; k < botController.ProximitySensorCollection.Count; k++)
									{
										if(botController.ProximitySensorCollection[k].SensorType == p.PerfilAtaque.SensorType)
										{
											Destroy(botController.ProximitySensorCollection[k].gameObject);
											// RemoveAt right after Destroy keeps the destroyed
											// entry out of the collection; the break means only
											// the first sensor of that type is replaced.
											botController.ProximitySensorCollection.RemoveAt(k);
											break;
										}
									}
									GameObject TriggerProximity = new GameObject();
									TriggerProximity.transform.parent = botController.SensorAnchor;
									TriggerProximity.name = p.PerfilAtaque.SensorType.ToString();
									// Position and scale are rewritten in the profile itself, with
									// a fixed depth of -0.6 and a z scale of 1, so the stored
									// profile keeps those values afterwards.
									p.TriggerPosition = new Vector3(p.TriggerPosition.x, p.TriggerPosition.y, -0.6f);
									TriggerProximity.transform.localPosition = p.TriggerPosition;
									p.TriggerScale = new Vector3(p.TriggerScale.x, p.TriggerScale.y, 1.0f);
									TriggerProximity.transform.localScale = p.TriggerScale;
									TriggerProximity.AddComponent<Rigidbody>();
									TriggerProximity.GetComponent<Rigidbody>().useGravity = false;
									TriggerProximity.GetComponent<Rigidbody>().isKinematic = false;
									// The box is 1 by 1 by 0.5 in local units, so its world size
									// comes from TriggerScale; the Rigidbody is non-kinematic with
									// gravity off.
									Vector3 size = new Vector3(1.0f, 1.0f, 0.5f);
									TriggerProximity.AddComponent<BoxCollider>();
									TriggerProximity.GetComponent<BoxCollider>().size = size;
									TriggerProximity.GetComponent<BoxCollider>().isTrigger = true;
									// The new object is already active, so the sensor's OnEnable
									// runs inside AddComponent, before the assignments below. That
									// OnEnable looks up the controller three parents above the
									// trigger, which is the sensor anchor's grandparent.
									TriggerProximity.AddComponent<BotSensorProximity>();
									BotSensorProximity sensor = TriggerProximity.GetComponent<BotSensorProximity>();
									sensor.AccionesAtaque = p.PerfilAtaque.AccionesAtaque;
									sensor.InterrumpirCombo = p.PerfilAtaque.InterrumpirCombo;
									sensor.ActivarAlFinalizarComportamiento = p.PerfilAtaque.ActivarAlFinalizarComportamiento;
									sensor.CancelaComportamientoAnterior = p.PerfilAtaque.CancelaComportamientoAnterior;
									sensor.DesactivarAlIniciarComportamiento = p.PerfilAtaque.DesactivarAlIniciarComportamiento;
									sensor.SensorType = p.PerfilAtaque.SensorType;
									botController.ProximitySensorCollection.Add(sensor);
									TriggerProximity.SetActive(true);
								}
								else
								{
									// Overwrite path: the first existing sensor of the same type
									// takes the profile's action list and flags in place; if no
									// sensor has that type, nothing changes.
									for(int k = 0; k < botController.ProximitySensorCollection.Count; k++)
									{
										if(botController.ProximitySensorCollection[k].SensorType == p.PerfilAtaque.SensorType)
										{
											botController.ProximitySensorCollection[k].AccionesAtaque = p.PerfilAtaque.AccionesAtaque;
											botController.ProximitySensorCollection[k].InterrumpirCombo = p.PerfilAtaque.InterrumpirCombo;
											botController.ProximitySensorCollection[k].ActivarAlFinalizarComportamiento = p.PerfilAtaque.ActivarAlFinalizarComportamiento;
											botController.ProximitySensorCollection[k].CancelaComportamientoAnterior = p.PerfilAtaque.CancelaComportamientoAnterior;
											botController.ProximitySensorCollection[k].DesactivarAlIniciarComportamiento = p.PerfilAtaque.DesactivarAlIniciarComportamiento;
											botController.ProximitySensorCollection[k].SensorType = p.PerfilAtaque.SensorType;
											break;
										}
									}
								}
							}
						}
					}
				}
			}
		}
		// Deactivating the object stops FixedUpdate, so the reaction is applied once per enabling.
		GetComponent<BotSensorExterno>().gameObject.SetActive(false);
	}
}
