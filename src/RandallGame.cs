/*
 * Acts as a persistent game singleton. It adds player data, level loader, achievement and save
 * components to its own GameObject, and looks up the level data, map controller and quest manager
 * in the scene. Awake builds these, Start asks the save component to load or create data, and
 * InitializeSaveObject applies a given save object and enables the main menu. Navigation records
 * the current, last, spawn and room ids, then either moves inside the loaded level through
 * GameController or loads the level's scene through the loader. Saving copies those ids and the
 * elapsed time into the save object and passes it to the save component.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DarkTonic.MasterAudio;

public class RandallGame : MonoBehaviour
{
    private const string MainMenuLevelName = "Randall_MainMenu";        // Name of the main menu level.

    private bool canGoToMainMenu = false;  // Allows entering the main menu once the save data is initialized.

    // Randall Data access:
    private RandallLevelLoader _LevelLoader = null;     // Level loader class
    private RandallCharData _CharData = null;           // Player character data class
    private RandallLevelData _LevelData = null;         // Level data class
    private RandallSaveComponent _SaveComponent = null;    // Save component for saving and recovering data
    private RandallSaveObject _SaveObject = null;       // Placeholder for the save data
    private GameMapController _MapController = null;    // Placeholder for the game map.
    private RandallAchievementComponent _AchievementManager = null; // Achievment manager.
    private RandallQuestManager _QuestManager = null;   // Quest manager.
    
    // Save game data:
    public bool DataWasErasedAtStart = false;

    /// <summary>
    /// Public and never written in this class; GoToMainMenu compares it with 4 to decide whether to
    /// save before leaving.
    /// </summary>
    public int CurrentLoadedLevel;

    /// <summary>
    /// A value of -1 means no level is current. ContinueGame, ForcedTravelToLevel, GoToMainMenu and
    /// GoToCredits set it to -1, so TravelToLevel's same-level check fails and a full scene load
    /// follows.
    /// </summary>
    private int _CurrentLevel = -1;
    private int _LastLevel = -1;
    private int _CurrentSpawnPoint = 0;
    private int _CurrentRoomId = 0;
    private string _currentCinematicName = "";
    #region Singleton
    private static RandallGame smInstance = null;
    public static RandallGame Instance
    {
        get
        {
            return smInstance;
        }
    } 
    #endregion
    #region Public Access
    public bool CanEnterMainMenu
    {
        get
        {
            return canGoToMainMenu;
        }
    }


    #endregion
    #region Internal Access
    public RandallLevelLoader LevelLoader
    {
        get
        {
            return _LevelLoader;
        }
    }

    public RandallCharData CharData
    {
        get
        {
            return _CharData;
        }
    }

    public RandallLevelData LevelData
    {
        get
        {
            return _LevelData;
        }
    }

    // Gets the saved object data and returns it
    public RandallSaveObject Save
    {
        get
        {
            return _SaveObject;
        }
    }

    // Gets the map controller
    public GameMapController MapController
    {
        get
        {
            return _MapController;
        }
    }
    // Gets the achivement controller
    public RandallAchievementComponent AchievementManager
    {
        get
        {
            return _AchievementManager;
        }
    }

    // Gets the quest manager
    public RandallQuestManager QuestManager
    {
        get
        {
            return _QuestManager;
        }
    }

    // Current level and navigation access:
    public int CurrentLevel
    {
        get
        {
            return _CurrentLevel;
        }
        set
        {
            _CurrentLevel = value;
        }
    }

    public int LastLevel
    {
        get
        {
            return _LastLevel;
        }
    }

    public int CurrentSpawnPoint
    {
        get
        {
            return _CurrentSpawnPoint;
        }
        set
        {
            _CurrentSpawnPoint = value;
        }
    }

    public int CurrentRoomId
    {
        get
        {
            return _CurrentRoomId;
        }
        set
        {
            _CurrentRoomId = value;
        }
    }

    public string CurrentCinematicName
    {
        get
        {
            return _currentCinematicName;
        }
        set
        {
            _currentCinematicName = value;
        }
    }
    public bool IsSaving
    {
        get
        {
            return _SaveComponent.IsSaving;
        }
    }

    /// <summary>
    /// Both StartNewGame and ContinueGame refuse to run while this flag or IsLoadingLevel is true.
    /// This flag is cleared inside each coroutine just before TravelToLevel. IsLoadingLevel is only
    /// changed through its public setter, never by this class.
    /// </summary>
    private bool _IsStartingLevel = false;
    private bool _isLoadingLevel = false;
    public bool IsLoadingLevel
    {
        get
        {
            return _isLoadingLevel;
        }
        set
        {
            _isLoadingLevel = value;
        }
    }
    #endregion
    #region MonoBehaviour
    /// <summary>
    /// The first instance becomes the singleton and survives scene loads; any later instance
    /// destroys its own GameObject and creates none of these components. The quest manager lookup
    /// is null-checked, but the level data and map controller results are stored as found.
    /// </summary>
    void Awake()
    {
        if (smInstance == null)
        {
            smInstance = this;
            DontDestroyOnLoad(gameObject);

            // Add Charcter data component
            _CharData = gameObject.AddComponent<RandallCharData>();

            // Add for level loader component to startup
            _LevelLoader = gameObject.AddComponent<RandallLevelLoader>();

            // Create achivemenet manager
            _AchievementManager = gameObject.AddComponent<RandallAchievementComponent>();

            // Get the level data from the scene.
            _LevelData = FindObjectOfType(typeof(RandallLevelData)) as RandallLevelData;

            // Get the map cntroller
            _MapController = FindObjectOfType(typeof(GameMapController)) as GameMapController;
            Dialoguer.Initialize();

            // Find the quest manager
            _QuestManager = FindObjectOfType(typeof(RandallQuestManager)) as RandallQuestManager;
            if (_QuestManager != null)
            {
                _QuestManager.InitializeQuests();
            }
            
            // Initialize for saving
            canGoToMainMenu = false;
            // canGoToMainMenu stays false from here until InitializeSaveObject runs.
            _SaveComponent = gameObject.AddComponent<RandallSaveComponent>();
        }
        else
        {
            DestroyObject(gameObject);
        }
    }

    void Start()
    {
        _SaveComponent.LoadOrCreateSaveData();
    }

    void OnLevelWasLoaded(int level)
    {
        // Stored volumes are divided by 100 before being applied, so an fxVolume of 80 sets the
        // MasterAudio master volume to 0.8. Save is read with no null check, so a save object must
        // already be set when a level loads.
        MasterAudio.MasterVolumeLevel = Save.fxVolume / 100.0f;
        if (PsaiCoreManager.Instance != null)
        {
            PsaiCoreManager.Instance.volume = Save.musicVolume / 100.0f;
        }
    }

    #endregion

    #region Save Management
    /// <summary>
    /// A new save object collects its values from the live game objects, while an existing one
    /// pushes its stored values into them. In both cases canGoToMainMenu becomes true, and each
    /// inventory item is then written to the log.
    /// </summary>
    public void InitializeSaveObject(RandallSaveObject saveObject)
    {
        // Get save object from memory
        _SaveObject = saveObject;

        // If the game is new gather data from the game objects, otherwise restore the saved data to them.
        if (_SaveObject.isNew)
        {
            _SaveObject.GatterDataFromGameObjects();
        }
        else
        {
            _SaveObject.RestoreDataToGameObjects();
        }
        

        canGoToMainMenu = true;
        Debug.Log("Initializing save object");
        List<RandallCharItems> items = _SaveObject.randallInventory;
        for (int i = 0; i < items.Count; ++i)
        {
            Debug.Log("item " + items[i]);
        }
    }

    /// <summary>
    /// Stores the current level, spawn point and room. Marking the object as not new means a later
    /// InitializeSaveObject restores from it instead of gathering. The encounter controller, when
    /// one exists, runs SaveDataToGameInstance before the save component writes the object.
    /// </summary>
    public void SaveGame()
    {
        _SaveObject.currentLevel = _CurrentLevel;
        _SaveObject.currentSpawnPointId = _CurrentSpawnPoint;
        _SaveObject.currentRoomId = _CurrentRoomId;
        _SaveObject.isNew = false;

        // Save time
        _SaveObject.currentSaveTime = TimeMeasure.Instance.CurrentTime;
        if (EncounterController.Instance != null)
        {
            EncounterController.Instance.SaveDataToGameInstance();
        }

        _SaveComponent.SaveGameData(_SaveObject);
    }

    /// <summary>
    /// Unlike the overload above, this stores the given location instead of the current one.
    /// </summary>
    public void SaveGame(int levelId, int spawnpointId, int roomId)
    {
        // Stores the given location; _CurrentLevel, _CurrentSpawnPoint and _CurrentRoomId are left
        // untouched.
        _SaveObject.currentLevel = levelId;
        _SaveObject.currentSpawnPointId = spawnpointId;
        _SaveObject.currentRoomId = roomId;
        _SaveObject.isNew = false;

        // Save time
        _SaveObject.currentSaveTime = TimeMeasure.Instance.CurrentTime;
        if (EncounterController.Instance != null)
        {
            EncounterController.Instance.SaveDataToGameInstance();
        }

        _SaveComponent.SaveGameData(_SaveObject);
    }

    /// <summary>
    /// First resets character data, achievements, map data and quests, and restarts the timer. Then
    /// a fresh save object replaces the old one, and only the old object's music, fx and voice
    /// volumes and the normalGameFinished flag are copied across. RestoreDataToGameObjects then
    /// pushes the fresh values out. The char data, map controller and quest manager are used
    /// without null checks.
    /// </summary>
    public void ResetSaveGame()
    {
        // First reset all RandallCharData
        CharData.ResetCharData();
        this.AchievementManager.ResetAchievements();

        // Secondly reset all map data
        MapController.ResetMapData();

        // Thirdly reset all quests
        QuestManager.InitializeQuests();

        // Start level time measure
        TimeMeasure.Instance.Restart();
        
        // Get save data to temporal object
        RandallSaveObject tempPreviousData = _SaveObject;
        
        // Create new data space for saving data
        _SaveObject = _SaveComponent.CreateNewGameData();

        // Save some volume levels that shouldn't be resetted.
        _SaveObject.musicVolume = tempPreviousData.musicVolume;
        _SaveObject.fxVolume = tempPreviousData.fxVolume;
        _SaveObject.voiceVolume = tempPreviousData.voiceVolume;
        _SaveObject.normalGameFinished = tempPreviousData.normalGameFinished;

        _SaveObject.RestoreDataToGameObjects();
    }
    #endregion


    #region Level navigation
    // Starts a new game
    public void StartNewGame(bool hardMode = false)
    {
        if (!_IsStartingLevel && !IsLoadingLevel)
        {
            _IsStartingLevel = true;
            StartCoroutine(StartNewGameInternal(hardMode));
        }
    }

    /// <summary>
    /// Always ends by travelling to level 0, spawn 0, room 0. CharData.IsHardMode is copied from
    /// the save object's flag.
    /// </summary>
    private IEnumerator StartNewGameInternal(bool hardMode)
    {
        ResetSaveGame();
        _SaveObject.RestartDataToGameObjects();
        _SaveObject.isHardMode = hardMode;
        _SaveComponent.SaveGameData(_SaveObject);

        // Set current data.
        _CurrentLevel = 0;
        _CurrentSpawnPoint = 0;
        _CurrentRoomId = 0;

        if (hardMode)
        {
            _SaveObject.isHardMode = hardMode;
            _SaveComponent.SaveGameData(_SaveObject);
        }

        Instance.CharData.IsHardMode = _SaveObject.isHardMode;

        _IsStartingLevel = false;

        Instance.TravelToLevel(0, 0, 0);
        // All the work happens before the only yield, so the whole routine, including the travel
        // call, completes inside the StartCoroutine call.
        yield return null;
    }

    public void ContinueGame()
    {
        if (!_IsStartingLevel && !IsLoadingLevel)
        {
            _IsStartingLevel = true;
            StartCoroutine(ContinueGameInternal());
        }
    }
    /// <summary>
    /// Setting the ids to -1 means TravelToLevel does not treat the saved level as already loaded,
    /// unless that saved id is itself -1. LastLevel becomes -1 as a result.
    /// </summary>
    private IEnumerator ContinueGameInternal()
    {
        _CurrentLevel = -1;
        _CurrentSpawnPoint = -1;
        _CurrentRoomId = -1;

        int levelToTravel = _SaveObject.currentLevel;
        int spawnPointId = _SaveObject.currentSpawnPointId;
        int currentRoomId = _SaveObject.currentRoomId;

        _IsStartingLevel = false;
        TravelToLevel(levelToTravel, spawnPointId, currentRoomId);
        yield return null;
    }
    public void GoToMainMenu()
    {
        StopLevelMusic();
        // Saves only when CurrentLoadedLevel is at least 4, then hides the frames and clears both
        // level ids before loading the main menu scene by name.
        if (CurrentLoadedLevel >= 4)
        {
            SaveGame();
        }
        HideAllFrames();
        _LastLevel = -1;
        _CurrentLevel = -1;
        _LevelLoader.LoadLevel(MainMenuLevelName);
    }

    /// <summary>
    /// Every navigation method in this class calls this before changing scene or spawn point.
    /// </summary>
    private void StopLevelMusic()
    {
        DarkTonic.MasterAudio.MasterAudio.StopPlaylist();
        DarkTonic.MasterAudio.MasterAudio.StopBus("Ambient");
    }

    public void GoToCredits()
    {
        StopLevelMusic();
        HideAllFrames();
        _LastLevel = -1;
        _CurrentLevel = -1;
        _LevelLoader.LoadLevel("Randall_Credits");
    }

    /// <summary>
    /// Each frame is touched only when its singleton exists. A paused HUD is unpaused by calling
    /// OnPauseKey, which happens only while IsPaused is true.
    /// </summary>
    private void HideAllFrames()
    {
        if (RandallHUDFrame.Instance != null)
        {
            if (RandallHUDFrame.Instance.IsPaused)
            {
                RandallHUDFrame.Instance.OnPauseKey();
            }
            RandallHUDFrame.Instance.ToggleCharacterBarMenu(false);
        }

        if (GameMapController.Instance != null)
        {
            GameMapController.Instance.HideGameMap();
        }

        if (RandallCheatFrame.Instance != null)
        {
            RandallCheatFrame.Instance.CloseCheats();
        }
    }

    public void ForcedTravelToLevel(int levelId, int spawnPointId)
    {
        StopLevelMusic();
        _CurrentLevel = -1;
        _CurrentSpawnPoint = -1;
        _CurrentRoomId = -1;
        // Passes -1 as the room id, because _CurrentRoomId was set to -1 just above.
        TravelToLevel(levelId, spawnPointId, _CurrentRoomId);
    }

    /// <summary>
    /// The same-level path runs only when an EncounterController exists and levelId equals the
    /// current level. For example, with current level 3 and an encounter running, target 3 moves
    /// within the scene via TravelBetweenMapSpawnPoints, while target 5 looks up level 5's
    /// navigation data, marks it unlocked and loads its scene. LastLevel takes the old level before
    /// the ids change. levelId must match a declared LevelNavigationData, because the lookup result
    /// is used directly.
    /// </summary>
    public void TravelToLevel(int levelId, int spawnPointId, int roomId)
    {
        StopLevelMusic();
        bool isAlreadyLoaded = false;
        if (EncounterController.Instance != null)
        {
            isAlreadyLoaded = _CurrentLevel == levelId;
        }
        HideAllFrames();
        _LastLevel = _CurrentLevel;
        _CurrentLevel = levelId;
        _CurrentSpawnPoint = spawnPointId;
        _CurrentRoomId = roomId;
        if (EncounterController.Instance != null)
        {
            EncounterController.Instance.SaveDataToGameInstance();
        }
        if (isAlreadyLoaded)
        {
            if(GameController.Instance != null)
            {
                GameController.Instance.TravelBetweenMapSpawnPoints();
            }
        }
        else
        {
            LevelNavigationData levelNav = _LevelData.GetLevelNavigationData(levelId);
            levelNav.isUnlocked = true;
            _LevelLoader.LoadLevel(levelNav.LevelNameToLoad);
        }
    }
    #endregion
    public static void Log(object sender, string text)
    {
    }

    public static void LogOnlyPlayer(randallCharacterController cc, string text)
    {
        if (cc == null || cc.name == "RandallCC")
        {
            return;
        }
        Log(cc, text);
    }

    public static void LogOnlyEnemies(randallCharacterController cc, string text)
    {
        if (cc == null || cc.name != "RandallCC")
        {
            return;
        }
        Log(cc, text);
    }

    public static void LogStack()
    {
    }
}
