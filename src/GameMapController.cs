/*
 * Singleton UI frame that owns the map system. Awake keeps the first instance alive across scenes,
 * instantiates every map prefab under itself, wires the child GameMapCamera back to itself and
 * hides all three map canvases. Map key presses toggle between ShowUIMap, which pauses time and
 * shows the current map on the simple canvas, and HideGameMap, which undoes it. The global map and
 * the teleport list are pushed as further canvases on the same frame. Game code selects the
 * current map through SetCurrentMapData and feeds player positions to UpdateMap, which unlocks map
 * areas around them.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GameMapController : UIFrame {

    private static GameMapController smInstance = null;

    private GameMapCamera mapCamera;
    private GameSceneMap currentMap;
    private GameMapGlobalData currentMapData;
    private GameMapRandallIcon randallMapIcon;

    [SerializeField] private GameMapUIGlobal globalMapCanvas;
    [SerializeField] private GameMapUISimple simpleMapCanvas;
    [SerializeField] private GameMapUITeleportList teleportListCanvas;

    [SerializeField]
    private List<GameSceneMap> sceneMapPrefabList = new List<GameSceneMap>();
    /// <summary>
    /// Instantiated copies of the prefabs, searched by FindMapById and exposed through MapList.
    /// </summary>
    private List<GameSceneMap> sceneMapList = new List<GameSceneMap>();

    public bool IsRandallOnTeleporter = false;
    public bool IsShowingUI = false;
    public bool debugPlayerLocation = false;

    private randallCharacterController randallCC;

    public GameSceneMap CurrentMap{
        get{ return currentMap; }
    }

    public List<GameSceneMap> MapList{
        get{ return sceneMapList; }
    }

    public GameMapCamera MapCamera{
        get{ return mapCamera; }
    }

    public GameMapRandallIcon RandallIcon{
        get{ return randallMapIcon; }
    }
        
    /// <summary>
    /// Setting true takes control from the player at once and needs randallCC, which Update looks
    /// up by object name. Setting false is delayed by WaitToResetShowingUI, so the public
    /// IsShowingUI stays true for a few fixed steps after the map closes.
    /// </summary>
    private bool isShowingUI{
        get{ return IsShowingUI; }
        set{
            if(value)
            {
                randallCC.PLAYERCONTROLLED = false;
                IsShowingUI = value;
            }
            else
            {
                StartCoroutine(WaitToResetShowingUI(value));
            }
        }
    }

    public static GameMapController Instance
    { 
        get{ return smInstance; }
    }

    protected override void Awake()
    {
        // ensure there is onyl one of these objects
        if(smInstance != null)
        {
            // A later copy destroys its whole game object and skips the rest of setup, so the
            // first instance keeps the static reference.
            DestroyObject(gameObject);
            return;
        }

        base.Awake();
        smInstance = this;
        DontDestroyOnLoad(gameObject);
        
        mapCamera = gameObject.GetComponentInChildren<GameMapCamera>();

        // The camera's bounds clamping reads CurrentMap through this back reference.
        mapCamera.MapController = this;
        mapCamera.HideMap();

        // instance all map prefabs in the list
        foreach(GameSceneMap mapPrefab in sceneMapPrefabList)
        {
            GameSceneMap mapObject = (GameSceneMap)Instantiate(mapPrefab);
            if(mapObject)
            {
                // Parenting under this object makes the map instances persist with it across scene
                // loads.
                mapObject.transform.parent = transform;
                mapObject.InitializeMap();
                mapObject.HideMap();
                sceneMapList.Add(mapObject);
            }
        }

        _CanHandleInputs = true;

        currentMap = null;
        
        randallMapIcon = gameObject.GetComponentInChildren<GameMapRandallIcon>();
        if(randallMapIcon)
        {
            randallMapIcon.ActivateObject(false);
        }

        simpleMapCanvas.InitializeCanvas();
        simpleMapCanvas.HideCanvas();

        globalMapCanvas.InitializeCanvas();
        globalMapCanvas.HideCanvas();

        teleportListCanvas.InitializeCanvas();
        teleportListCanvas.HideCanvas();

        // Goes through the property, so even at start-up the delayed reset coroutine runs and ends
        // by calling TogglePlayerStatus(true).
        isShowingUI = false;
    }

    private void Update()
    {
        if(randallCC == null)
        {
            // Polls each frame until an object named RandallCC exists, then stops searching.
            GameObject randall = GameObject.Find("RandallCC");
            if(randall != null)
            {
                randallCC = randall.GetComponent<randallCharacterController>();
            }
        }
    }

    private void TogglePlayerStatus(bool flag)
    {
        if(EncounterController.Instance)
        {
            EncounterController.Instance.SetPlayerStatus(flag);
        }
    }

    private void ToggleCharacterBarMenu(bool flag)
    {
        RandallHUDFrame hudFrame = RandallHUDFrame.Instance;
        if(hudFrame != null)
        {
            hudFrame.ToggleCharacterBarMenu(flag);
        }
    }

    private void ShowUIMap()
    {
        // Nothing happens without a current map, so SetCurrentMap or SetCurrentMapData must have
        // run first.
        if(!isShowingUI && UIFrameManager.Instance!=null && currentMap!=null)
        {
            UIFrameManager.Instance.PushFrame(this);
            TogglePlayerStatus(false);
            ToggleCharacterBarMenu(false);

            simpleMapCanvas.ShowMap(currentMap);
            PushCanvas(simpleMapCanvas);

            isShowingUI = true;
            // Pauses the game while the map is open; HideGameMap restores a time scale of 1.
            Time.timeScale = 0;
        }
    }

    public override void OnMapKey()
    {
        if(isShowingUI)
            HideGameMap();
        else
            ShowUIMap();
    }

    public void PushUIMap(GameSceneMap newMap)
    {
        simpleMapCanvas.HideMap();
        simpleMapCanvas.ShowMap(newMap);
        // Refreshes the simple canvas with newMap, then calls PopCanvas on this frame.
        PopCanvas();
    }

    public void ShowGlobalMap()
    {
        if(!isShowingUI && UIFrameManager.Instance != null)
        {
            UIFrameManager.Instance.PushFrame(this);
            TogglePlayerStatus(false);
            ToggleCharacterBarMenu(false);
            globalMapCanvas.ShowGlobalMap(true);
            PushCanvas(globalMapCanvas);
            isShowingUI = true;
        }
    }

    public void PushGlobalMap()
    {
        globalMapCanvas.ShowGlobalMap(false);
        PushCanvas(globalMapCanvas);
    }

    public void ShowTeleportList(int level)
    {
        teleportListCanvas.ShowTeleportList(level);
        PushCanvas(teleportListCanvas);
    }

    public void HideGameMap()
    {
        if(isShowingUI)
        {
            Debug.Log ("Hide game map");
            ClearFrame();

            if(UIFrameManager.Instance != null)
            {
                UIFrameManager.Instance.PopFrame(this);
            }
            
            simpleMapCanvas.HideMap();
            globalMapCanvas.HideGlobalMap();
            teleportListCanvas.HideCanvas();

            ToggleCharacterBarMenu(true);
            // The false value starts the delayed reset before the time scale returns to 1; that
            // coroutine's WaitForSeconds counts scaled time, so its wait only advances once the
            // scale is back above zero.
            isShowingUI = false;
			Time.timeScale = 1;
        }
    }

    public void SetCurrentMap(int mapId)
    {
        // Negative ids are ignored, and an id with no instantiated map leaves the current map
        // unchanged.
        if(mapId >= 0)
        {
            GameSceneMap newMap = FindMapById(mapId);
            if(newMap == null)
                return;

            currentMap = newMap;
        }
    }

    public void SetCurrentMapData(GameMapGlobalData mapData)
    {
        // The data is stored before the lookup, so with an unknown or negative mapId the data
        // changes while currentMap keeps its previous map.
        currentMapData = mapData;
        SetCurrentMap(mapData.mapId);
    }

    public GameSceneMap FindMapById(int mapId)
    {
        GameSceneMap retVal = null;

        // The first map with a matching id wins; null is returned when none matches.
        foreach(GameSceneMap map in sceneMapList)
        {
            if(map.mapId == mapId)
            {
                retVal = map;
                break;
            }
        }

        return retVal;
    }

    public void UpdateMap(GameMapRandallTracker randallTracker)
    {
        if(currentMap == null || currentMapData == null)
        {
            return;
        }
        Vector2 mapLocation;

        if(GetMapLocationBasedOnTracker(randallTracker, out mapLocation))
        {
            // Unlocks an area of currentMapData.areaToUnlock around the tracked position, and only
            // when that position converts to a map location.
            currentMap.UnlockMapArea(mapLocation, currentMapData.areaToUnlock);
        }
    }

    public bool GetMapLocationBasedOnTracker(GameMapRandallTracker tracker, out Vector2 mapLocation)
    {
        if(currentMapData == null)
        {
            // With no map data, the location is zero and false is returned.
            mapLocation = Vector2.zero;
            return false;
        }

        bool success = false;
        // Inside a map trigger, the trigger's own map transform is used instead of the current map
        // data's transform; the result is whatever that conversion reports.
        if(tracker.IsInMapTrigger)
        {
            success = tracker.MapTrigger.MapTransform.WorldLocationToMapLocation(tracker.RandallPosition, out mapLocation);
        }
        else
        {
            success = currentMapData.MapTransform.WorldLocationToMapLocation(tracker.RandallPosition, out mapLocation);
        }

        return success;
    }

    public void ResetMapData()
    {
        foreach(GameSceneMap map in sceneMapList)
        {
            map.ResetUnlockData();
        }
    }

    public string GetMapNameForLevel(int levelId)
    {
        if(globalMapCanvas != null)
        {
            return globalMapCanvas.GetMapNameForLevel(levelId);
        }
        // Fallback name when no global map canvas is assigned.
        return("UNNAMED MAP");
    }

    IEnumerator WaitToResetShowingUI(bool value)
    {
        // Waits five fixed timesteps of scaled time, which is 0.1 seconds with a 0.02 step, before
        // clearing the flag and restoring the player's status.
        yield return new WaitForSeconds(5 * Time.fixedDeltaTime);
        IsShowingUI = value;
        TogglePlayerStatus(true);
    }
}
