/*
 * Serializable data that describes encounter waves. A tree holds an ordered list of waves, a
 * next-wave index and a gate flag. Each wave names an object to enable, its start conditions and
 * its enemy entries. Each enemy entry carries spawn, awareness and profile settings. Apart from
 * property access, the only logic is that an enemy entry keeps a list of observers and hands a
 * spawned enemy to each of them through NotifyObservers.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

[System.Serializable]
public class EncounterWaveTree {
	public int _waveTreeID;
	/// <summary>
	/// Private, so it starts at 0 and other code can only change it through NextWave.
	/// </summary>
	private int _nextWave;
	public List<EncounterWaveObject> EncounterWave;
	/// <summary>
	/// Defaults to true, and only the CanCallNextWave setter ever changes it.
	/// </summary>
	private bool _canCallNextWave = true;
	
	public int WaveTreeID{
		get{return _waveTreeID;}
		set{_waveTreeID = value;}
	}
	
	public bool CanCallNextWave{
		get{return _canCallNextWave;}
		set{_canCallNextWave = value;}
	}
	
	public int NextWave{
		get{return _nextWave;}
		set{_nextWave = value;}
	}
	
}

[System.Serializable]
public class EncounterWaveObject{
	private bool _isCollapsed;
	private bool _waveCalledAtLeastOnce;
	
	public GameObject ObjectToEnable;
	public int MaxEnemyOnSceneToStartWave;
	public float SecondsDelayToStartWave;
	public bool InfiniteWave = false;
	public List<EnemyInWaveObject> EnemyList;
	
	public bool IsCollapsed {
		get{return _isCollapsed;}
		set{_isCollapsed = value;}
	}
	
	public bool WaveCalledAtLeastOnce {
		get{return _waveCalledAtLeastOnce;}
		set{_waveCalledAtLeastOnce = value;}
	}
}

[System.Serializable]
public class EnemyInWaveObject {
	private bool _isCollapsed;
	private float _distanceOutsideEncounter = 20.0f;
	private AwarenessLevel _startingStateOriginal = AwarenessLevel.OutsideEncounter;
		
	public float SecondsDelayToShow = 0.0f;
    public bool ShowTeleporterEffect = true;
    public bool MareoMentalPermanente = false;
    public bool StartAwareOfRandall = false;
    public bool DieDirectlyNoMindControl = false;
    public bool MoveToSpawnPoint = false; //This means the enemy AI won't be triggered from the action point
	public PerfilPrefab_Busqueda _searchProfileAfterFirstContact; //Add a new search profile for when is just starting and goes from Outside Encounter to Alert
	public PerfilPrefab_Patrullaje PerfilPrefabPatrullaje;

	public PerfilPrefab_Busqueda PerfilPrefabBusqueda;
	public List<ObjetoPerfilAtaque> ColeccionPerfiles;
	public HeadingState StartingHeading = HeadingState.HeadingLeft;
	public EnemyClass MyClass;
	/// <summary>
	/// This field is private and has no SerializeField, as are the other private fields here, so
	/// Unity does not save it with the asset. It returns to its default when deserialized and is
	/// reached only through its property.
	/// </summary>
	private EnemyInEncounterWaveType _spawnType;
	private GameObject _enemyToSpawn;
	public float StartingHealth;
	public float DistanceOutsideEncounter{
		get{return _distanceOutsideEncounter;}
		set{_distanceOutsideEncounter = value;}
	}
	
	private bool _spawnOutsideEncounter;
	public Transform SpawnPoint;
	public AwarenessLevel StartingState;
	
	public AwarenessLevel StartingStateOriginal {
		get{return _startingStateOriginal;}
		set{_startingStateOriginal = value;}
	}
		
	public bool IsCollapsed {
		get {return _isCollapsed;}
		set {_isCollapsed = value;}
	}
	public EnemyInEncounterWaveType SpawnType {
		get{return _spawnType;}
		set{_spawnType = value;}
	}
	
	public GameObject EnemyToSpawn {
		get{return _enemyToSpawn;}
		set{_enemyToSpawn = value;}
	}
	public bool SpawnOutsideEncounter {
		get{return _spawnOutsideEncounter;}
		set{_spawnOutsideEncounter = value;}
	}
	
	/// <summary>
	/// AddObserver never checks for duplicates and nothing here removes observers, so registering
	/// the same observer twice makes it receive every notification twice.
	/// </summary>
	private List<EnemyInWaveObjectObserver> observers = new List<EnemyInWaveObjectObserver>();
 
    public void AddObserver(EnemyInWaveObjectObserver observer)
    {
        this.observers.Add(observer);
    }
	
    /// <summary>
    /// Calls OnEnemySpawned on each registered observer in the order they were added, and does
    /// nothing when none are registered. An observer that adds another observer during this loop
    /// changes the list mid-enumeration, which throws.
    /// </summary>
    public void NotifyObservers(EnemyStateControllerBase enemy)
    {
        foreach (var observer in observers)
        {
            observer.OnEnemySpawned(enemy);
        }
    }
}
