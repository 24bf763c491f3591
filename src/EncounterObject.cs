/*
 * Runs one combat encounter built from named child objects and a list of EncounterWaveTree.
 * InitEncounterObject collects spawn points, triggers, doors, platforms and the search and
 * shortcut graphs, then precomputes shortest paths over both graphs. StartEncounter resets state
 * and starts EncounterLoop. Each fixed frame, that loop starts StartNextWave for any tree whose
 * live enemy count has dropped to its next wave's threshold; StartNextWave launches one
 * summonEnemy per enemy and waits on spawningPerTree. When no waves remain and
 * EncounterController's enemy lists are empty, the loop grants rewards and calls back into
 * EncounterController, and EndEncounter applies the Persistance rules.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Linq;
using System.Linq;
using System;

public class EncounterObject : MonoBehaviour{

	public GameObject exceptionComponent;
	public Transform StealthPositionForEncounter;
	/// <summary>
	/// Chooses how a clear persists: OnceInGame ties it to the PeleaBoss item, OnceInLevel
	/// deactivates this object once cleared, and AlwaysActive lets StartEncounter run it again
	/// after a clear.
	/// </summary>
	public EncounterPersistance		Persistance;
	/// <summary>
	/// Item added to the character data when a OnceInGame encounter is cleared; Awake checks it to
	/// skip encounters already won.
	/// </summary>
	public RandallCharItems			PeleaBoss;

	/// <summary>
	/// LightTriggerIn is activated in StartEncounter, and LightTriggerOut in ResetEncounter and
	/// EndEncounter; either may be left null.
	/// </summary>
	public LightsTrigger			LightTriggerIn;
	public LightsTrigger			LightTriggerOut;

	/// <summary>
	/// Start, reset and end all call ChecaPerfiles on it when it is set.
	/// </summary>
	public TriggerCambioPerfil		TriggerCambioPerfilLuces;

	//_FSM ASCO
	private bool					_randallVisto;
	private bool					_randallAtacado;
	
	public bool RandallVisto{
		set{ _randallVisto = value; }
		get{ return _randallVisto; }
	}

	public bool RandallAtacado{
		set{ _randallAtacado = value; }
		get{ return _randallAtacado; }
	}



	public bool						activeOnStart = true;
	public bool						useTransformPoint;
	public bool						EncounterIsHostile = true;
	public string[][]				pathCollection;//lista de caminos más cortos
    /// <summary>
    /// Each tree is an independent sequence of waves with its own NextWave cursor and
    /// CanCallNextWave lock. InitEncounterObject gives each tree a WaveTreeID, and spawned enemies
    /// carry it so EncounterLoop can count them per tree.
    /// </summary>
    public List<EncounterWaveTree> EncounterWaveTree;
	
	/// <summary>
	/// Rebuilt from the SpawnPoints child by InitEncounterObject.
	/// </summary>
	private List<SpawnPointObject> 	_spawnPointCollection = new List<SpawnPointObject>();
	public List<SpawnPointObject> SpawnPointCollection{ get{ return _spawnPointCollection; } }
	
	/// <summary>
	/// For OnceInGame, Start hides these through RemunerationTrigger; when a OnceInGame or
	/// OnceInLevel encounter is cleared, EncounterLoop activates all of them.
	/// </summary>
	public List<GameObject>			GainedRewardObject = new List<GameObject>();
	/// <summary>
	/// Filled from children named PuertaEncuentro and appended to whatever the inspector already
	/// holds; opened in Start and EndEncounter.
	/// </summary>
	public List<EncounterDoorController>		EncounterDoorCollection = new List<EncounterDoorController>();
	public List<TriggerInitDoors>	TriggerInitDoorCollection = new List<TriggerInitDoors>();

	private int						nextWave;
	/// <summary>
	/// Source of EnemyID and body names for spawned enemies; zeroed in ResetEncounter.
	/// </summary>
	private int						NextEnemyID;
    public ConveracionTrigger		conversationTrigger;
    /// <summary>
    /// When true, SetAllEnemiesActive leaves the starting state of enemies still waiting in waves
    /// unchanged.
    /// </summary>
    public bool						AllWavesIdle = false;

    [HideInInspector]
    public bool						takeDamageOnEncounter;

	public List<SearchObject>		searchObjectCollection
	{
		set{ _searchObjectcollection = value;}
		get{ return _searchObjectcollection;}
	}

	private List<SearchObject>		_searchObjectcollection = new List<SearchObject>();
	private List<Platform>			_platformCollection = new List<Platform>();

	public List<Platform>			platformCollection
	{
		set{ _platformCollection= value;}
		get{ return _platformCollection;}
	}
	
	private List<ShortcutController>	_shortcutCollection = new List<ShortcutController>();
	
	public List<ShortcutController>		shortcutCollection
	{
		set{ _shortcutCollection = value;}
		get{ return _shortcutCollection;}
	}
	
	public List<InitEncounter>			EncounterTriggerCollection = new List<InitEncounter>();
	/// <summary>
	/// The InOutTriggerController components found by name; EndEncounter runs their exit actions
	/// when a OnceInLevel encounter ends uncleared.
	/// </summary>
	private List<InOutTriggerController>	EncounterRealTriggerCollection = new List<InOutTriggerController>();
	
	/// <summary>
	/// Must be set before InitEncounterObject, which copies it into each InitEncounter and derives
	/// the WaveTreeID values from it.
	/// </summary>
	public int							_encounterId = -1;

	public int EncounterId{
		set { _encounterId = value; }
		get { return _encounterId; }
	}
	
	private bool		canCallNextWave = true;
	/// <summary>
	/// When true, enemies from a wave that has already run once spawn EnemyActive, whatever their
	/// configured starting state.
	/// </summary>
	public bool NextInfiniteWaveHostile = true;
    
	public bool					withMusic = true;
	public int					musicThemeId = 3;

    public float musicIntensity = 1f;
    public bool CallNextWaveWhenEnemyDead = false;

    /// <summary>
    /// Set by EncounterLoop once every wave tree is exhausted and no enemies remain; cleared only
    /// by ResetEncounter. IsEncounterActive, StartEncounter and EndEncounter base their Persistance
    /// decisions on it.
    /// </summary>
    private bool _allEnemyDead = false;

	/// <summary>
	/// A OnceInGame encounter whose PeleaBoss item the character already owns deactivates itself
	/// before Start, so an encounter already won does not load active. BossFight_Viejo is exempt
	/// from this.
	/// </summary>
	void Awake(){
		if(Persistance == EncounterPersistance.OnceInGame){
			if(RandallGame.Instance.CharData.HasItem(PeleaBoss)){
				if(PeleaBoss != RandallCharItems.BossFight_Viejo){
					gameObject.SetActive(false);
				}
			}
		}
	}

	// Use this for initialization
	void Start () {
		// Every encounter door starts open.
		for (int i = 0; i < EncounterDoorCollection.Count; i++) {
			EncounterDoorCollection[i].OpenDoor();
		}

		// Rewards of a OnceInGame encounter start hidden, and EncounterLoop turns them back on
		// when the encounter is cleared. Objects without RemunerationTrigger are left as they are
		// here.
		if(Persistance == EncounterPersistance.OnceInGame){
			if(GainedRewardObject.Count > 0){
				for (int i = 0; i < GainedRewardObject.Count; i++) {
					if(GainedRewardObject[i].GetComponent<RemunerationTrigger>() != null){
						GainedRewardObject[i].GetComponent<RemunerationTrigger>().SetObjectStatus(false);
					}
				}
			}		
		}
	}

	/// <summary>
	/// Replaces the array with a fresh rank-by-rank matrix filled with -1, the value that stays in
	/// every pair that no node lists as connected.
	/// </summary>
	void resetConnectionArray(out int[,] connectionArray, int rank){
		connectionArray = new int[rank, rank];

		for(int j = 0; j < rank; j++){    
			for(int k = 0; k< rank; k++){
				connectionArray[j, k] = -1;
			}
		}
	}



    /// <summary>
    /// Wakes spawned enemies and primes those still waiting in waves. A null list means every
    /// class; otherwise an idle enemy is woken only if its MyClass appears in the list. Enemies
    /// already past Idle are left alone.
    /// </summary>
    public void SetAllEnemiesActive(List<EnemyClass> TipoDeEnemigoActivado = null)
    {
        for (int i = EncounterController.Instance.enemyCollection.Count, j = 0; j < i; j++)
        {
            EnemyStateControllerBase controller = EncounterController.Instance.enemyCollection[j].GetComponent<EnemyStateControllerBase>();
            if (controller.generalState == AwarenessLevel.Idle)
            {
                if (TipoDeEnemigoActivado != null)
                {
                    for (int k = 0; k < TipoDeEnemigoActivado.Count; k++)
                    {
                        if (controller.MyClass == TipoDeEnemigoActivado[k])
                        {
                            controller.SetGeneralState(AwarenessLevel.EnemyActive);
                        }

                    }


                }
                else
                {
                    controller.SetGeneralState(AwarenessLevel.EnemyActive);
                }
            }
        }

        // Reserve enemies are rewritten regardless of the class filter. Each one saves its
        // configured StartingState in StartingStateOriginal and will then spawn EnemyActive.
        if (!AllWavesIdle)
        {
            for (int i = 0; i < EncounterWaveTree.Count; i++)
            {
                EncounterWaveTree theWaveTree = EncounterWaveTree[i];

                for (int k = 0; k < theWaveTree.EncounterWave.Count; k++)
                {
                    EncounterWaveObject theWave = theWaveTree.EncounterWave[k];

                    for (int j = 0; j < theWave.EnemyList.Count; j++)
                    {
                        EnemyInWaveObject theEnemyInReserve = theWave.EnemyList[j];
                        theEnemyInReserve.StartingStateOriginal = theEnemyInReserve.StartingState;
                        theEnemyInReserve.StartingState = AwarenessLevel.EnemyActive;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Reverses the first half of SetAllEnemiesActive: any spawned enemy not already Idle is set
    /// Idle, with the same null-means-all class filter. Nothing happens while EncounterController
    /// has no current encounter, and wave reserves are not restored.
    /// </summary>
    public void SetAllEnemiesIdle(List<EnemyClass> TipoDeEnemigoActivado = null)
    {

        if (EncounterController.Instance.currentEncounterObject != null)
        {
            foreach (GameObject enemyCurrentState in EncounterController.Instance.enemyCollection)
            {
                EnemyStateControllerBase controller = enemyCurrentState.GetComponent<EnemyStateControllerBase>();
                if (controller.generalState != AwarenessLevel.Idle)
                {
                    if (TipoDeEnemigoActivado != null)
                    {
                        for (int i = 0; i < TipoDeEnemigoActivado.Count; i++)
                        {

                            if (controller.MyClass == TipoDeEnemigoActivado[i])
                            {
                                controller.SetGeneralState(AwarenessLevel.Idle);
                            }

                        }
                    }
                    else
                    {
                        controller.SetGeneralState(AwarenessLevel.Idle);
                    }
                }
            }
        }

    }

	/// <summary>
	/// Paths the collection.
	/// </summary>
	public void InitShortcutPathCollection(){
		// Precondition: after sorting, each shortcut's MyId must equal its position, 0 to rank-1,
		// as InitEncounterObject assigns. Any other id indexes outside the matrix.
		_shortcutCollection = _shortcutCollection.OrderBy(x => x.MyId).ToList();
		foreach(ShortcutController theSC in _shortcutCollection){
			theSC.ShortcutNodeCollection = theSC.ShortcutNodeCollection.OrderBy(x => x.ConnectedNode.MyId).ToList();
		}
		
		
		// Makes one Dijkstra run per start node. For start i, every id is rotated by -i modulo
		// rank so the start sits at row 0, and nodeNames maps positions back to real ids. Example
		// with rank 4 and i = 1: ids 1, 2, 3, 0 become rows 0, 1, 2, 3, and nodeNames is "1", "2",
		// "3", "0".
		int rank = _shortcutCollection.Count;
		int[,] connectionArray = new int[rank, rank];
		string[] nodeNames = new string[rank];
		
		int connId = 0;
		int sInd = 0;
		
		for(int i = 0; i < rank; i++){
			
			connId = i;
			sInd = i;
			resetConnectionArray(out connectionArray, rank);
			
			for(int j = 0; j < rank; j++){
				
				ShortcutController SC = _shortcutCollection[j];
				
				for(int k = 0; k < SC.ShortcutNodeCollection.Count; k++){
					
					ShortcutController connSC = SC.ShortcutNodeCollection[k].ConnectedNode;
					
					
					
					// Rotation step; the two checks below wrap negatives. For example, id 0 with
					// sInd 1 and rank 4 gives -1, which becomes 3.
					int SCInd = SC.MyId - sInd;
					int connSCInd = connSC.MyId - sInd;
					
					
					if(SCInd < 0){
						SCInd = rank + SCInd;
					}
					if(connSCInd < 0){
						connSCInd = rank + connSCInd;
					}
					
					// Stores a directed edge cost. If a node lists the same neighbour twice, the
					// later entry in the sorted list overwrites the earlier one.
					connectionArray[SCInd, connSCInd] = SC.ShortcutNodeCollection[k].PathCost;
				}
				
				// Entry j names the real id at rotated position j, namely (i + j) modulo rank.
				nodeNames[j] = connId.ToString();
				connId ++;
				if(connId == rank)
				{
					connId = 0;
				}
			}
			
			// The returned strings are appended to the start node's ShortestPathCollection.
			List<string> shortestPath = Dijkstra.Instance.DijkstraInit(rank, connectionArray, nodeNames);
			
			// connId was advanced rank times from i and wrapped at rank, so here it equals i again
			// and selects the start shortcut.
			ShortcutController startSC = _shortcutCollection[connId];
			
			for(int j = 0; j < shortestPath.Count; j++){
				// Appends without clearing, so repeated calls accumulate entries.
				startSC.ShortestPathCollection.Add(shortestPath[j]);
			}
		}
	}
	
	/// <summary>
	/// Performs the same rotated Dijkstra precomputation as InitShortcutPathCollection, over the
	/// search graph. Search objects get no MyId here, so their ids must already run 0 to rank-1 in
	/// sorted order.
	/// </summary>
	public void InitPathCollection(){

		_searchObjectcollection = _searchObjectcollection.OrderBy(x => x.MyId).ToList();
		foreach(SearchObject theSO in _searchObjectcollection){
			theSO.NodeCollection = theSO.NodeCollection.OrderBy(x => x.ConnectedNode.MyId).ToList();
		}
		
		
		int rank = _searchObjectcollection.Count;
		int[,] connectionArray = new int[rank, rank];
		string[] nodeNames = new string[rank];
		
		int connId = 0;
		int sInd = 0;
		
		for(int i = 0; i < rank; i++){
			
			connId = i;
			sInd = i;
			resetConnectionArray(out connectionArray, rank);
			
			for(int j = 0; j < rank; j++){
				
				SearchObject SC = _searchObjectcollection[j];
				
				for(int k = 0; k < SC.NodeCollection.Count; k++){
					
					SearchObject connSC = SC.NodeCollection[k].ConnectedNode;
					
					
					
					int SCInd = SC.MyId - sInd;
					int connSCInd = connSC.MyId - sInd;
					
					
					if(SCInd < 0){
						SCInd = rank + SCInd;
					}
					if(connSCInd < 0){
						connSCInd = rank + connSCInd;
					}
					
					connectionArray[SCInd, connSCInd] = SC.NodeCollection[k].PathCost;
				}
				
				nodeNames[j] = connId.ToString();
				connId ++;
				if(connId == rank)
				{
					connId = 0;
				}
			}
			
			List<string> shortestPath = Dijkstra.Instance.DijkstraInit(rank, connectionArray, nodeNames);
			
			// As in the shortcut version, connId has wrapped back to i.
			SearchObject startSO = _searchObjectcollection[connId];
			
			for(int j = 0; j < shortestPath.Count; j++){
				startSO.ShortestPathCollection.Add(shortestPath[j]);
			}
		}
	}
	
	/// <summary>
	/// Requires children named SpawnPoints and OtherObjects; Transform.Find returns null for a
	/// missing one, and the loops below would then throw. Platforms, Shortcuts and SearchSystem are
	/// optional.
	/// </summary>
	public void InitEncounterObject(){

		Transform spawnPoints = transform.Find("SpawnPoints");
		_spawnPointCollection = new List<SpawnPointObject>();
		for(int i = 0; i < spawnPoints.childCount; i++){
			// Every child is added; a child without SpawnPointObject adds null.
			_spawnPointCollection.Add(spawnPoints.GetChild(i).GetComponent<SpawnPointObject>());
		}
		
		Transform otherObjects = transform.Find("OtherObjects");
		EncounterTriggerCollection = new List<InitEncounter>();
		EncounterRealTriggerCollection = new List<InOutTriggerController>();
		string nameTrigger = string.Empty;
		for(int i = 0; i < otherObjects.childCount; i++){
			nameTrigger = otherObjects.GetChild(i).name;
			// Only the four InOutTrigger names count as encounter entrances. Their InitEncounter
			// children receive _encounterId and join EncounterTriggerCollection.
			if(nameTrigger == "InOutTriggerLeft" || nameTrigger == "InOutTriggerRight" || nameTrigger == "InOutTriggerGoingUp" || nameTrigger == "InOutTriggerGoingDown"){
				EncounterRealTriggerCollection.Add(otherObjects.GetChild(i).GetComponent<InOutTriggerController>());
				Transform initTriggers = otherObjects.GetChild(i);
				for(int j = 0; j < initTriggers.childCount; j++){

					// Children without InitEncounter are skipped.
					InitEncounter initEnc = initTriggers.GetChild(j).GetComponent<InitEncounter>();
					if(initEnc != null){
						initTriggers.GetChild(j).GetComponent<InitEncounter>().EncounterId = _encounterId;
						EncounterTriggerCollection.Add(initTriggers.GetChild(j).GetComponent<InitEncounter>());
					}

				}
			}
			if(nameTrigger == "triggerInitDoors"){
				TriggerInitDoorCollection.Add(otherObjects.GetChild(i).GetComponent<TriggerInitDoors>());
			}
			if(nameTrigger == "PuertaEncuentro"){
				EncounterDoorCollection.Add(otherObjects.GetChild(i).GetComponent<EncounterDoorController>());
			}
		}

        for (int i = 0; i < EncounterWaveTree.Count; i++)
        {
            // Gives each tree an id that stays unique across encounters while each has fewer than
            // 10000 trees. For example, encounter 2, tree 3 gives (2 + 1) * 10000 + 3 = 30003. The
            // +1 keeps the default id -1 from producing negatives.
            EncounterWaveTree[i].WaveTreeID = ((_encounterId + 1) *10000)+i;
        }
		
		Transform tPlatforms = transform.FindChild ("Platforms");
		Transform tShortcuts = transform.FindChild ("Shortcuts");
		Transform tSearchSystem = transform.FindChild ("SearchSystem");
		
		// Search objects and platforms are appended to the existing lists, not rebuilt.
		if (tSearchSystem != null) {
			//recolecto elementos para el search A*
			foreach (Transform child in tSearchSystem) {
				GameObject go = child.gameObject;				
				_searchObjectcollection.Add(go.GetComponent<SearchObject>());
			}
		}
		
		
		if (tPlatforms != null) {		
			//recolecto plataformas
			foreach (Transform child in tPlatforms) {
				GameObject go = child.gameObject;
				
				// Only children tagged Platform are kept.
				if (go.tag == "Platform") {
					_platformCollection.Add (go.GetComponent<Platform>());
				}				
			}
		}
		
		if (tShortcuts != null) {
			//recolecto atajos
			foreach (Transform child in tShortcuts) {
				GameObject go = child.gameObject;
				// Inactive or untagged shortcut children are skipped, so they get no id and no
				// paths.
				if (go.tag == "Shortcut" && go.activeSelf) {
					_shortcutCollection.Add (go.GetComponent<ShortcutController>());
				}				
			}
			
			// Sorting by name and then renaming to ID_i makes MyId equal to list position, the
			// precondition InitShortcutPathCollection relies on.
			_shortcutCollection = _shortcutCollection.OrderBy(x => x.name).ToList();
			for(int i = 0; i < _shortcutCollection.Count; i++){
				_shortcutCollection[i].MyId = i;
				_shortcutCollection[i].name = "ID_"+i;
			}
		} 

		// Runs last because both path builders need the collections and ids gathered above.
		InitPathCollection ();
		InitShortcutPathCollection ();
		
				
	}

	/// <summary>
	/// Returns the encounter to its pre-fight state. StopAllCoroutines halts every coroutine on
	/// this behaviour, including a running EncounterLoop and pending StartNextWave and summonEnemy
	/// calls. Stopped spawns never decrement spawningPerTree, which StartNextWave zeroes before
	/// reuse.
	/// </summary>
	public void ResetEncounter(){
		StopAllCoroutines();
		NextEnemyID = 0;
        _allEnemyDead = false;
        foreach (EncounterWaveTree waveTree in EncounterWaveTree)
        {
            // Each tree restarts at its first wave, unlocked.
            waveTree.NextWave = 0;
            waveTree.CanCallNextWave = true;
        }
		foreach (ShortcutController sc in _shortcutCollection) {
			sc.ResetShortcut();
		}

		if(LightTriggerOut != null){
			LightTriggerOut.ActivateTrigger();
		}

		if(TriggerCambioPerfilLuces != null){
			TriggerCambioPerfilLuces.ChecaPerfiles();
		}
	}

	/// <summary>
	/// Returns false only for a OnceInGame or OnceInLevel encounter that has been cleared since the
	/// last ResetEncounter; AlwaysActive and any other value report true.
	/// </summary>
	public bool IsEncounterActive(){
		bool isActive = true;
		switch(Persistance){
			case EncounterPersistance.OnceInGame:
			case EncounterPersistance.OnceInLevel:
				if(_allEnemyDead == true){
					isActive = false;
				}
				break;
		}

		return isActive;
	}

	/// <summary>
	/// Lights and profiles update on every call. An uncleared encounter resets and starts
	/// EncounterLoop; a cleared AlwaysActive one restarts the same way, while a cleared OnceInGame
	/// one starts nothing.
	/// </summary>
	public void StartEncounter(){
		if(LightTriggerIn != null){
			LightTriggerIn.ActivateTrigger();
		}

		if(TriggerCambioPerfilLuces != null){
			TriggerCambioPerfilLuces.ChecaPerfiles();
		}

        if (_allEnemyDead)
        {
            switch (Persistance)
            {
                case EncounterPersistance.AlwaysActive:

                    ResetEncounter();
                    StartCoroutine("EncounterLoop");
                    break;
                case EncounterPersistance.OnceInGame:
                    break;
                case EncounterPersistance.OnceInLevel:
                    if (_allEnemyDead == false)
                    {
                        ResetEncounter();
                        StartCoroutine("EncounterLoop");
                    }
                    break;
            }
        }else
        {
            ResetEncounter();
            StartCoroutine("EncounterLoop");
        }
	}




	/// <summary>
	/// Sets ActivoTrigger on every door trigger; EndEncounter passes false.
	/// </summary>
	public void ResetDoorTrigger(bool status){
		for(int i = 0; i < TriggerInitDoorCollection.Count; i++){
			TriggerInitDoorCollection[i].ActivoTrigger = status;
		}
	}

	/// <summary>
	/// Moves every enemy from EnemiesOutsideEncounterCollection into ControlledEnemyCollection,
	/// reparents it under its stored MyParent and registers its body controller. It then replaces
	/// the outside list with a new empty one.
	/// </summary>
	private void addControlledEnemiesToEncounter(){
		for(int i = 0; i < EncounterController.Instance.EnemiesOutsideEncounterCollection.Count; i++){
			EncounterController.Instance.ControlledEnemyCollection.Add(EncounterController.Instance.EnemiesOutsideEncounterCollection[i]);
			EncounterController.Instance.ControlledEnemyCollection[i].transform.parent = EncounterController.Instance.ControlledEnemyCollection[i].GetComponent<EnemyStateControllerBase>().MyParent;
			EncounterController.Instance.EnemyControllerCollection.Add(EncounterController.Instance.ControlledEnemyCollection[i].GetComponent<EnemyStateControllerBase>().bodyController);
		}

		EncounterController.Instance.EnemiesOutsideEncounterCollection = new List<GameObject>();
	}

    /// <summary>
    /// Fires the conversation trigger, if any, synchronously on start; the zero wait only ends the
    /// coroutine after one yield.
    /// </summary>
    IEnumerator CambiaOutro()
    {
        if (conversationTrigger != null)
        {
            conversationTrigger.ActivoTrigger();
        }
        yield return new WaitForSeconds(0.0f);
    }

	/// <summary>
	/// Order matters here: StopAllCoroutines first ends the wave loop and any spawns, and
	/// CambiaOutro is started afterwards so it is not stopped with them.
	/// </summary>
	public void EndEncounter(){

		StopAllCoroutines();
        StartCoroutine(CambiaOutro());
		
		for(int i = 0; i < EncounterDoorCollection.Count; i++){
			EncounterDoorCollection[i].OpenDoor();
		}
		
		ResetDoorTrigger(false);
		
		for(int i = 0; i < EncounterWaveTree.Count; i++){
			for(int j = 0; j < EncounterWaveTree[i].EncounterWave.Count; j++){
				// Cleared so the next run treats every wave as fresh, which keeps
				// NextInfiniteWaveHostile from forcing the first spawns active.
				EncounterWaveTree[i].EncounterWave[j].WaveCalledAtLeastOnce = false;
			}
		}

		if(LightTriggerOut != null){
			LightTriggerOut.ActivateTrigger();
		}

		if(TriggerCambioPerfilLuces != null){
			TriggerCambioPerfilLuces.ChecaPerfiles();
		}
		

		// Saving happens before the Persistance branches below, so it sees the state before this
		// object may be deactivated.
		EncounterController.Instance.RecolectAndSaveEncounterData ();
		
		// A cleared OnceInLevel encounter moves its doors under GameController before deactivating
		// itself, since deactivating a parent also hides its children. An uncleared one runs the
		// exit actions of each non-null entrance trigger.
		if(Persistance == EncounterPersistance.OnceInLevel){
            if (_allEnemyDead)
            {
                for (int i = 0; i < EncounterDoorCollection.Count; i++)
                {
                    EncounterDoorCollection[i].transform.parent = GameController.Instance.transform;
                }
                gameObject.SetActive(false);
            }
            else
            {
                for (int i = 0; i < EncounterRealTriggerCollection.Count; i++)
                {
                    if (EncounterRealTriggerCollection[i] != null)
                    {
                        EncounterRealTriggerCollection[i].ExitEncounterActions();
                    }
                }
            }
		}else if (Persistance == EncounterPersistance.OnceInGame)
        {
			// Granting PeleaBoss is what lets Awake skip this encounter on later loads.
			if(_allEnemyDead){
				RandallGame.Instance.CharData.AddItem(PeleaBoss);
			}
        // Exit actions run trigger by trigger until one controller returns true; the remaining
        // triggers are not called.
        for (int i = 0; i < EncounterTriggerCollection.Count; i++)
        {
            if (EncounterTriggerCollection[i].MyController.ExitEncounterActions())
            {
                break;
            }
        }
        }else if(Persistance == EncounterPersistance.AlwaysActive){
            // Applies the same stop-at-first-true rule, limited to triggers that have a controller
            // and TriggerStartsEncounter set.
            for (int i = 0; i < EncounterTriggerCollection.Count; i++)
            {
                if (EncounterTriggerCollection[i].MyController != null && EncounterTriggerCollection[i].TriggerStartsEncounter)
                {
                    if (EncounterTriggerCollection[i].MyController.ExitEncounterActions())
                    {
                        break;
                    }
                }
            }
        }
	}
	
	/// <summary>
	/// Called for an enemy leaving play. If it was under mind control and its body is still flagged
	/// UnderMindControl, control returns to the player first.
	/// </summary>
	public void RemoveEnemyFromActiveList(GameObject obj){
        
        //rebobino el control mental, a Randall

        if (obj.GetComponent<EnemyStateControllerBase>().EnemyUnderMindControl && obj.GetComponent<EnemyStateControllerBase>().bodyController.IObj.UnderMindControl)
        {
            EncounterController.Instance.ThePlayerController.PLAYERCONTROLLED = true;
        }

        //limpio listas
		if(!EncounterController.Instance.enemyCollection.Remove(obj)){
			EncounterController.Instance.ControlledEnemyCollection.Remove(obj);
		}

		randallCharacterController controller = obj.GetComponent<EnemyStateControllerBase>().bodyController;
		
		EncounterController.Instance.EnemyControllerCollection.Remove(controller);
	}
	
	
	
	/// <summary>
	/// Returns true when the player lacks the ability the reward type grants, for example
	/// EnableLedgeGrab with ledgeGrabbed false. Types without a case return false.
	/// </summary>
	private bool evaluateRewardRemunerationPersistency(RemunerationType tipo){
		bool result = false;
	
		switch(tipo){
			case RemunerationType.EnableWallCollision:
				if(EncounterController.Instance.ThePlayerController.canParkour == false){
					result = true;
				}
				break;
			case RemunerationType.EnableLedgeGrab:
				if(EncounterController.Instance.ThePlayerController.ledgeGrabbed == false){
					result = true;
				}
				break;
			case RemunerationType.EnableMentalPunch:
				if(EncounterController.Instance.ThePlayerController.hasMentalPunch == false){
					result = true;
				}
				break;
			case RemunerationType.EnablePuppet:
				if(EncounterController.Instance.ThePlayerController.hasPuppet == false){
					result = true;
				}
				break;
			case RemunerationType.EnableSpecials:
				if(EncounterController.Instance.ThePlayerController.hasSpecials == false){
					result = true;
				}
				break;
		}
		
		return result;
	}

    /// <summary>
    /// Main encounter driver, run once per fixed frame until the encounter is cleared. It disables
    /// life auto-replenish for the fight, and this coroutine never sets it back. Each pass first
    /// tests for the end, then may start waves.
    /// </summary>
    private IEnumerator EncounterLoop()
    {
        bool allWavesEnded = true;
        EncounterController.Instance.ThePlayerController.LifeGauge.CanAutoReplenish = false;

        while (true)
        {
            allWavesEnded = true;
            for (int i = 0; i < EncounterWaveTree.Count; i++)
            {
                EncounterWaveTree waveTree = EncounterWaveTree[i];
                // This total is the full size of both enemy lists, so it is the same for every
                // tree. A tree counts as finished only when its NextWave is past its last wave and
                // no enemies remain at all.
                int totEnemiesInWave1 = 0;
                for (int j = 0; j < EncounterController.Instance.enemyCollection.Count; j++)
                {
                    totEnemiesInWave1++;
                }
                for (int j1 = 0; j1 < EncounterController.Instance.ControlledEnemyCollection.Count; j1++)
                {
                    totEnemiesInWave1++;
                }

                // An infinite wave never advances NextWave, so a tree holding one keeps
                // allWavesEnded false until EndEncounter stops the loop.
                if (waveTree.NextWave < waveTree.EncounterWave.Count || totEnemiesInWave1 > 0)
                {
                    allWavesEnded = false;
                }
            }
            if (allWavesEnded == true)
            {
                _allEnemyDead = true;

                // Hard-mode tally, skipped for OnceInGame encounters. A clean clear adds one to
                // NumFightsWithoutLoosing and unlocks achievements when the total is exactly 5, 10
                // or 20; a damaged clear sets DamagedOrInstantDeath instead.
                if (Persistance != EncounterPersistance.OnceInGame && RandallGame.Instance.CharData.IsHardMode == true)
                {
                    Debug.LogError(">>> HA TOMADO DANIO ??? " + takeDamageOnEncounter);
                    if (takeDamageOnEncounter == false)
                    {
                        RandallGame.Instance.CharData.NumFightsWithoutLoosing += 1f;
                        Debug.LogError(">>> Esta sumando el valor de peleas sin perder >> " + RandallGame.Instance.CharData.NumFightsWithoutLoosing);
                        takeDamageOnEncounter = false;
                        if (RandallGame.Instance.CharData.NumFightsWithoutLoosing == 5)
                        {
                            Debug.LogError(">> Pidiendo el de 5 peleas sin perder ");
                            RandallGame.Instance.AchievementManager.UnlockAchievement(RandallAchievementComponent.AchievementHardMode5Fight);
                        }
                        if (RandallGame.Instance.CharData.NumFightsWithoutLoosing == 10)
                        {
                            Debug.LogError(">> Pidiendo el de 10 peleas sin perder ");
                            RandallGame.Instance.AchievementManager.UnlockAchievement(RandallAchievementComponent.AchievementHardMode10Fight);
                        }
                        if (RandallGame.Instance.CharData.NumFightsWithoutLoosing == 20)
                        {
                            Debug.LogError(">> Pidiendo el de 20 peleas sin perder ");
                            RandallGame.Instance.AchievementManager.UnlockAchievement(RandallAchievementComponent.AchievementHardMode20Fight);
                        }
                    }
                    else
                    {
                        RandallGame.Instance.CharData.DamagedOrInstantDeath = true;
                    }
                }

                // Rewards appear only for OnceInLevel and OnceInGame encounters. Each object is
                // activated, and those with RemunerationTrigger are also switched on through it.
                if (Persistance == EncounterPersistance.OnceInLevel || Persistance == EncounterPersistance.OnceInGame)
                {
                    if (GainedRewardObject.Count > 0)
                    {
                        for (int i = 0; i < GainedRewardObject.Count; i++)
                        {
                            if (GainedRewardObject[i].GetComponent<RemunerationTrigger>() != null)
                            {
                                GainedRewardObject[i].SetActive(true);
                                GainedRewardObject[i].GetComponent<RemunerationTrigger>().SetObjectStatus(true);
                            }
                            else
                            {
                                GainedRewardObject[i].SetActive(true);
                            }
                        }
                    }
                }
                // Hands control back to EncounterController; the yield break then ends this loop,
                // so endEncounter is called once per run.
                EncounterController.Instance.endEncounter(_encounterId, false, false);
                yield break;
            }

            for (int l = 0; l < EncounterWaveTree.Count; l++)
            {
                EncounterWaveTree waveTree = EncounterWaveTree[l];
                // A tree is considered only while it is unlocked and has waves left.
                // CanCallNextWave stays false until StartNextWave finishes, so one tree never runs
                // two waves at once.
                if (waveTree.CanCallNextWave && waveTree.NextWave < waveTree.EncounterWave.Count)
                {
                    // Unlike the end test, this count includes only enemies carrying this tree's
                    // WaveTreeID.
                    int totEnemiesInWave = 0;
                    for (int j = 0; j < EncounterController.Instance.enemyCollection.Count; j++)
                    {
                        if (EncounterController.Instance.enemyCollection[j].GetComponent<EnemyStateControllerBase>().WaveTreeID == waveTree.WaveTreeID)
                        {
                            totEnemiesInWave++;
                        }
                    }
                    for (int j = 0; j < EncounterController.Instance.ControlledEnemyCollection.Count; j++)
                    {
                        if (EncounterController.Instance.ControlledEnemyCollection[j].GetComponent<EnemyStateControllerBase>().WaveTreeID == waveTree.WaveTreeID)
                        {
                            totEnemiesInWave++;
                        }
                    }
                    // The threshold belongs to the wave about to start. Example: with
                    // MaxEnemyOnSceneToStartWave 2 and three of this tree's enemies alive, the
                    // wave waits; once one dies, 2 <= 2 starts it. A threshold of 0 waits for the
                    // tree to be empty.
                    if (totEnemiesInWave <= waveTree.EncounterWave[waveTree.NextWave].MaxEnemyOnSceneToStartWave)
                    {
                        waveTree.CanCallNextWave = false;
                        StartCoroutine("StartNextWave", waveTree);

                    }

                }
            }

            yield return new WaitForFixedUpdate();
        }
    }

    /// <summary>
    /// Per WaveTreeID, the number of summonEnemy coroutines still running; StartNextWave waits for
    /// it to drop to zero.
    /// </summary>
    private Dictionary<int, int> spawningPerTree = new Dictionary<int, int>();
    /// <summary>
    /// parms holds the EnemyInWaveObject, whether its wave has run before, and the WaveTreeID, in
    /// that order.
    /// </summary>
    public IEnumerator summonEnemy(object[] parms)
    {
        int treeSpawning;
        spawningPerTree.TryGetValue((int)parms[2], out treeSpawning);
        spawningPerTree[(int)parms[2]] = treeSpawning + 1;
        EnemyInWaveObject enemyInWave = parms[0] as EnemyInWaveObject;
        bool waveCalledAtLeastOnce = (bool)parms[1];
        int platformId = 0;
        int waveTreeId = (int)parms[2];
        // Optional per-enemy delay; zero or a negative value spawns at once.
        if (enemyInWave.SecondsDelayToShow > 0)
        {
            yield return new WaitForSeconds(enemyInWave.SecondsDelayToShow);
        }

        // The teleport effect plays at the spawn point, and the loop below waits just over 0.8
        // seconds of fixed frames before the enemy appears.
        showTeleporterEffect(enemyInWave);

        float count = 0;
        while (count <= 0.8f)
        {
            yield return new WaitForFixedUpdate();
            count += Time.fixedDeltaTime;
        }

        GameObject enemyInstance = EncounterController.Instance.GetEnemy(enemyInWave.MyClass);

			enemyInstance.transform.position = enemyInWave.SpawnPoint.position;

		platformId = 0;
        HeadingState startingHeadingState = enemyInWave.StartingHeading;
        AwarenessLevel startingAwarenessLevel = enemyInWave.StartingState;

        // Repeat runs of a wave spawn active. The flag was captured by StartNextWave at launch,
        // before this run of the wave set it.
        if (NextInfiniteWaveHostile && waveCalledAtLeastOnce)
        {
            startingAwarenessLevel = AwarenessLevel.EnemyActive;
        }

        // Registered before activation, so EncounterLoop's end test already counts this enemy
        // while the frames below pass.
        EncounterController.Instance.enemyCollection.Add(enemyInstance);

        EnemyStateControllerBase enemy = enemyInstance.GetComponent<EnemyStateControllerBase>();
            enemy.OnDeathWaitForgrounded = true;
            enemy.bodyController.pauseGravity = false;
            enemy.bodyController.isGrounded = false;

        //la idea es que los bosses no se muestren con ese efecto que hace que desaparezcan
        if (enemy.bodyController.isBoss || enemy.MyClass == EnemyClass.EnemigoRecolector)
        {
            yield return new WaitForFixedUpdate();
            enemyInstance.SetActive(true);

        }
        else
        {
            //cambio la escala del anim del enemigo, esto es para protegerlo del ruido de "instantiate" que sino lo detecta
            enemy.bodyController.anim.transform.localScale = Vector3.zero;
            enemyInstance.SetActive(true);
            yield return new WaitForFixedUpdate();
            enemy.bodyController.anim.transform.localScale = enemy.escalaOriginal;
        }

        


        enemy.bodyController.newStartRandall();

		// Body and stats are initialised before StartingHealth overrides StartingLife; a
		// StartingHealth of zero or less keeps the class default.
		enemy.initEnemyStats();

		if(enemyInWave.StartingHealth > 0){
			enemy.StartingLife = enemyInWave.StartingHealth;
		}

		enemy.OriginalSpawnPosition = enemyInWave.SpawnPoint.position;
		// Tags the enemy with its tree, so EncounterLoop's per-tree count includes it from here
		// on.
		enemy.WaveTreeID = waveTreeId;
		
		EncounterController.Instance.EnemyControllerCollection.Add(enemy.bodyController);

		enemy.ColeccionPerfiles = enemyInWave.ColeccionPerfiles;
		enemy.DieDirectlyNoMindControl = false;

		/*
		//considero que los perfiles de ataque solo pueden ser personalizados en el nivel 1 y 2 de cada enemigo, para esto checo
		//lo cambiado en el encuentro con la maxima prioridad y de ahi en adelante use el valor de la accion como rango,esto con 
		//la finalidad de no cambiar toda la estructura funcional del juego

		//por lo que acabo de escribir aquí estoy modificando el rango de cada comportamiento según la prioridad del sensor asignado
		*/
		for (int i = 0; i < enemyInWave.ColeccionPerfiles.Count; i++) {

			// Maps the sensor type to an action range: SecondRange gives 1, up to SixthRange
			// giving 5, and any other type gives 0. Every attack action of that profile gets the
			// same Rango.
			int rangoActivo = 0;

			switch(enemyInWave.ColeccionPerfiles[i].PerfilAtaque.SensorType){
			case sensorTypeEnumeration.SecondRange:
				rangoActivo = 1;
				break;
			case sensorTypeEnumeration.ThirdRange:
				rangoActivo = 2;
				break;
			case sensorTypeEnumeration.FourthRange:
				rangoActivo = 3;
				break;
			case sensorTypeEnumeration.FifthRange:
				rangoActivo = 4;
				break;
			case sensorTypeEnumeration.SixthRange:
				rangoActivo = 5;
				break;
			}
			for (int j = 0; j < enemyInWave.ColeccionPerfiles[i].PerfilAtaque.AccionesAtaque.Count; j++) {			
				enemyInWave.ColeccionPerfiles[i].PerfilAtaque.AccionesAtaque[j].Rango = rangoActivo;
			}
		}

		enemy.EnemySpawnedType = enemyInWave.SpawnType;
		// No yield lies between reading NextEnemyID here and incrementing it below, so concurrent
		// spawns get distinct ids in completion order.
		enemy.EnemyID = NextEnemyID;
		enemy.EncounterID = _encounterId;
		enemy.body.name = "Enemigo_"+NextEnemyID;
		enemy.bodyController._randall.name = enemy.MyClass.ToString();
		enemy.bodyController.audiosActive = true;
		enemy.InitSensors();

        	// Only enemies with a BehaviourSystemBase get profile overrides and rebuilt sensors;
        	// null profiles in the wave entry keep the enemy's own.
        	BehaviourSystemBase bsb = enemy.GetComponent<BehaviourSystemBase> ();
            if (bsb != null)
            {
                if (enemyInWave._searchProfileAfterFirstContact != null)
                {
                    bsb.SearchProfileAfterFirstContact = enemyInWave._searchProfileAfterFirstContact;
                    
                }
                if (enemyInWave.PerfilPrefabBusqueda != null)
                {
                    bsb.PerfilPrefabBusqueda = enemyInWave.PerfilPrefabBusqueda;
                }
                if (enemyInWave.PerfilPrefabPatrullaje != null)
                {
                    bsb.PerfilPrefabPatrullaje = enemyInWave.PerfilPrefabPatrullaje;
                }

				bsb.MoveToSpawnPoint = enemyInWave.MoveToSpawnPoint;
				bsb.UpdateProperties(bsb.PerfilPrefabBusqueda, bsb.PerfilPrefabPatrullaje, true);
			
			enemy.ColeccionPerfiles = enemyInWave.ColeccionPerfiles;
			// When the wave entry supplies profiles, all existing proximity sensors are replaced
			// by one new trigger sensor per profile.
			if(enemyInWave.ColeccionPerfiles != null && enemyInWave.ColeccionPerfiles.Count > 0){

				//read the sensor map
				int total = enemy.ProximitySensorCollection.Count;
				// Removes index 0 total times, destroying each old sensor object; Destroy takes
				// effect at the end of the frame.
				for (int i = 0; i < total; i++) {

					Destroy(enemy.ProximitySensorCollection[0].gameObject);
					enemy.ProximitySensorCollection.RemoveAt(0);
				}
				
				foreach(ObjetoPerfilAtaque objPerfil in enemyInWave.ColeccionPerfiles){
					GameObject newSensor = new GameObject();
						newSensor.transform.parent = enemy.SensorAnchor;
						newSensor.name = objPerfil.PerfilAtaque.SensorType.ToString();
						// Writes z back into the profile entry itself before using it as the local
						// position.
						objPerfil.TriggerPosition.z = -0.6f; //se le estaba aumentando al eje z
						newSensor.transform.localPosition = objPerfil.TriggerPosition;
						newSensor.transform.localScale = objPerfil.TriggerScale;
						// A non-kinematic body without gravity plus a trigger box sized 1 by 1 by
						// 0.5, under the TriggerScale local scale, forms the sensor volume.
						newSensor.AddComponent<Rigidbody>();
						newSensor.GetComponent<Rigidbody>().useGravity = false;
						newSensor.GetComponent<Rigidbody>().isKinematic = false;
						Vector3 vec = new Vector3(1f,1f,0.5f);
						newSensor.AddComponent<BoxCollider>();
						newSensor.GetComponent<BoxCollider>().size = vec;
						newSensor.GetComponent<BoxCollider>().isTrigger = true;
						newSensor.AddComponent<BotSensorProximity>();
						BotSensorProximity newBotProximity = newSensor.GetComponent<BotSensorProximity>();
						newBotProximity.PerfilPrefabAtaque = objPerfil.PerfilAtaque;
						newBotProximity.SetProperties(enemy);
						enemy.ProximitySensorCollection.Add(newBotProximity);
						newSensor.SetActive(true);
						
					
				}
			}
            }

        enemy.bodyController.currentPlatformID = platformId;
        // resetEnemy applies the chosen heading and awareness after all sensors and profiles are
        // in place.
        enemy.resetEnemy(startingHeadingState, startingAwarenessLevel);
        enemy.transform.SetParent(EncounterController.Instance.ActiveEnemyAnchor.transform);
        enemy.MyParent = EncounterController.Instance.ActiveEnemyAnchor.transform;
        enemy.EnemigoInicializado = true;
        
		// Permanent dizziness takes priority over StartAwareOfRandall; the two are never combined.
		if(enemyInWave.MareoMentalPermanente == true){
			StartCoroutine("startMareoMentalPermanente", enemy);


		}else if(enemyInWave.StartAwareOfRandall){
			// Starts the enemy with Randall already detected and switches it to its after-contact
			// search profile when one is set.
			enemy.BehaviourComponent.RandallDetected = true;
			enemy.BehaviourComponent.UpdateProperties(enemy.BehaviourComponent.SearchProfileAfterFirstContact);
			
			if (enemy.BehaviourComponent.SearchProfileAfterFirstContact != null)
			{
				enemy.BehaviourComponent.PerfilPrefabBusqueda = enemy.BehaviourComponent.SearchProfileAfterFirstContact;
			}
		}

        //hay que dejar ignorando en parent a randall

        EncounterController.Instance.EnemyAndRandallIgnoreCollision(enemyInstance);
        NextEnemyID++;

        // Observers of the wave entry are told of the enemy only once it is fully set up; the
        // counter drop after that lets StartNextWave proceed.
        enemyInWave.NotifyObservers(enemy);
        spawningPerTree[waveTreeId]--;
    }

    /// <summary>
    /// Takes a pooled effect and places it at the spawn point's world position through
    /// localPosition.
    /// </summary>
    void showTeleporterEffect(EnemyInWaveObject enemy)
    {
        GameObject efecto = Singleton<PoolFXManager>.Instance.GetPooledObject("EfectoTeleporterEnemigos");
        efecto.transform.localPosition = enemy.SpawnPoint.position;
        efecto.SetActive(true);
    }

    /// <summary>
    /// Waits SecondsDelayToStartWave in fixed steps, enables ObjectToEnable, then launches the
    /// wave's spawns and waits for them. Finally it advances the tree unless the wave is infinite,
    /// and unlocks it.
    /// </summary>
    private IEnumerator StartNextWave(EncounterWaveTree waveTree)
    {

        // Read once at the start; NextWave does not change while the tree is locked.
        EncounterWaveObject theWave = waveTree.EncounterWave[waveTree.NextWave];

        float seconds = theWave.SecondsDelayToStartWave;
        float _seconds = 0.0f;

        while (true)
        {
            if (_seconds >= seconds)
            {
                break;
            }
            yield return new WaitForFixedUpdate();
            _seconds += Time.fixedDeltaTime;
        }
        if (theWave.ObjectToEnable != null)
        {
            theWave.ObjectToEnable.SetActive(true);
        }
        // This tree's counter is zeroed before the loop. Each summonEnemy coroutine increments it
        // synchronously, before its first yield, inside StartCoroutine. The wait below therefore
        // cannot see zero until every enemy of this wave has finished spawning.
        spawningPerTree[waveTree.WaveTreeID] = 0;
        for (int i = 0; i < theWave.EnemyList.Count; i++)
        {
            object[] parms = new object[] { theWave.EnemyList[i], theWave.WaveCalledAtLeastOnce, waveTree.WaveTreeID };
            StartCoroutine("summonEnemy", parms);
        }
        while (true)
        {
            if (spawningPerTree[waveTree.WaveTreeID] <= 0)
            {
                break;
            }
            yield return new WaitForFixedUpdate();
        }

        // Set only after all spawns have finished, so this run's enemies still used the earlier
        // value.
        theWave.WaveCalledAtLeastOnce = true;

        // An infinite wave stays current and is called again whenever its threshold is met.
        if (!theWave.InfiniteWave)
        {
            waveTree.NextWave++;
        }

        waveTree.CanCallNextWave = true;
    }

    /// <summary>
    /// Waits two fixed frames after spawning, then marks the bot permanently dizzy, pauses its
    /// mental bar and starts its control timer.
    /// </summary>
    private IEnumerator startMareoMentalPermanente(EnemyStateControllerBase bot)
    {

        yield return new WaitForFixedUpdate();
        yield return new WaitForFixedUpdate();

        bot.MareoMentalPermanente = true;
        bot.BarraMentalPausada = true;
        bot.StartTimerForControl(10);

    }
}
