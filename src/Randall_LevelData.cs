using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

// Used to save level specific object data
[Serializable]
public class RandallLevelObjectData
{
    public int id;      // Id of the object. It should be unique per level.
    public int value;   // Any integer value you want to store.
}

// Saved in LevelNavigationData objects to store teleport loocations, names and access
[Serializable]
public class RandallLevelTeleportData
{
    public string name;         // Name of the location
    public int teleportId;      // Id of this teleport location.
    public int spawnId;         // Id of the spawnpoint associeted with the teleport.
    public int roomId;          // Id of the room associated with the teleport location.
    /// <summary>
    /// Not serialized, so an unlock lasts only as long as this instance. A new one starts locked,
    /// and roomId stays 0 because the constructor does not set it.
    /// </summary>
    [NonSerialized]
    public bool isUnlocked;     // Is this teleport location unlocked?


    public RandallLevelTeleportData()
    {
        name = "Unnamed TP";
        teleportId = 0;
        spawnId = 0;
        isUnlocked = false;
    }
}

// A level data navigation class
public class LevelNavigationData : MonoBehaviour
{
    /// <summary>
    /// One per level, found as a child of RandallLevelData when that object wakes.
    /// </summary>
    [SerializeField]
    private int levelId;            //  Level unique id. It should be unique to all levels for restoring last location.
    [SerializeField]
    private string mapNameToLoad;   //  The map name to use for loading the map from the laoding scene.
    [SerializeField]
    private bool isHidden;          //  Is this LevelData hidden?
    [NonSerialized]
    public bool isUnlocked;         //  If this LevelData is unlocked or not.
    [SerializeField]
    private List<RandallLevelTeleportData> teleportDataList = new List<RandallLevelTeleportData>();         //  Telport list locations.
    /// <summary>
    /// Not serialized, so values live only in memory. Because RandallLevelData persists across
    /// scenes, they last for the session.
    /// </summary>
    private List<RandallLevelObjectData> objectDataList = new List<RandallLevelObjectData>();               //  Unsaved object data.

    // We need to access this data from outside the class.
    public int LevelId
    {
        get
        {
            return levelId;
        }
    }
    public string LevelNameToLoad
    {
        get
        {
            return mapNameToLoad;
        }
    }
    public bool Hidden
    {
        get
        {
            return isHidden;
        }
    }

    public List<RandallLevelTeleportData> TeleportDataList
    {
        get
        {
            return teleportDataList;
        }
    }

    public List<RandallLevelObjectData> ObjectDataList
    {
        get
        {
            return objectDataList;
        }
    }

    #region Monobehaviour
    /// <summary>
    /// Replacing the list drops any value set before this Start ran.
    /// </summary>
    void Start()
    {
        // On start reset objectDataList.
        objectDataList = new List<RandallLevelObjectData>();
    }
    #endregion


    // Returns true if the teleport is unlocked, false if is not.
    public bool IsTeleportUnlocked(int teleportId)
    {
        bool unlocked = false;
        bool found = false;
        for (int i = 0; i < teleportDataList.Count && !found; ++i)
        {
            RandallLevelTeleportData teleportData = teleportDataList[i];
            if (teleportData.teleportId == teleportId)
            {
                found = true;
                unlocked = teleportData.isUnlocked;
            }
        }
        
        return unlocked;
    }

    // Unclocks a teleport, only if the teleport exists in this leveldata
    public void UnlockTeleport(int teleportId)
    {
        bool found = false;
        if (teleportDataList != null)
        {
            for (int i = 0; i < teleportDataList.Count && !found; ++i)
            {
                RandallLevelTeleportData teleportData = teleportDataList[i];
                if (teleportData.teleportId == teleportId)
                {
                    found = true;
                    teleportData.isUnlocked = true;
                }
            }
        }
        if (!found)
        {
            Debug.LogError("Teleport " + teleportId + " was not declared in RandallLevelData prefab.");
        }
    }

    // Returns the value of the id if exists in the objectDataList, returns false if the value is not found.
    public bool GetObjectDataValue(int id, ref int value)
    {
        bool found = false;
        if (objectDataList != null)
        {
            for (int i = 0; i < objectDataList.Count && !found; ++i)
            {
                RandallLevelObjectData objData = objectDataList[i];
                if (objData.id == id)
                {
                    value = objData.value;
                    found = true;
                }
            }
        }
        return found;
    }

    // Adds the value to the objetDataList id. If the id is not in the list it creates a new one.
    public bool SetObjectDataValue(int id, int value)
    {
        bool found = false;
        for (int i = 0; i < objectDataList.Count && !found; ++i)
        {
            RandallLevelObjectData objData = objectDataList[i];
            if (objData.id == id)
            {
                objData.value = value;
                found = true;
            }
        }
        if(!found)
        {
            RandallLevelObjectData objData = new RandallLevelObjectData();
            objData.id = id;
            objData.value = value;
            objectDataList.Add(objData);
        }

        return found;
    }

}


// Main level data class. Includes all LevelNavigationData components for access.
public class RandallLevelData : MonoBehaviour {

    #region Singleton
    private static RandallLevelData smInstance = null;
    public static RandallLevelData Instance
    {
        get
        {
            return smInstance;
        }
    } 
    #endregion
    #region Public Access
    private List<LevelNavigationData> levelList = new List<LevelNavigationData>();
    public List<LevelNavigationData> LevelList
    {
        get
        {
            return levelList;
        }
    } 
    #endregion
    #region Monobehaviour
    void Awake()
    {
        // Is the first instance of this object?
        if (smInstance != null)
        {
            DestroyObject(gameObject);
            return;
        }

        smInstance = this;
        DontDestroyOnLoad(gameObject);
        levelList = new List<LevelNavigationData>();
        LevelNavigationData[] list = GetComponentsInChildren<LevelNavigationData>();
        foreach (LevelNavigationData navData in list)
        {
            levelList.Add(navData);
        }
    } 
    #endregion

    // Get the LevelNavigationData object from the levelId if exists.
    public LevelNavigationData GetLevelNavigationData(int levelId)
    {
        LevelNavigationData foundNavigation = null;
        for (int i = 0; i < levelList.Count && foundNavigation == null; ++i)
        {
            LevelNavigationData nav = levelList[i];
            if (nav.LevelId == levelId)
            {
                foundNavigation = nav;
            }
        }
        return foundNavigation;
    }

    public void UnlockTeleport(int level, int teleportId)
    {
        LevelNavigationData navData = GetLevelNavigationData(level);
        if (navData != null)
        {
            navData.UnlockTeleport(teleportId);
        }
    }
}
