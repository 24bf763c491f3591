/*
 * Persists one int per object in the current level's navigation data, keyed by objectId. Every
 * read and write of Data goes straight to that store, with nothing cached here.
 */
using UnityEngine;

public class LevelObjectSave : MonoBehaviour {

    [SerializeField]
    private int objectId;
    [SerializeField]
    private int defaultValue;

    public int Data {
        get {
            return LoadData();
        }

        set {
            SaveData(value);
        }
    }


    private int LoadData() {
        int levelId = RandallGame.Instance.CurrentLevel;
        LevelNavigationData levelData = RandallGame.Instance.LevelData.GetLevelNavigationData(levelId);

        // defaultValue is returned when the level has no navigation data, or when
        // GetObjectDataValue leaves the ref unchanged.
        int data = defaultValue;
        if (levelData) {
            levelData.GetObjectDataValue(objectId, ref data);
        }

        return data;
    }

    private void SaveData(int newData) {
        int levelId = RandallGame.Instance.CurrentLevel;
        LevelNavigationData levelData = RandallGame.Instance.LevelData.GetLevelNavigationData(levelId);

        if (levelData) {
            levelData.SetObjectDataValue(objectId, newData);
        }
    }
}
