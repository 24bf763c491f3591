/*
 * Holds the scene's single encounter controller: it finds the player in Awake, then MainStart
 * preloads pooled enemies and projectiles over several frames and reports progress to
 * MainSceneController. After that it numbers the tagged encounters and copies saved character data
 * onto the player. During play, startEncounter and endEncounter or resetEncounter manage one
 * active encounter at a time, using currentEncounter == -1 to mean none. Enemies move between the
 * pool, enemyCollection and the controlled list through GetEnemy, MoveEnemy* and
 * ReturnEnemyToPool. The class also provides player-relative position queries, eased time-scale
 * coroutines, projectile shooting, shop rules and the bridge to RandallGame.Instance.CharData.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using psai.net;

/// <summary>
/// Other scripts reach this component through the static Instance field set in Awake, so each scene
/// should contain only one.
/// </summary>
public class EncounterController : MonoBehaviour 
{
	//CAMERA MANAGER
	private AgitarCamara _cameraShakeController;
	/// <summary>
	/// Start finds this by scanning child transforms for the name "ProjectileSpawner". If several
	/// match, the last one wins; if none match, it stays null.
	/// </summary>
	private ProjectileSpawner _myProjectileSpawner;
	//PISTA DE ENCUENTROS
	public List<EnemyStateControllerBase> _enemyPoolCollection;//LISTA DE ENEMIGOS
	/// <summary>
	/// Scratch slot that both MainStart and GetEnemy overwrite. GetEnemyForCloning declares its own
	/// local of the same name instead.
	/// </summary>
	private GameObject enemy;
	// PISTA DE CARGAR CHANGOS POR ANCHOR
	List<ProjectileController> _projectilePoolCollection;
	private GameObject projectile;
	// ENEMIGO DENTRO DE UN ENCUENTRO
	private GameObject _activeEnemyAnchor;
	// VARIABLE PARA SABER QUE ACCION SE REALIZO (IRON FIST)	
	private RandallAction _lastRandallAction;
	/// <summary>
	/// MainStart resets this to AttackClass.NoAttack after preloading.
	/// </summary>
	private AttackClass 	  _lastRandallAttack;
	// RANDALL PLAYER	
	private GameObject thePlayer;
	/// <summary>
	/// Awake first sets this to any RandallCC-tagged object. It is then replaced by the first
	/// RandallCC object that has a randallCharacterController.
	/// </summary>
	private GameObject thePlayerCC;
	/// <summary>
	/// Start and MainStart use this without a null check, so Awake or SetPlayerController must have
	/// set it before Start runs.
	/// </summary>
	private randallCharacterController _thePlayerController;
	// ENEMIGO BAJO CONTROL DEL JUGADOR
	private EnemyStateControllerBase _theEnemyController;
	// RANDALL OCULTO
	private GameObject thePlayerHidden;
	private GameObject thePlayerHiddenCC;

	/// <summary>
	/// InitAllEncounterStatus fills this list, and each entry's EncounterId equals its position at
	/// the time it was added. startEncounter and resetEncounter search the list by that id.
	/// </summary>
	public List<GameObject> EncounterCollection;	//CONTROLAR TODAS LAS POOL DE LOS ENCOUNTERS
	public List<string> ObjectsToAvoidOnBackMovement;	
	
	/// <summary>
	/// Non-null only while an encounter is running. It is set in startEncounter and cleared by
	/// endEncounter or resetEncounter, and the position helpers check it before using
	/// useTransformPoint.
	/// </summary>
	public EncounterObject _currentEncounterObject;
	/// <summary>
	/// These two flags are computed once in startEncounter and are not updated while the encounter
	/// runs.
	/// </summary>
	private bool _moreThanOnePlatformLevel;
	private bool _moreThanOneShortcutLevel;

	/// <summary>
	/// When true, getPlayerCurrentPlatform reads the platform from the EnemyStateControllerBase on
	/// the player body instead of from the player controller.
	/// </summary>
	public bool POSESION;
	private EnemyStateControllerBase mindControlledEnemy;
	
	//pools anchors
	private Transform poolAnchor_Projectile, poolAnchor_Enemies;

	/// <summary>
	/// Assigned in Awake; if a second controller wakes, it overwrites the first.
	/// </summary>
	public static EncounterController Instance;
	/// <summary>
	/// Captured in Awake from RenderSettings before anything else can change the ambient light.
	/// </summary>
	[HideInInspector] public Color InitialAmbientColor;

	private bool showEnemyControlWindow;
	private EnemyStateControllerBase enemyObjForWin;
	public bool EnemyControlWindow;
	private bool pressLT;
	private bool pressRT;
	private float timeUpLT;
	private float timeUpRT;

	public RemunerationManager remunerationManager;
	public Wallet randallWallet;

	/// <summary>
	/// Chooses MainStart's branch: instantiate enemies from Resources using EnemyRequestList, or
	/// prepare the pool already assigned in the inspector.
	/// </summary>
	public bool usarCargaDesdeRecursos;
	/// <summary>
	/// Added as a component only near the end of MainStart. scaleTimeInit and scaleTimeEnd call it,
	/// so they must not start before MainStart has reached that point.
	/// </summary>
	private easeEquations easeTypes;

	/// <summary>
	/// runningScaleTime stays true from the start of scaleTimeInit until the time scale has
	/// settled. The In and Out flags mark which of the two phases is running.
	/// </summary>
	public bool runningScaleTime;
	public bool runningScaleTimeIn;
	public bool runningScaleTimeOut;

	/// <summary>
	/// Update rebuilds this list from scratch every frame.
	/// </summary>
	private List<EnemyStateControllerBase> realEnemiesForControl;
	/// <summary>
	/// Counts qualifying calls to incrementConditionToKill, and goes back to 0 after every third
	/// one.
	/// </summary>
	private int condicion;

	/// <summary>
	/// Pairs of enemy class and quantity that MainStart instantiates when loading from Resources.
	/// BuildEnemyRequestList can regenerate it from the encounters in the scene.
	/// </summary>
	public List<PreloadedEnemy> EnemyRequestList = new List<PreloadedEnemy>();
	public List<PreloadedProjectile> ProjectileRequestList = new List<PreloadedProjectile>();

	public float SegundosDeMareo = 5f;
	/// <summary>
	/// Exposed read-only through MindControlArea.
	/// </summary>
	public float _mindControlArea = 30f;

	public string PLATFORMTAG = "Platform";
	public string SHORTCUTTAG = "Shortcut";
	public string RANDALLTAG = "RandallHitArea";

	/// <summary>
	/// -1 means no encounter is active. startEncounter ignores calls while this is set, and
	/// endEncounter does nothing while it is -1.
	/// </summary>
	public int currentEncounter = -1;
	private int enemyWithWindowControlID = -1;
	private int idListControlled = -1;
	
	#region GETTERS SETTERS
	/// <summary>
	/// Reflects the value cached in startEncounter, not the encounter's current platforms.
	/// </summary>
	public bool moreThanOnePlatformLevel
	{
		get { return _moreThanOnePlatformLevel; }
	}
	public bool moreThanOneShortcutLevel
	{
		get { return _moreThanOneShortcutLevel; }
	}
	
	public AgitarCamara CameraShakeController
	{
		get { return _cameraShakeController; }
		set { _cameraShakeController = value; }
	}
	public ProjectileSpawner MyProjectileSpawner
	{
		get { return _myProjectileSpawner; }
	}

	public List<EnemyStateControllerBase> EnemyPoolCollection
	{
		get { return _enemyPoolCollection; }
		set { _enemyPoolCollection = value; }
	}
	
	public List<ProjectileController> ProjectilePoolCollection
	{
		get { return _projectilePoolCollection; }
		set { _projectilePoolCollection = value; }
	}

	/// <summary>
	/// The backing fields for this and the following list properties are declared in the Enemy
	/// Spawn region further down.
	/// </summary>
	public List<GameObject> ProjectileCollection
	{
		get { return _projectileCollection; }
		set { _projectileCollection = value; }
	}

	public List<GameObject> EnemiesOutsideEncounterCollection
	{
		get { return _enemiesOutsideEncounterCollection; }
		set { _enemiesOutsideEncounterCollection = value; }
	}

	public List<GameObject> ControlledEnemyCollection
	{
		get { return _controlledEnemyCollection; }
		set { _controlledEnemyCollection = value; }
	}
	
	public List<GameObject> enemyCollection
	{
		get { return _enemyCollection; }
		set { _enemyCollection = value; }
	}

	public List<randallCharacterController> EnemyControllerCollection
	{
		get { return _enemyControllerCollection; }
		set { _enemyControllerCollection = value; }
	}
		
	public GameObject ActiveEnemyAnchor
	{
		get { return _activeEnemyAnchor; }
		set { _activeEnemyAnchor = value; }
	}
		
	public RandallAction LastRandallAction
	{
		get { return _lastRandallAction; }
		set { _lastRandallAction = value; }
	}
	
	public AttackClass LastRandallAttack
	{
		get { return _lastRandallAttack; }
		set { _lastRandallAttack = value; }
	}

	public float MindControlArea
	{
		get { return _mindControlArea; }
	}
	
	public GameObject ThePlayerBody
	{
		get { return thePlayer; }
	}
	
	public randallCharacterController ThePlayerController
	{
		get { return _thePlayerController; }
	}
	
	public EnemyStateControllerBase TheEnemyController
	{
		get { return _theEnemyController; }
		set { _theEnemyController = value; }
	}

	public EncounterObject currentEncounterObject
	{
		get { return _currentEncounterObject; }
	}

	#endregion


	/// <summary>
	/// Replaces the controller that Awake found. thePlayer and thePlayerCC keep their values.
	/// </summary>
	public void SetPlayerController(randallCharacterController _thePlayerController)
	{
		this._thePlayerController = _thePlayerController;
	}

	/// <summary>
	/// Runs before the Start of objects loaded with the scene, so Instance and the player
	/// references are ready when their Start methods run.
	/// </summary>
	void Awake()
	{
		Instance = this;

		InitialAmbientColor = RenderSettings.ambientLight;
		thePlayer = GameObject.FindGameObjectWithTag("Randall");
		thePlayerCC = GameObject.FindGameObjectWithTag("RandallCC");

		// Several objects can carry the RandallCC tag, so the loop takes the first one that has a
		// randallCharacterController. If none has one, the values set earlier stay as they are.
		GameObject[] CCs = GameObject.FindGameObjectsWithTag("RandallCC");

		for(int i=0; i<CCs.Length; i++)
		{
			if( CCs[i].GetComponent<randallCharacterController>() != null )
			{
				thePlayerCC = CCs[i];
				_thePlayerController = CCs[i].GetComponent<randallCharacterController>();
				break;
			}
		}
	}

	/// <summary>
	/// For each enemy class, the request is the largest count found in any single wave, not the
	/// total over all waves, because pooled enemies can be reused from wave to wave. For example,
	/// one wave with 3 EnemigoNovato and another with 5 gives a request of 5. Extra minimums come
	/// from AddEnemiesToLoadBasedOnClass.
	/// </summary>
	void BuildEnemyRequestList()
	{
		Dictionary<EnemyClass, int> EnemyDictionary = new Dictionary<EnemyClass, int>();

		EncounterObject[] AllEncounterList = FindObjectsOfType<EncounterObject>();
		int AllWavesCounter = 0;
		int SoloEnemiesCounter = 0;

		EncounterWaveTree WaveTree;
		EncounterWaveObject WaveObject;
		for(int i=0; i<AllEncounterList.Length; i++)
		{
			for(int j=0; j<AllEncounterList[i].EncounterWaveTree.Count; j++)
			{
				WaveTree = AllEncounterList[i].EncounterWaveTree[j];
				for(int k=0; k<WaveTree.EncounterWave.Count; k++)
				{
					WaveObject = WaveTree.EncounterWave[k];
					LoadFromWave(WaveObject, ref EnemyDictionary);
					AllWavesCounter += 1;
				}

			}
		}

		EnemyRequestList = new List<PreloadedEnemy>();
		PreloadedEnemy _preloaded;

		foreach(KeyValuePair<EnemyClass, int> entry in EnemyDictionary)
		{
			_preloaded = new PreloadedEnemy();
			_preloaded.RequestedClass = entry.Key;
			_preloaded.Quantity = entry.Value;
			EnemyRequestList.Add(_preloaded);
			SoloEnemiesCounter += 1;
		}
	}

	/// <summary>
	/// Some classes raise the minimum count of other classes to 10. For example, a wave containing
	/// EnemigoWarden guarantees at least 10 EnemigoChango. Because it uses
	/// SetBiggerValueToLoadDictionary, a larger count that is already present is kept.
	/// </summary>
	void AddEnemiesToLoadBasedOnClass(EnemyClass enemyC, ref Dictionary<EnemyClass, int> EnemyDictionary)
	{
		switch(enemyC)
		{
			case EnemyClass.EnemigoWarden:
				SetBiggerValueToLoadDictionary(EnemyClass.EnemigoChango, 10, ref EnemyDictionary);
				break;
			case EnemyClass.EnemigoMinoBoss:
				SetBiggerValueToLoadDictionary(EnemyClass.EnemigoChango, 10, ref EnemyDictionary);
				SetBiggerValueToLoadDictionary(EnemyClass.EnemigoChango_Proyectil, 10, ref EnemyDictionary);
				SetBiggerValueToLoadDictionary(EnemyClass.EnemigoNovato, 10, ref EnemyDictionary);
				break;
			case EnemyClass.EnemigoRandallViejo:
				SetBiggerValueToLoadDictionary(EnemyClass.EnemigoChango, 10, ref EnemyDictionary);
				SetBiggerValueToLoadDictionary(EnemyClass.EnemigoNovato, 10, ref EnemyDictionary);
				break;
				
			default:
			break;
		}
	}

	/// <summary>
	/// Adds to the count, or creates it; used to tally one wave's enemies.
	/// </summary>
	void AddToLoadDictionary(EnemyClass enemyC, int amount, ref Dictionary<EnemyClass, int> EnemyDictionary)
	{
		if(EnemyDictionary.ContainsKey(enemyC))
		{
			EnemyDictionary[enemyC] += amount;
		}
		else
		{
			EnemyDictionary.Add(enemyC, amount);
		}
	}

	/// <summary>
	/// Keeps the larger of the current count and amount. With 4 stored, an amount of 10 sets it to
	/// 10; with 12 stored, it stays 12; a missing key is added with amount.
	/// </summary>
	void SetBiggerValueToLoadDictionary(EnemyClass enemyC, int amount, ref Dictionary<EnemyClass, int> EnemyDictionary)
	{
		if(EnemyDictionary.ContainsKey(enemyC))
		{
			if(EnemyDictionary[enemyC] < amount)
				EnemyDictionary[enemyC] = amount;
		}
		else
		{
			EnemyDictionary.Add(enemyC, amount);
		}
	}

	/// <summary>
	/// First counts this wave on its own, for example [Chango, Chango, Novato] becomes {Chango:2,
	/// Novato:1}. It then merges those counts into the scene-wide dictionary by maximum, not by
	/// sum.
	/// </summary>
	void LoadFromWave(EncounterWaveObject waveObject, ref Dictionary<EnemyClass, int> EnemyDictionary)
	{
		Dictionary<EnemyClass, int> WaveDictionary = new Dictionary<EnemyClass, int>();
		foreach(EnemyInWaveObject _tempEnemyObject in waveObject.EnemyList)
		{
			AddToLoadDictionary(_tempEnemyObject.MyClass, 1, ref WaveDictionary);
		}

		foreach(KeyValuePair<EnemyClass, int> entry in WaveDictionary)
		{
			SetBiggerValueToLoadDictionary(entry.Key, entry.Value, ref EnemyDictionary);
			// Runs once for each distinct class in the wave, not once for each enemy.
			AddEnemiesToLoadBasedOnClass(entry.Key, ref EnemyDictionary);
		}
	}


	// Use this for initialization
	void Start()
	{
		// GetComponentsInChildren also returns this object's own transform.
		Transform[] fireTransforms = this.transform.GetComponentsInChildren<Transform>();

		foreach (Transform t in fireTransforms) 
		{
			if(t.name=="ProjectileSpawner")_myProjectileSpawner = t.gameObject.GetComponent<ProjectileSpawner>();
		}

		//Disparador de temblor de camara
		_cameraShakeController = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<AgitarCamara>();
		
		// DINERO DE MR RANDALL
		remunerationManager = new RemunerationManager();
		// Credits start at zero here; LoadDataFromGameInstance later restores the saved amount
		// through remunerationManager.
		randallWallet = new Wallet(0f);

		Debug.Log(_thePlayerController);
		// Needs _thePlayerController from Awake or SetPlayerController, otherwise this line
		// throws.
		_thePlayerController.LifeGauge.LoadSavedValues(null);


		/*********************************************
		
		CAJA PARA SIMULAR EL PISO DE LOS ENEMIGOS
		
		**********************************************/
		GameObject DummyFloorForEnemies = new GameObject();
		// The box is 1 unit tall and centred at local y -0.5, so its top face lies at this
		// controller's local y 0. It is 30 units wide along x.
		DummyFloorForEnemies.name = "PisoEnemigos";
		DummyFloorForEnemies.layer = LayerMask.NameToLayer("Oculto");
		DummyFloorForEnemies.AddComponent<BoxCollider>();
		DummyFloorForEnemies.transform.parent = this.transform;
		DummyFloorForEnemies.transform.localPosition = new Vector3(0,-0.5f,0);
		DummyFloorForEnemies.transform.localScale = new Vector3(30,1,1);

		// Pooled objects are parented under these two anchors, and the return-to-pool methods
		// parent them back here.
		GameObject anchor = new GameObject();
		anchor.name = "anchorProyectiles";
		anchor.transform.parent = this.transform;
		anchor.transform.localPosition = new Vector3(0,0,0);
		GameObject anchor_2 = new GameObject();
		
		poolAnchor_Projectile = anchor.transform;

		anchor_2.name = "anchorEnemigos";
		anchor_2.transform.parent = this.transform;
		anchor_2.transform.localPosition = new Vector3(0,0,0);
		poolAnchor_Enemies = anchor_2.transform;

		// Loading is spread over many frames by the coroutine, so Start returns at once and the
		// pools are not ready yet.
		StartCoroutine(MainStart());
	}

	IEnumerator MainStart()
	{
		int numberOfWaits = 0;
		int allLoops = 0;
		float _secondsTotal = 0;
		if(usarCargaDesdeRecursos)
		{
			_enemyPoolCollection = new List<EnemyStateControllerBase>();
		}

		Vector3 pos = transform.position; 
		
		// WaitForSeconds uses scaled time, so this delay of three fixed steps changes if
		// Time.timeScale is not 1.
		yield return new WaitForSeconds(3*Time.fixedDeltaTime);

		List<ResourceRequest> loadedAssets = new List<ResourceRequest>();
		List<string> loadedAssetsNames = new List<string>();

		//ENEMIGOS
		for(int i = 0; i < EnemyRequestList.Count; i++)
		{
			for(int j = 0; j < EnemyRequestList[i].Quantity; j++)
			{
				MainSceneController.TotalOperations += 1;
			}
		}

		//PROYECTILES
		for(int i = 0; i < ProjectileRequestList.Count; i++)
		{
			for(int j = 0; j < ProjectileRequestList[i].Quantity; j++)
			{
				MainSceneController.TotalOperations += 1;
			}
		}

		if(usarCargaDesdeRecursos)
		{
			for(int i = 0; i < EnemyRequestList.Count; i++)
			{
				PreloadedEnemy preloaded = EnemyRequestList[i];

				for(int j = 0; j < preloaded.Quantity; j++)
				{
					float _secondsStart = Time.timeSinceLevelLoad;

					ResourceRequest EnemyRequest;
					// Each prefab is loaded only once. Later units reuse the finished
					// ResourceRequest found by the enum name in loadedAssetsNames. The cache is
					// shared with the projectile loop below, so an enemy class and a projectile
					// class with the same name would share one asset.
					if(!loadedAssetsNames.Contains(preloaded.RequestedClass.ToString()))
					{
						// The Resources path is the enum value's name, so the prefab must sit at
						// the root of a Resources folder with exactly that name.
						EnemyRequest = Resources.LoadAsync(preloaded.RequestedClass.ToString());
						// Yielding on the ResourceRequest pauses the coroutine until the asset has
						// loaded.
						yield return EnemyRequest;
						loadedAssets.Add(EnemyRequest);
						loadedAssetsNames.Add(preloaded.RequestedClass.ToString());
					}
					else
					{
						EnemyRequest = loadedAssets[loadedAssetsNames.IndexOf(preloaded.RequestedClass.ToString())];
					}

					enemy = (GameObject)Object.Instantiate(EnemyRequest.asset, pos, transform.rotation);

					enemy.transform.parent = poolAnchor_Enemies;
															
					_enemyPoolCollection.Add(enemy.GetComponent<EnemyStateControllerBase>());
					EnemyStateControllerBase enemyBot = enemy.GetComponent<EnemyStateControllerBase>();
	
					// The same renaming and audio and culling settings are repeated in GetEnemy's
					// fallback and in ReturnEnemyToPool, so pooled enemies look alike however they
					// entered the pool.
					enemyBot.body.name = "DUMMY";
					enemyBot.bodyController._randall.name = "DUMMY2";
					enemyBot.bodyController.audiosActive = false;
					// Pooled enemies use CullUpdateTransforms; GetEnemyForCloning switches the
					// chosen one to AlwaysAnimate.
					enemyBot.bodyController.anim.cullingMode = AnimatorCullingMode.CullUpdateTransforms;

					// Records the profiles that GetEnemy later restores with
					// resetToOriginalProfiles each time it hands out this enemy.
					enemyBot.BehaviourComponent.setOriginalProfiles();
					
					allLoops += 1;
					MainSceneController.IncreaseCurrentOperations();
					// Waiting one fixed step per unit spreads the instantiation cost over many
					// frames.
					yield return new WaitForSeconds(Time.fixedDeltaTime);
					numberOfWaits ++;

					float _secondsEnd = Time.timeSinceLevelLoad;
					_secondsTotal += (_secondsEnd-_secondsStart);
				}
			}
		}
		else
		{
			// Each enemy assigned in the inspector is switched on, given three fixed updates while
			// active, configured, and switched off again.
			for(int i = 0; i < _enemyPoolCollection.Count; i++)
			{
				float _secondsStart = Time.timeSinceLevelLoad;
				enemy = _enemyPoolCollection[i].gameObject;
				enemy.SetActive(true);
				yield return new WaitForFixedUpdate();
				yield return new WaitForFixedUpdate();
				yield return new WaitForFixedUpdate();
				enemy.transform.parent = poolAnchor_Enemies;

				EnemyStateControllerBase enemyBot = _enemyPoolCollection[i];
				enemyBot.body.name = "DUMMY";
				enemyBot.bodyController._randall.name = "DUMMY2";
				enemyBot.bodyController.audiosActive = false;
				enemyBot.bodyController.anim.cullingMode = AnimatorCullingMode.CullUpdateTransforms;
				// Only this branch moves the enemy to layer 27, setting both LayerCC and the
				// controller object's layer.
				enemyBot.bodyController.LayerCC = 27;
				enemyBot.bodyController.gameObject.layer = 27;
				enemyBot.BehaviourComponent.setOriginalProfiles();
				enemy.SetActive(false);

				
				allLoops += 1;
				MainSceneController.IncreaseCurrentOperations();
				yield return new WaitForSeconds(Time.fixedDeltaTime);
				numberOfWaits ++;
				float _secondsEnd = Time.timeSinceLevelLoad;
				_secondsTotal += (_secondsEnd-_secondsStart);
			}
		}

		// Resets the timing total so the projectile loop measures its own time.
		_secondsTotal = 0;

		// A new list is created whichever enemy branch ran. Projectiles are always loaded through
		// Resources using ProjectileRequestList.
		_projectilePoolCollection = new List<ProjectileController>();

		for(int i = 0; i < ProjectileRequestList.Count; i++)
		{
			PreloadedProjectile preloadedProjectile = ProjectileRequestList[i];
			for(int j = 0; j < preloadedProjectile.Quantity; j++)
			{
				float _secondsStart = Time.timeSinceLevelLoad;
				ResourceRequest ProjectileRequest;
				if(!loadedAssetsNames.Contains(preloadedProjectile.RequestedClass.ToString()))
				{
					ProjectileRequest = Resources.LoadAsync(preloadedProjectile.RequestedClass.ToString());
					yield return ProjectileRequest;
					loadedAssets.Add(ProjectileRequest);
					loadedAssetsNames.Add(preloadedProjectile.RequestedClass.ToString());
				}
				else
				{
					ProjectileRequest = loadedAssets[loadedAssetsNames.IndexOf(preloadedProjectile.RequestedClass.ToString())];
				}

				projectile = (GameObject)Object.Instantiate(ProjectileRequest.asset,pos,transform.rotation);
				// InitProjectile runs while the instance is still active, before it is switched
				// off and stored in the pool.
				projectile.GetComponent<ProjectileController>().InitProjectile();
				projectile.SetActive(false);
				
				projectile.transform.parent = poolAnchor_Projectile;

				_projectilePoolCollection.Add(projectile.GetComponent<ProjectileController>());
				

				allLoops += 1;
				MainSceneController.IncreaseCurrentOperations();
				yield return new WaitForSeconds(Time.fixedDeltaTime);
				numberOfWaits ++;
				float _secondsEnd = Time.timeSinceLevelLoad;
				_secondsTotal += (_secondsEnd-_secondsStart);
			}
		}

		Singleton<PoolFXManager>.Instance.CleanNullObjects();
		// Enemies from the Resources branch are still active at this point. disablePoolList
		// switches off every pooled enemy after three fixed updates.
		StartCoroutine("disablePoolList");
		
		//ENEMIGO DENTRO DE UN ENCUENTRO
		_activeEnemyAnchor = new GameObject();
		_activeEnemyAnchor.transform.parent = gameObject.transform;
		_activeEnemyAnchor.name = "ActiveEnemyAnchor";
		
		//VARIABLE PARA SABER QUE ACCION SE REALIZO (IRON FIST)
		_lastRandallAttack = AttackClass.NoAttack;
		
		//VARIABLE PARA SABER EN QUE PLATAFORMA ESTA RANDALL		
		_thePlayerController.currentPlatformID = -1;

		// InitAllEncounterStatus searches by tag, which finds only active objects, so encounters
		// get their ids before the loop below switches some of them off.
		InitAllEncounterStatus();

		easeTypes = gameObject.AddComponent<easeEquations>();
		
		LoadDataFromGameInstance();
		RandallHUDFrame.Instance.ObjetoBarras.ShowCanvas();
		
		// Encounters whose activeOnStart is false are deactivated only after they have received an
		// id and been initialised.
		EncounterObject[] objEncounterList = FindObjectsOfType(typeof(EncounterObject)) as EncounterObject[];
		for(int i = 0; i < objEncounterList.Length; i++)
		{
			allLoops += 1;
			if(!objEncounterList[i].activeOnStart) objEncounterList[i].gameObject.SetActive(false);
		}
		MainSceneController.SearchObjects();
	}

	public void DisableEncounter(int EncounterIdToDisable)
	{
	}


	/// <summary>
	/// Ids follow the order returned by FindGameObjectsWithTag and start at 0. A second call
	/// appends every encounter to EncounterCollection again under new ids.
	/// </summary>
	public void InitAllEncounterStatus()
	{
		int EncounterID = 0;
		foreach(GameObject Obj in GameObject.FindGameObjectsWithTag("EncounterObject"))
		{
			EncounterObject _tempEncounterObject = Obj.GetComponent<EncounterObject>();
			_tempEncounterObject.EncounterId = EncounterID;
			_tempEncounterObject.InitEncounterObject();
			EncounterCollection.Add(Obj);
			EncounterID += 1;
		}
	}

	/// <summary>
	/// With no transform given, the effect follows the player body. Otherwise it becomes a sibling
	/// of positionTransform, placed at its position.
	/// </summary>
	public void GenerateHealingEffect(Transform positionTransform = null)
	{
		GameObject effectTmp = Singleton<PoolFXManager>.Instance.GetPooledObject("EfectoRegeneracionVida");
		if(positionTransform == null)
		{
			effectTmp.transform.parent = ThePlayerBody.transform;
			effectTmp.transform.position = ThePlayerBody.transform.position;
		}
		else
		{
			effectTmp.transform.parent = positionTransform.parent;
			effectTmp.transform.position = positionTransform.position;
		}
		effectTmp.SetActive(true);
	}

	/// <summary>
	/// Waits three fixed updates before switching off every enemy in the pool.
	/// </summary>
	IEnumerator disablePoolList()
	{
		for(int i = 0; i < 3; i++)
			yield return new WaitForFixedUpdate();
		
		for(int i = 0; i < _enemyPoolCollection.Count; i++)
			_enemyPoolCollection[i].gameObject.SetActive(false);
	}

	public void SetEncounterHostile()
	{
		GameObject _tempEncounter;
		for(int i = 0; i < EncounterCollection.Count; i++)
		{
			_tempEncounter = EncounterCollection[i];
			_tempEncounter.GetComponent<EncounterObject>().EncounterIsHostile = true;
		}
	}

	/// <summary>
	/// Unlike GetEnemy, the match stays in the pool. It is moved to local y 0 on its body, switched
	/// off and set to AlwaysAnimate before it is returned. If no pooled enemy has the class, a new
	/// one is loaded with Resources.Load and added to the pool, so the pool grows.
	/// </summary>
	public GameObject GetEnemyForCloning(EnemyClass requestedClass)
	{
		GameObject enemy = null;

		for(int i=0; i < _enemyPoolCollection.Count; i++) 
		{
			if(_enemyPoolCollection[i].MyClass == requestedClass)
			{
				Vector3 _posTemp = _enemyPoolCollection[i].bodyController.transform.localPosition;
				_posTemp.y = 0;
				_enemyPoolCollection[i].bodyController.transform.localPosition = _posTemp;
				_enemyPoolCollection[i].gameObject.SetActive(false);
				_enemyPoolCollection[i].bodyController.anim.cullingMode = AnimatorCullingMode.AlwaysAnimate;
				enemy = _enemyPoolCollection[i].gameObject;
				break;
			}
		}
		if(enemy != null)
		{
			return enemy;
		}
		else
		{
			enemy = (GameObject)Object.Instantiate(Resources.Load(requestedClass.ToString()),transform.position,transform.rotation);
			_enemyPoolCollection.Add(enemy.GetComponent<EnemyStateControllerBase>());
			return enemy;
		}
	}

	/// <summary>
	/// Returns the enemy's body, hit box, control state and names to the pooled state, switches it
	/// off and appends it. There is no duplicate check, so returning an enemy that is already
	/// pooled lists it twice.
	/// </summary>
	public void ReturnEnemyToPool(GameObject returnedEnemy)
	{
		returnedEnemy.transform.parent = poolAnchor_Enemies;
		returnedEnemy.transform.position = poolAnchor_Enemies.position;
		EnemyStateControllerBase _tempEnemyStateController = returnedEnemy.GetComponent<EnemyStateControllerBase>();
		_tempEnemyStateController.body.transform.position = transform.position;
		// A zero scale at local origin leaves the trigger hit box with no size while the enemy is
		// pooled.
		_tempEnemyStateController.bodyController.triggerHitBox.transform.localScale = new Vector3(0,0,0);
		_tempEnemyStateController.bodyController.triggerHitBox.transform.localPosition = new Vector3(0,0,0);
		_tempEnemyStateController.bodyController.RESETRANDALL();
		_tempEnemyStateController.bodyController.StopAllCoroutines();

		_tempEnemyStateController.SenialeticaMareo.SetActive(false);
		_tempEnemyStateController.BehaviourComponent.setEnemigoMareado(false);
		_tempEnemyStateController.bodyController.cancelWonkie();
		_tempEnemyStateController.bodyController.PLAYERCONTROLLED = false;
		_tempEnemyStateController.bodyController.IObj.ResetController();
		_tempEnemyStateController.body.name = "DUMMY";
		_tempEnemyStateController.bodyController._randall.name = "DUMMY2";
		_tempEnemyStateController.bodyController.audiosActive = false;
		returnedEnemy.SetActive(false);

		returnedEnemy.transform.parent = poolAnchor_Enemies;
		_enemyPoolCollection.Add(_tempEnemyStateController);
	}

	/// <summary>
	/// Takes the first pooled enemy of the class out of the pool and restores its original
	/// profiles. If there is none, a new instance is created under the pool anchor but not added to
	/// the list; it joins the pool only when it is returned later.
	/// </summary>
	public GameObject GetEnemy(EnemyClass requestedClass)
	{
		enemy = null;
		int removedObjCounter = 0;

		for(int i=0; i < _enemyPoolCollection.Count; i++) 
		{
			if(_enemyPoolCollection[i].MyClass == requestedClass)
			{
				enemy = _enemyPoolCollection[i].gameObject;
				removedObjCounter = i;
				break;
			}
		}
		
		if(enemy!=null)
		{
			_enemyPoolCollection.RemoveAt(removedObjCounter);
			enemy.GetComponent<EnemyStateControllerBase>().BehaviourComponent.resetToOriginalProfiles();
			return enemy;
		}
		else
		{
			Vector3 pos = transform.position;
			
			enemy = (GameObject)Object.Instantiate(Resources.Load(requestedClass.ToString()),pos,transform.rotation);

			enemy.transform.parent = poolAnchor_Enemies;
														
			EnemyStateControllerBase enemyBot = enemy.GetComponent<EnemyStateControllerBase>();
			enemyBot.body.name = "DUMMY";
			enemyBot.bodyController._randall.name = "DUMMY2";
			enemyBot.bodyController.audiosActive = false;
			enemyBot.bodyController.anim.cullingMode = AnimatorCullingMode.CullUpdateTransforms;
			enemyBot.BehaviourComponent.setOriginalProfiles();
	
			return enemy;
		}
	}

	/// <summary>
	/// Takes the first pooled projectile of the class out of the list. Otherwise it instantiates
	/// one at this controller's position and calls InitProjectile, leaving it unparented.
	/// </summary>
	public GameObject getProjectile(ProjectileClass requestedClass)
	{
		GameObject projectile = null;
		int removedObjCounter = 0;

		for(int i=0; i < _projectilePoolCollection.Count; i++) 
		{
			if(_projectilePoolCollection[i].MyClass == requestedClass)
			{
				projectile = _projectilePoolCollection[i].gameObject;
				removedObjCounter = i;
				break;
			}
		}
		
		if(projectile!=null)
		{
			_projectilePoolCollection.RemoveAt(removedObjCounter);
			return projectile;
		}
		else
		{
			Vector3 pos = transform.position;
			projectile = (GameObject)Object.Instantiate(Resources.Load(requestedClass.ToString()),pos,transform.rotation);
			projectile.GetComponent<ProjectileController>().InitProjectile();
			return projectile;
		}
	}

	/// <summary>
	/// RESET runs before the projectile is switched off and moved back under the projectile anchor
	/// at this controller's position.
	/// </summary>
	public void ReturnProjectileToPool(GameObject returnedProjectile)
	{
		ProjectileController _tempProjectileController = returnedProjectile.GetComponent<ProjectileController>();
		_tempProjectileController.RESET();

		returnedProjectile.SetActive(false);
		returnedProjectile.transform.parent = poolAnchor_Projectile;
		returnedProjectile.transform.position = transform.position;

		_projectilePoolCollection.Add(_tempProjectileController);
	}
	
	/// <summary>
	/// Sets every enemy in the encounter to Idle first, and only then applies doStealthAwareness to
	/// the alerted bot. If that bot is in enemyCollection, the reset therefore does not undo its
	/// own reaction.
	/// </summary>
	public void RandallWasSpottedReturn(EnemyStateControllerBase alertedBot)
	{
		EnemyStateControllerBase enemyStateController;
		GameObject Obj;

		for(int i = 0; i < enemyCollection.Count; i++)
		{
			Obj = enemyCollection[i];
			enemyStateController = Obj.GetComponent<EnemyStateControllerBase>();
			enemyStateController.SetGeneralState(AwarenessLevel.Idle);
		}

		alertedBot.doStealthAwareness();
	}

	/// <summary>
	/// List.Remove returns false for an object that is not in the list, so the projectile is pooled
	/// either way.
	/// </summary>
	public void RemoveProjectile(GameObject obj)
	{
		// Make sure all prjoectiles get reset.
		_projectileCollection.Remove(obj);
		ReturnProjectileToPool(obj);
	}

	public void RecolectAndSaveEncounterData()
	{
	}

	#region SCALE TIME
	/// <summary>
	/// Eases Time.timeScale from valInit to valEnd with easeOutExpo, passing the start value and
	/// the difference. The timer advances by fixedDeltaTime once per rendered frame, so the length
	/// is counted in frames, not seconds. With timeToScale 1 and fixedDeltaTime 0.02, it takes 50
	/// frames at any frame rate.
	/// </summary>
	public IEnumerator scaleTimeInit(float timeToScale = 1, float valInit = 1, float valEnd = 0, bool automaticEnd = false, float sustainSeconds = 0)
	{
		runningScaleTime = true;
		runningScaleTimeIn = true;

		float tStart = 0.0f;
		float tEnd = timeToScale;
		float ease = valInit;
		float valStart = valInit;
		float valChange = valEnd;

		Time.timeScale = ease;

		while(tStart < tEnd)
		{
			ease = easeTypes.easeOutExpo(tStart, valStart, valChange - valStart, tEnd);
			tStart += Time.fixedDeltaTime;
			Time.timeScale = ease;
			yield return null;
		}
		// Sets the exact end value, since the loop stops before t reaches tEnd. With timeToScale 0
		// or less, the loop is skipped and the scale jumps straight to valEnd.
		Time.timeScale = valEnd;

		// With automaticEnd, the scale is held for sustainSeconds, counted in the same per-frame
		// way, and then eased back by scaleTimeEnd with the two values swapped. For example, (0.5,
		// 1, 0.2, true, 1) slows to 0.2, holds, and returns to 1. runningScaleTime stays true the
		// whole time.
		if(automaticEnd)
		{
			tStart = 0;
			while(tStart < sustainSeconds)
			{
				tStart += Time.fixedDeltaTime;
				yield return null;
			}
			StartCoroutine(scaleTimeEnd(timeToScale, valEnd, valInit));			
		}
		else
		{
			runningScaleTime = false;
			runningScaleTimeIn = false;
		}
	}

	/// <summary>
	/// Works like scaleTimeInit but uses easeInOutCirc, and clears all three running flags when it
	/// ends.
	/// </summary>
	public IEnumerator scaleTimeEnd(float timeToScale = 0.1f, float valInit = 1, float valEnd = 0)
	{
		runningScaleTimeIn = false;
		runningScaleTimeOut = true;

		float tStart = 0.0f;
		float tEnd = timeToScale;
		float ease = valInit;
		float valStart = valInit;
		float valChange = valEnd;

		Time.timeScale = ease;

		while(tStart < tEnd)
		{
			ease = easeTypes.easeInOutCirc(tStart, valStart, valChange - valStart, tEnd);
			tStart += Time.fixedDeltaTime;
			Time.timeScale = ease;
			yield return null;
		}
		Time.timeScale = valEnd;

		runningScaleTime = false;
		runningScaleTimeIn = false;
		runningScaleTimeOut = false;
	}
	#endregion

	/// <summary>
	/// Collects the enemies that can be controlled this frame. During an encounter these are the
	/// enemies marked EnemigoMareado plus every controlled enemy; outside an encounter they are the
	/// enemies in _enemiesOutsideEncounterCollection.
	/// </summary>
	void Update()
	{
		realEnemiesForControl = new List<EnemyStateControllerBase>();
		//WONKIES
		if(currentEncounterObject != null)
		{
			for(int i=0; i < enemyCollection.Count; i++) 
			{
				if(enemyCollection[i].GetComponent<BehaviourSystemBase>().EnemigoMareado)
				{
					realEnemiesForControl.Add(enemyCollection[i].GetComponent<EnemyStateControllerBase>());
				}
			}

			for(int i=0; i < ControlledEnemyCollection.Count; i++) 
			{
				realEnemiesForControl.Add(ControlledEnemyCollection[i].GetComponent<EnemyStateControllerBase>());
			}
		}

		if(_enemiesOutsideEncounterCollection != null)
		{
			for(int i=0; i < _enemiesOutsideEncounterCollection.Count; i++) 
			{
				realEnemiesForControl.Add(_enemiesOutsideEncounterCollection[i].GetComponent<EnemyStateControllerBase>());
			}
		}

		if(realEnemiesForControl.Count > 0)
		{
			realEnemiesForControl.OrderBy(x => x.EnemyID).ToList();
		}
	}
	
	/// <summary>
	/// Counts a call only when the encounter contains at least one EnemigoChangoTutorial. On the
	/// third counted call, the counter returns to 0 and every enemy in both lists is told to Die.
	/// Calls made while no such enemy is present are not counted.
	/// </summary>
	public void incrementConditionToKill()
	{
		bool shouldKill = false;
		if(_currentEncounterObject == null)
		{
			return;
		}
		
		for(int i = 0; i < enemyCollection.Count; i++)
		{
			GameObject enemyTmp = enemyCollection[i];
			if(enemyTmp.GetComponent<EnemyStateControllerBase>().MyClass == EnemyClass.EnemigoChangoTutorial)
			{
				condicion += 1;
				if(condicion >= 3)
				{
					condicion = 0;
					shouldKill = true;
				}
				break;
			}
		}
		
		if(shouldKill)
		{
			int tmpLenght = enemyCollection.Count;
			for(int i=0; i < tmpLenght; i++)
			{
				enemyCollection[i].GetComponent<EnemyStateControllerBase>().Die();
			}

			tmpLenght = ControlledEnemyCollection.Count;
			for(int i=0; i < tmpLenght; i++)
			{
				ControlledEnemyCollection[i].GetComponent<EnemyStateControllerBase>().Die();
			}
		}
	}
	/// <summary>
	/// After each enemy it takes control of, the loop lowers both the count and the index. It
	/// therefore expects SetGeneralState(Controlled) to take that enemy out of enemyCollection, so
	/// the next enemy moves into the same index. Returns how many were taken, or 0 when no
	/// encounter is active.
	/// </summary>
	public int ControlEnemiesInRange(float Radius)
	{
		// Control de enemigos por cercania
		if(currentEncounter != -1)
		{
			EnemyStateControllerBase enemyStateController;
			GameObject Obj;
			int counter = 0;
			int countEneigo = enemyCollection.Count;
			if(countEneigo > 0)
			{
				for(int i=0; i < countEneigo; i++)
				{
					Obj = enemyCollection[i];
					enemyStateController = Obj.GetComponent<EnemyStateControllerBase>();

					// The distance is measured from getPlayerV3Position to the enemy body in three
					// dimensions, and Radius is inclusive.
					if(!enemyStateController.EnemyUnderMindControl && Vector3.Distance(getPlayerV3Position(), enemyStateController.body.transform.position) <= Radius && enemyStateController.CanBeControlled)
					{
						enemyStateController.SetGeneralState(AwarenessLevel.Controlled);
						counter += 1;
						countEneigo -= 1;
						i -= 1;
					}
				}
				return counter;
			}
			return 0;
		}
		return 0;
	}

	/// <summary>
	/// True if any platform's level differs from the first one's. Levels [1,1,2] give true, and an
	/// empty or missing collection gives false.
	/// </summary>
	private bool moreThanOnePlatformLevelInEncounter()
	{
		bool returnValue = false;
		if(_currentEncounterObject == null || _currentEncounterObject.platformCollection == null)
		{
			return false;
		}
		else if(_currentEncounterObject.platformCollection.Count > 0)
		{
			int level = _currentEncounterObject.platformCollection[0].platformLevel;
			for(int i=0; i < _currentEncounterObject.platformCollection.Count; i++)
			{
				if(level != _currentEncounterObject.platformCollection[i].platformLevel)
				{
					returnValue = true;
				}
			}
		}
		return returnValue;
	}

	/// <summary>
	/// Same check as the platform version, applied to the shortcut collection's platformLevel.
	/// </summary>
	private bool moreThanOneShortcutLevelInEncounter()
	{
		bool returnValue = false;
		if(_currentEncounterObject == null || _currentEncounterObject.shortcutCollection == null)
		{
			return false;
		}
		else if(_currentEncounterObject.shortcutCollection.Count > 0)
		{
			int level = _currentEncounterObject.shortcutCollection[0].platformLevel;
			for(int i=0; i < _currentEncounterObject.shortcutCollection.Count; i++)
			{
				if(level != _currentEncounterObject.shortcutCollection[i].platformLevel)
				{
					returnValue = true;
				}
			}
		}
		return returnValue;
	}
	/// <summary>
	/// If an id is given and no encounter is active, it resets that stored encounter and returns
	/// without clearing any state. If an id is given while an encounter is active, it resets the
	/// current encounter, whatever the id, and clears the state. Without an id, it acts only when
	/// an encounter is active.
	/// </summary>
	public void resetEncounter(int encounterId = -1)
	{
		if(encounterId != -1)
		{
			if(currentEncounter == -1)
			{
				GameObject _tempEncounter;
				for(int i = 0; i < EncounterCollection.Count; i++)
				{
					_tempEncounter = EncounterCollection[i];
					if(_tempEncounter.GetComponent<EncounterObject>().EncounterId == encounterId)
					{
						_tempEncounter.GetComponent<EncounterObject>().ResetEncounter();
						return;
					}
				}
			}
			else
			{
				_currentEncounterObject.ResetEncounter();
			}
		}
		else
		{
			if(currentEncounter == -1) return;
			_currentEncounterObject.ResetEncounter();
		}

		currentEncounter = -1;
		_currentEncounterObject = null;
		_thePlayerController.currentPlatformID = -1;
		_thePlayerController.currentEncounterID = -1;
	}

	/// <summary>
	/// The first loop reads index 0 while removing it, so it empties enemyCollection completely and
	/// pools each entry. Controlled enemies that are not player-driven have their mental bar
	/// drained by 100 and are told to Die. The enemy the player is driving stays.
	/// </summary>
	public void destroyEnemiesOutsideEncounter()
	{
		int tmpMax = enemyCollection.Count;
		for(int i = 0; i < tmpMax; i++)
		{
			_enemyControllerCollection.Remove(enemyCollection[0].GetComponent<EnemyStateControllerBase>().bodyController);
			ReturnEnemyToPool(enemyCollection[0]);
			enemyCollection.RemoveAt(0);
		}

		tmpMax = _controlledEnemyCollection.Count;
		for(int i = 0; i < tmpMax; i++)
		{
			EnemyStateControllerBase tmpEnemy = _controlledEnemyCollection[i].GetComponent<EnemyStateControllerBase>();
			if(tmpEnemy.bodyController.PLAYERCONTROLLED == false)
			{
				tmpEnemy.BarraControlMental.RemovePercentageFromCurrentValue(100);
				tmpEnemy.Die();
				_controlledEnemyCollection.RemoveAt(i);
				i--;
				tmpMax--;
			}
		}
	}
	
	/// <summary>
	/// The order is: music, life regeneration, clearing the ids, teleport effects, then emptying
	/// the collections. _currentEncounterObject is used to the end, so it is nulled only on the
	/// last line.
	/// </summary>
	public void endEncounter(int encounterId, bool isReset = false, bool killControlledEnemies = false)
	{
		if(currentEncounter == -1) return;

		if(_currentEncounterObject.exceptionComponent != null)
			_currentEncounterObject.exceptionComponent.SetActive(false);

		// Music is changed only for encounters flagged withMusic; the psai engine is told to
		// release the held intensity and return to the last basic mood.
		if(_currentEncounterObject.withMusic)
		{
			PsaiCore.Instance.HoldCurrentIntensity(false);
			PsaiCore.Instance.ReturnToLastBasicMood(false);
		}

		// Auto-replenishing life is switched back on only outside hard mode and only while the
		// player has life left.
		if(!GameController.Instance.GameIsOnHardMode && Instance.ThePlayerController.LifeGauge.CurrentValue > 0)
		{
			Instance.ThePlayerController.LifeGauge.CanAutoReplenish = true;
		}

		currentEncounter = -1;
		RandallHUDFrame.Instance.ObjetoBarras.HideEnemyBars();
		_thePlayerController.currentPlatformID = -1;
		_thePlayerController.currentEncounterID = -1;

		int enemyCollectionLenght = _enemyCollection.Count;
		for(int i = 0; i < enemyCollectionLenght; i++)
		{
			EnemyStateControllerBase _tempEnemyState = _enemyCollection[i].GetComponent<EnemyStateControllerBase>();
			Vector3 PositionTemp = _tempEnemyState.bodyController.transform.position;
			// Every enemy in the encounter gets a pooled teleport effect at its body position,
			// including when the encounter is being reset.
			GameObject effectTmp = Singleton<PoolFXManager>.Instance.GetPooledObject("EfectoTeleporterEnemigos");
			effectTmp.transform.position = PositionTemp;
			effectTmp.SetActive(true);
		}
		
		// When isReset is true, the enemies stay in their collections and the encounter object's
		// EndEncounter is not called.
		if( !isReset )
		{
			_currentEncounterObject.EndEncounter();

			enemyCollectionLenght = _enemyCollection.Count;
			for(int i = 0; i < enemyCollectionLenght; i++)
			{
				// Each enemy is set to Idle before it returns to the pool. The loop reads index 0
				// because every pass removes that entry.
				_enemyCollection[0].GetComponent<EnemyStateControllerBase>().SetGeneralState(AwarenessLevel.Idle);
				ReturnEnemyToPool(_enemyCollection[0]);
				_enemyCollection.RemoveAt(0);
			}
			
			enemyCollectionLenght = _enemyControllerCollection.Count;
			for(int i = 0; i < enemyCollectionLenght; i++)
			{

				// Removes null entries and entries the player is not driving, and lowers the index
				// and the bound after each removal so the item that moves up is checked next.
				if(_enemyControllerCollection[i] == null)
				{
					_enemyControllerCollection.RemoveAt(i);
					i -= 1;
					enemyCollectionLenght -= 1;
				}
				else
				{
					if(!_enemyControllerCollection[i].PLAYERCONTROLLED)
					{
						_enemyControllerCollection.RemoveAt(i);
						i -= 1;
						enemyCollectionLenght -= 1;
					}
				}
			}
			
			if(killControlledEnemies)
			{
				enemyCollectionLenght = _controlledEnemyCollection.Count;
				for(int i = 0; i < enemyCollectionLenght; i++)
				{
					EnemyStateControllerBase tmpEnemy = _controlledEnemyCollection[i].GetComponent<EnemyStateControllerBase>();
					if(tmpEnemy.bodyController.PLAYERCONTROLLED == false)
					{
						// Enemies with MareoMentalPermanente go back to the pool; the others only
						// receive Die.
						if(tmpEnemy.MareoMentalPermanente)
						{
							ReturnEnemyToPool(_controlledEnemyCollection[i]);
							_controlledEnemyCollection.RemoveAt(i);
							i -= 1;
							enemyCollectionLenght -= 1;
						}
						else
						{
							tmpEnemy.Die();
						}
					}
				}
			}
		}

		for(int i = 0; i < _currentEncounterObject.EncounterWaveTree.Count; i++)
		{
			EncounterWaveTree _tempEncounterWave = _currentEncounterObject.EncounterWaveTree[i];
			for(int j = 0; j < _tempEncounterWave.EncounterWave.Count; j++)
			{
				EncounterWaveObject _tempWaveObject = _tempEncounterWave.EncounterWave[j];
				for(int k = 0; k < _tempWaveObject.EnemyList.Count; k++)
				{
					EnemyInWaveObject _tempEnemyState = _tempWaveObject.EnemyList[k];
					// OutsideEncounter in StartingStateOriginal means no override was saved.
					// Otherwise the saved state is copied back into StartingState and the marker
					// is set again. For example, a saved Idle is restored to StartingState and the
					// original field becomes OutsideEncounter.
					if(_tempEnemyState.StartingStateOriginal != AwarenessLevel.OutsideEncounter)
					{
						_tempEnemyState.StartingState = _tempEnemyState.StartingStateOriginal;
						_tempEnemyState.StartingStateOriginal = AwarenessLevel.OutsideEncounter;
					}
				}
			}
		}

		_currentEncounterObject = null;
	}
	/// <summary>
	/// Remove does nothing when obj is absent, but Add always appends, so calling this twice lists
	/// an enemy twice in the controlled list.
	/// </summary>
	public void MoveEnemyToControlledList(GameObject obj)
	{
		Instance.enemyCollection.Remove(obj);
		Instance.ControlledEnemyCollection.Add(obj);
	}

	public void MoveEnemyToNormalList(GameObject obj)
	{
		Instance.ControlledEnemyCollection.Remove(obj);
		Instance.enemyCollection.Add(obj);
	}
	
	/// <summary>
	/// Ignored while another encounter is active. Enemy lists are emptied before the id is stored.
	/// If no entry matches the id, currentEncounter still holds it and _currentEncounterObject
	/// stays null.
	/// </summary>
	public void startEncounter(int encounterId)
	{
		if(currentEncounter != -1) return;
	
		destroyEnemiesOutsideEncounter();
		
		currentEncounter = encounterId;
		_thePlayerController.currentEncounterID = currentEncounter;
		GameObject _tempEncounter;
		for(int i = 0; i < EncounterCollection.Count; i++)
		{
			_tempEncounter = EncounterCollection[i];
			if(_tempEncounter.GetComponent<EncounterObject>().EncounterId == currentEncounter)
			{
				_currentEncounterObject = _tempEncounter.GetComponent<EncounterObject>();
				
				if(_currentEncounterObject.exceptionComponent != null)
					_currentEncounterObject.exceptionComponent.SetActive(true);

				_currentEncounterObject.StartEncounter();
				
				// The level flags are computed once, after StartEncounter has run.
				_moreThanOnePlatformLevel = moreThanOnePlatformLevelInEncounter();
				_moreThanOneShortcutLevel = moreThanOneShortcutLevelInEncounter();

				return;
			}
		}
	}

	#region Invisible wall
	// PAREDES 
	public List<GameObject> _invisibleWallCollection;
	public List<GameObject> InvisibleWallCollection
	{
		get { return _invisibleWallCollection; }
		set { _invisibleWallCollection = value; }
	}
	#endregion

	#region Enemy Spawn	

	//LISTA DE ENEMIGOS EN ENCUENTRO
	public List<GameObject> _enemiesOutsideEncounterCollection = new List<GameObject>();
	/// <summary>
	/// Enemies taking part in the current encounter are kept in two lists: _enemyCollection for
	/// normal enemies and _controlledEnemyCollection for enemies under control.
	/// MoveEnemyToControlledList and MoveEnemyToNormalList move them between the two.
	/// </summary>
	public List<GameObject> _controlledEnemyCollection = new List<GameObject>();
	public List<GameObject> _enemyCollection = new List<GameObject>();

	//LISTA DE ENEMIGO INTELIGENCIA
	public List<randallCharacterController> _enemyControllerCollection = new List<randallCharacterController>();
	
	//LISTA DE PROYECTILES EN ENCUENTRO
	public List<GameObject> _projectileCollection = new List<GameObject>();
	#endregion
		
	#region CONTROL DE COLISIONES
	
	/// <summary>
	/// ignore must have a CharacterController. Nothing happens if that controller is disabled, if
	/// ignore is the player object itself, or if the player object is inactive.
	/// </summary>
	public void IgnoreCollisionWithRandall(GameObject ignore) 
	{
		CharacterController _tempCharacterController = ignore.GetComponent<CharacterController>();
		if(!_tempCharacterController.enabled) return;

		if(thePlayerCC == ignore) return;
		if(thePlayerCC.activeSelf)
		{
			if(ignore.GetComponent<Collider>() != null && thePlayerCC.GetComponent<Collider>() != null)
				Physics.IgnoreCollision(thePlayerCC.GetComponent<Collider>(), ignore.GetComponent<Collider>());
		}

	}

	/// <summary>
	/// Builds a snapshot array first: normal and controlled enemies during an encounter, otherwise
	/// the enemies outside encounters. It then turns off collisions between the given enemy's body
	/// and every other active enemy body whose CharacterController is enabled; enemies with the
	/// same EnemyID are skipped.
	/// </summary>
	public void EnemyAndRandallIgnoreCollision(GameObject ignore) 
	{
		EnemyStateControllerBase ignoreBody = ignore.GetComponent<EnemyStateControllerBase>();
		CharacterController _tempCharacterController = ignoreBody.body.GetComponent<CharacterController>();
		if(!_tempCharacterController.enabled) return;

		int EnemyCollectionLength = 0;
		GameObject[] EnemiesLoop = null;
		int EnemiesLoopNumber = 0;
		if(currentEncounterObject != null)
		{
			EnemyCollectionLength = enemyCollection.Count+ControlledEnemyCollection.Count;
			EnemiesLoop = new GameObject[EnemyCollectionLength];
			for(int i = 0; i < enemyCollection.Count; i++)
			{
				EnemiesLoop[EnemiesLoopNumber] = enemyCollection[i];
				EnemiesLoopNumber += 1;
			}
			for(int i = 0; i < ControlledEnemyCollection.Count; i++)
			{
				EnemiesLoop[EnemiesLoopNumber] = ControlledEnemyCollection[i];
				EnemiesLoopNumber += 1;
			}
		}
		else
		{
			EnemyCollectionLength = EnemiesOutsideEncounterCollection.Count;
			EnemiesLoop = new GameObject[EnemyCollectionLength];
			for(int i = 0; i < EnemiesOutsideEncounterCollection.Count; i++)
			{
				EnemiesLoop[EnemiesLoopNumber] = EnemiesOutsideEncounterCollection[i];
				EnemiesLoopNumber += 1;
			}
		}

		for(int i = 0; i < EnemiesLoop.Length; i++)
		{
			GameObject Obj = EnemiesLoop[i];
			EnemyStateControllerBase enemyStateController = Obj.GetComponent<EnemyStateControllerBase>();
			bool diffrentID = ignoreBody.EnemyID != enemyStateController.EnemyID;
			bool collisionEnabled = enemyStateController.body.GetComponent<CharacterController>().enabled;
			if(Obj.activeSelf && diffrentID && collisionEnabled)
			{
				Physics.IgnoreCollision(enemyStateController.body.GetComponent<Collider>(), ignoreBody.body.GetComponent<Collider>());
			}
		}
	}
	#endregion
	
	#region FUNCIONES DE POSICION DE SENSORES

	/// <summary>
	/// While POSESION is set, the platform id comes from the EnemyStateControllerBase on the player
	/// body.
	/// </summary>
	public int getPlayerCurrentPlatform()
	{
		int currentPlatformID = 0;
		if(POSESION)
		{
			currentPlatformID = thePlayer.GetComponent<EnemyStateControllerBase>().CurrentPlatformId;
		}
		else
		{
			currentPlatformID = _thePlayerController.currentPlatformID;
		}
		return currentPlatformID;
	}

	/// <summary>
	/// Returns the absolute x and y gaps. With useTransformPoint, both positions are passed through
	/// this controller's TransformPoint. Player (2,1) and enemy (5,0) give (3,1); with a uniform
	/// controller scale of 2 they give (6,2).
	/// </summary>
	public Vector2 getPlayerRelativeDistances(Transform enemyTransform)
	{
		Vector2 result = new Vector2(0,0);

		Vector3 playerPos = thePlayer.transform.position;
		if(_currentEncounterObject != null && _currentEncounterObject.useTransformPoint)
		{
			playerPos = this.gameObject.transform.TransformPoint(playerPos);
		}

		Vector3 enemyPos = enemyTransform.position;
		if(_currentEncounterObject != null && _currentEncounterObject.useTransformPoint)
		{
			enemyPos = this.gameObject.transform.TransformPoint(enemyPos);
		}

		result.x = Mathf.Abs(playerPos.x - enemyPos.x);
		result.y = Mathf.Abs(playerPos.y - enemyPos.y);
		return result;
	}

	/// <summary>
	/// Horizontal gap only, with the same optional TransformPoint step as
	/// getPlayerRelativeDistances.
	/// </summary>
	public float getPlayerRelativeDistance(Transform enemyTransform)
	{
		Vector3 playerPos = thePlayer.transform.position;
		if(_currentEncounterObject != null && _currentEncounterObject.useTransformPoint)
		{
			playerPos = this.gameObject.transform.TransformPoint(playerPos);
		}

		Vector3 enemyPos = enemyTransform.position;
		if(_currentEncounterObject != null && _currentEncounterObject.useTransformPoint)
		{
			enemyPos = this.gameObject.transform.TransformPoint(enemyPos);
		}
		return Mathf.Abs(playerPos.x - enemyPos.x);
	}

	public int getPlayerRelativePosition(float xPos)
	{
		//Returns if player is on the left (-1) or right (1) side of the enemy
		Vector3 playerPos = thePlayer.transform.position;
		if(_currentEncounterObject != null && _currentEncounterObject.useTransformPoint)
		{
			playerPos = this.gameObject.transform.TransformPoint(playerPos);
		}
		// Equal x values count as the right side and return 1.
		return (playerPos.x < xPos) ? -1 : 1;
	}
	public int getPlayerRelativePosition(Transform enemyTransform)
	{
		//Returns if player is on the left (-1) or right (1) side of the enemy
		Vector3 playerPos = thePlayer.transform.position;
		if(_currentEncounterObject != null && _currentEncounterObject.useTransformPoint)
		{
			playerPos = this.gameObject.transform.TransformPoint(playerPos);
		}

		Vector3 enemyPos = enemyTransform.position;
		if(_currentEncounterObject != null && _currentEncounterObject.useTransformPoint)
		{
			enemyPos = this.gameObject.transform.TransformPoint(enemyPos);
		}
		return (playerPos.x < enemyPos.x) ? -1 : 1;
	}

	/// <summary>
	/// Equal x values give HeadingRight, so HeadingZero is only the starting value.
	/// </summary>
	public HeadingState LookTowardsRandall(Transform enemyTransform)
	{
		HeadingState result = HeadingState.HeadingZero;
		Vector3 playerPos = thePlayer.transform.position;
		if(_currentEncounterObject != null && _currentEncounterObject.useTransformPoint)
		{
			playerPos = this.gameObject.transform.TransformPoint(playerPos);
		}

		Vector3 enemyPos = enemyTransform.position;
		if(_currentEncounterObject != null && _currentEncounterObject.useTransformPoint)
		{
			enemyPos = this.gameObject.transform.TransformPoint(enemyPos);
		}
		if(playerPos.x < enemyPos.x)
		{
			result = HeadingState.HeadingLeft;
		}
		else
		{
			result = HeadingState.HeadingRight;
		}
		return result;
	}

	public Vector3 getPlayerV3Position()
	{
		Vector3 playerPos = thePlayer.transform.position;
		if(_currentEncounterObject != null && _currentEncounterObject.useTransformPoint)
		{
			playerPos = this.gameObject.transform.TransformPoint(playerPos);
		}
		return playerPos;
	}
	#endregion


	#region COLISIONES BASADAS EN TRIGGER RECTANGULAR
	/// <summary>
	/// Compares the world-space bounding boxes of the two colliders, not their exact shapes. Both
	/// objects must have a Collider.
	/// </summary>
	public bool ObjectsColliding(GameObject objA, GameObject objB)
	{
		Bounds bA = objA.GetComponent<Collider>().bounds;
		Bounds bB = objB.GetComponent<Collider>().bounds;
		if (bA.Intersects(bB))
		{
		    return true;
		}
		return false;
	}
	#endregion

	/// <summary>
	/// Keeps randallCanBeHit false for 2 × HowManyTimes × SecondsInterval scaled seconds. For
	/// example, (3, 0.1) lasts 0.6 s.
	/// </summary>
	IEnumerator RandallBlinking(int HowManyTimes, float SecondsInterval)
	{
		randallCanBeHit = false;
		HowManyTimes *= 2;
		for(int i = 0; i < HowManyTimes; i++)
		{
			yield return new WaitForSeconds(SecondsInterval);
		}
		randallCanBeHit = true;
		
		yield return null;
	}

	public bool randallCanBeHit = true;	

	/// <summary>
	/// Removes the first matching entry from the normal list and from the controlled list, removes
	/// its body controller, then switches the enemy off and pools it.
	/// </summary>
	public void RemoveEnemyFromEncounter(GameObject enemy)
	{
		EnemyStateControllerBase _tempEnemyStateController = enemy.GetComponent<EnemyStateControllerBase>();
		randallCharacterController _tempBodyController = _tempEnemyStateController.bodyController;

		int tmpmax = _enemyCollection.Count;
		for(int i = 0; i < tmpmax; i++) 
		{
			if(_enemyCollection[i] == enemy)
			{
				_enemyCollection.RemoveAt(i);
				break;
			}
		}
		tmpmax = _controlledEnemyCollection.Count;
		for(int i = 0; i < tmpmax; i++) 
		{
			if(_controlledEnemyCollection[i] == enemy)
			{
				_controlledEnemyCollection.RemoveAt(i);
				break;
			}
		}
		EnemyControllerCollection.Remove(_tempBodyController);
		enemy.SetActive(false);
		ReturnEnemyToPool(enemy);
	}

	/// <summary>
	/// Uses the same value for active and for returnControllerToPlayer.
	/// </summary>
	public void SetPlayerStatus(bool active)
	{
		SetPlayerStatus(active, active);
	}

	/// <summary>
	/// Disabling: if the first controlled enemy is player-driven, it is stored in
	/// _theEnemyController, its mental bar is paused and its input is cut. If the list is empty,
	/// the player's own controller is disabled instead. Only index 0 is checked. Enabling restores
	/// the stored enemy if there is one, otherwise the player, but the player only when a
	/// CinematicController exists and is not playing.
	/// </summary>
	public void SetPlayerStatus(bool active, bool returnControllerToPlayer)
	{
		if(!active)
		{
			if(_controlledEnemyCollection.Count > 0)
			{
				if(_controlledEnemyCollection[0].GetComponent<EnemyStateControllerBase>().bodyController.PLAYERCONTROLLED)
				{
					_theEnemyController = ControlledEnemyCollection[0].GetComponent<EnemyStateControllerBase>();
					_theEnemyController.BarraMentalPausada = true;
					_theEnemyController.bodyController.PLAYERCONTROLLED = returnControllerToPlayer;
					_theEnemyController.bodyController.IObj.GetInputFromDevice = false;
					_theEnemyController.bodyController.IObj.ResetController();
				}
			}
			else
			{
				_thePlayerController.PLAYERCONTROLLED = returnControllerToPlayer;
				_thePlayerController.IObj.GetInputFromDevice = false;
				_thePlayerController.IObj.ResetController();
			}
		}
		else
		{
			if(_controlledEnemyCollection.Count > 0 && _theEnemyController != null)
			{
				_theEnemyController.bodyController.PLAYERCONTROLLED = returnControllerToPlayer;
				_theEnemyController.bodyController.IObj.GetInputFromDevice = true;
				_theEnemyController.bodyController.IObj.ResetController();
				_theEnemyController.BarraMentalPausada = false;
				_theEnemyController = null;
			}
			else
			{
				if(CinematicController.Instance != null && !CinematicController.Instance.IsPlaying)
				{
					_thePlayerController.PLAYERCONTROLLED = returnControllerToPlayer;
					_thePlayerController.IObj.GetInputFromDevice = true;
					_thePlayerController.IObj.ResetController();
				}
			}
		}
	}

	public float getRandallLife()
	{
		float life = 100f;
		return life;
	}

	#region POSICIONAMIENTO DE PROYECTILES
	/// <summary>
	/// A one-shot length: projectilePosition resets it to 1 after each use, so GunLenght must be
	/// set right before each shot.
	/// </summary>
	private float _gunLenght = 1;
	public float GunLenght
	{
		set { _gunLenght = value; }
	}
	
	/// <summary>
	/// Converts an angle measured clockwise from up into a counter-clockwise rotation from +x, in
	/// effect 90 - ang wrapped to 0–360. An ang of 0 gives a point above startingPoint, 90 gives a
	/// point to the right, -90 to the left, and 180 below. Angles outside -180 to 180 fall back to
	/// 270, which points down.
	/// </summary>
	Vector3 projectilePosition (float ang, Vector3 startingPoint )
	{
		float angDisp = 270;
		
		Vector3 res = new Vector3(0 , 0, 0);
		
		if ( ang <= 0 && ang > -180 )
		{
			angDisp = Mathf.Abs(ang) + 90;
        } 
		else if ( ang > 0 && ang <=90 )
		{
			angDisp = Mathf.Abs(ang - 90  );
		}
 
        else if ( ang > 90 && ang <= 180 )
        {
			angDisp = 360 - (ang - 90 );
        }

		Quaternion rotacion = Quaternion.AngleAxis(angDisp,Vector3.forward); 
		res = startingPoint + rotacion * Vector3.right * _gunLenght;

		_gunLenght = 1;
		
		return res;
	}
	#endregion

	/// <summary>
	/// The projectile is placed at the gun offset, moved to layer 17 and parented to this
	/// controller. The speed and gravity modifiers multiply the projectile's current values, and
	/// StartProjectile runs after the object is switched on.
	/// </summary>
	public void ShootOnce(float angle, ProjectileClass requestedClass, Vector3 startingPoint, float newSpeedModifier = 1, float newGravityModifier = 1)
	{
		Vector3 bullletPosition = projectilePosition(angle, startingPoint);
		
		GameObject proyectil = getProjectile(requestedClass);
		proyectil.transform.position = bullletPosition;
		proyectil.layer = 17;
		
		proyectil.transform.parent = Instance.transform;
		
		ProjectileController _tempProjectileController = proyectil.GetComponent<ProjectileController>();
		_tempProjectileController.ProjectileSpeed = _tempProjectileController.ProjectileSpeed*newSpeedModifier;
		_tempProjectileController.Gravity = _tempProjectileController.Gravity*newGravityModifier;
		
		proyectil.SetActive(true);
		
		_tempProjectileController.StartProjectile(angle);
	}


	#region SHOP
	/// <summary>
	/// The price is deducted without checking, so callers should call CanAffordShopItem first. Only
	/// EnduranceVial and AdderallCapsule change a gauge here; other item types only cost credits.
	/// </summary>
	public void ApplyShopItem(ShopItemType itemType, float itemPrice, int itemProgress)
	{
		remunerationManager.removeCredits(itemPrice);
		switch(itemType)
		{
			case ShopItemType.EnduranceVial:
				ThePlayerController.LifeGauge.AddFractionToPortion(1);
			break;
			case ShopItemType.AdderallCapsule:
				ThePlayerController.MentalGauge.AddFractionToPortion(1);
			break;
		}
	}

	/// <summary>
	/// Having exactly the price counts as affordable, and itemType does not affect the result.
	/// </summary>
	public bool CanAffordShopItem(ShopItemType itemType, float itemPrice)
	{
		if(remunerationManager.Credits >= itemPrice)
		{
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Any intensity without a case of its own keeps the default of 0.009 magnitude for 0.15 s.
	/// </summary>
	public void DoTheShake(ShakeIntensity intensity)
	{
		float shakeMagnitude = 0.009f;
		float shakeTime = 0.15f;
		switch(intensity)
		{
			case ShakeIntensity.Medium:
				shakeMagnitude = 0.012f;
				shakeTime = 0.2f;
			break;
			case ShakeIntensity.Hard:
				shakeMagnitude = 0.01f;
				shakeTime = 0.25f;
			break;
			case ShakeIntensity.Insane:
				shakeMagnitude = 0.015f;
				shakeTime = 0.35f;
			break;
		}
		_cameraShakeController.Shake(shakeMagnitude, shakeTime);
	}

	/// <summary>
	/// The five power upgrades need hasMentalPunch and SuperPound needs hasSpecials; every other
	/// item type is allowed.
	/// </summary>
	public bool CanBuyShopItem(ShopItemType ItemType)
	{
		bool returnValue = true;
		switch(ItemType)
		{
			case ShopItemType.PowerRegenerationBoost:
			case ShopItemType.NoPowerDelay:
			case ShopItemType.HealRegenerationBoost:
			case ShopItemType.MentalStuntBoost:
			case ShopItemType.PossesionTimeBoost:
				returnValue = ThePlayerController.hasMentalPunch;
				break;
			case ShopItemType.SuperPound:
				returnValue = ThePlayerController.hasSpecials;
				break;
		}
		return returnValue;
	}



	#endregion

	#region SAVE SAVE SAVE
	/// <summary>
	/// Copies the saved character data onto the player's gauges and flags, and restores credits. In
	/// hard mode the current life is then overwritten with HardModeCurrentLife and auto-replenish
	/// is turned off.
	/// </summary>
	void LoadDataFromGameInstance()
	{
		RandallCharData _tempData = RandallGame.Instance.CharData;

		ThePlayerController.LifeGauge.CurrentMaxValue = _tempData.FullLife;
		ThePlayerController.LifeGauge.CurrentValue = _tempData.CurrentLife; 

		GameController.Instance.GameIsOnHardMode = _tempData.IsHardMode;
		if(GameController.Instance.GameIsOnHardMode)
		{
			ThePlayerController.LifeGauge.CurrentValue = _tempData.HardModeCurrentLife;
			GameController.Instance.HardModeCurrentLife = _tempData.HardModeCurrentLife;
			ThePlayerController.LifeGauge.CanAutoReplenish = false;
		}

		ThePlayerController.MentalGauge.CurrentMaxValue = _tempData.FullMentalPower;
		ThePlayerController.MentalGauge.CurrentValue = _tempData.CurrentMentalPower;

		ThePlayerController.hasWallCollision = _tempData.CanParkour;
		ThePlayerController.hasMentalPunch = _tempData.CanUseMentalPowers;
		ThePlayerController.hasPuppet = _tempData.CanControlEnemies;
		ThePlayerController.hasSpecials = _tempData.CanUseSpecialActions;

		ThePlayerController.LifeGauge.CurrentPortionFractionValue = _tempData.QuarterLifeCount;
		ThePlayerController.MentalGauge.CurrentPortionFractionValue = _tempData.QuarterMentalPowerCount;

		ThePlayerController.MentalGauge.CurrentAR_Seconds = _tempData.MentalPowerRegeneration;
		ThePlayerController.MentalGauge.UseRemoveUnitValue = _tempData.HasMentalPowerDelay;

		remunerationManager.setCredits(_tempData.Credits);

		ThePlayerController.LifeGauge.AR_Seconds = _tempData.LifeRegeneration;
		ThePlayerController.BuyedEnduranceBoost = 	_tempData.EnduranceBoost;
		ThePlayerController.SegundosPosesionPorPiezaMental = _tempData.LongerStunTime;
		ThePlayerController.BuyedPhysicalStrengthBoost = _tempData.StrengthBoost;
		ThePlayerController.BuyedMentalStrengthBoost = _tempData.MentalBoost;
		ThePlayerController.BuyedAllyStrenghtBoost = _tempData.ControlledStrengthBoost;

		ThePlayerController.IObj.DontUse_ledge = _tempData.DontUseLedge;
		ThePlayerController.IObj.DontUse_dash = _tempData.DontUseDash;
	}

	/// <summary>
	/// Writes the player's state back into the shared RandallGame CharData object. CurrentLife and
	/// HardModeCurrentLife both receive the same gauge value, and nothing in this method writes to
	/// disk.
	/// </summary>
	public void SaveDataToGameInstance()
	{
		RandallCharData _tempData = RandallGame.Instance.CharData;

		_tempData.FullLife = ThePlayerController.LifeGauge.CurrentMaxValue;
		_tempData.CurrentLife = 		ThePlayerController.LifeGauge.CurrentValue;
		_tempData.HardModeCurrentLife =	ThePlayerController.LifeGauge.CurrentValue;
		
		_tempData.FullMentalPower = 		ThePlayerController.MentalGauge.CurrentMaxValue;
		_tempData.CurrentMentalPower = 		ThePlayerController.MentalGauge.CurrentValue;

		_tempData.CanParkour = 		ThePlayerController.hasWallCollision;
		_tempData.CanUseMentalPowers = 		ThePlayerController.hasMentalPunch;
		_tempData.CanControlEnemies = 		ThePlayerController.hasPuppet;
		_tempData.CanUseSpecialActions = 		ThePlayerController.hasSpecials;

		_tempData.QuarterLifeCount = 		ThePlayerController.LifeGauge.CurrentPortionFractionValue;
		_tempData.QuarterMentalPowerCount = 		ThePlayerController.MentalGauge.CurrentPortionFractionValue;

		_tempData.MentalPowerRegeneration = 		ThePlayerController.MentalGauge.CurrentAR_Seconds;
		_tempData.HasMentalPowerDelay = 		ThePlayerController.MentalGauge.UseRemoveUnitValue;

		_tempData.Credits = 		remunerationManager.Credits;

		_tempData.LifeRegeneration = 		ThePlayerController.LifeGauge.AR_Seconds;
		_tempData.EnduranceBoost = 	 ThePlayerController.BuyedEnduranceBoost;
		_tempData.LongerStunTime = 		ThePlayerController.SegundosPosesionPorPiezaMental;
		_tempData.StrengthBoost = 		ThePlayerController.BuyedPhysicalStrengthBoost;
		_tempData.MentalBoost = 		ThePlayerController.BuyedMentalStrengthBoost;
		_tempData.ControlledStrengthBoost = 		ThePlayerController.BuyedAllyStrenghtBoost;

		_tempData.DontUseLedge = 		ThePlayerController.IObj.DontUse_ledge;
		_tempData.DontUseDash = 		ThePlayerController.IObj.DontUse_dash;
	}
	#endregion
}
