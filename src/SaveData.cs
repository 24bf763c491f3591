using System;
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

#if UNITY_EDITOR
using UnityEditor;
#endif

public class SaveDataObjects : MonoBehaviour {
	
	public static SaveDataObjects instance;//singleton

	public List<GameInfo> SavedGameSlots = new List<GameInfo>();
	public int SelectedGameSlot=-1;

	void Awake()
	{
		if (instance == null) 
		{
			instance= this;
		}
		else if (instance != this) 
		{
			Destroy (this.gameObject);
		}
	}



	public static void Save()
	{

	}
		
	public static void Load()
	{		
		
	}

}


[Serializable]
public class LevelInfo
{
	public LevelName    Name;
	public string       SceneName;
	public int          TotalSecrets;
	public int          TotalPickups;
}

[Serializable]
public class LevelProgressInfo
{
	public LevelInfo level;
	public float TotalTimeInSeconds = 0;
	public int SecretsFound = 0;
	public int PickupsFound = 0;
	public int TotalEnemiesKilled = 0;

	public int TotalEnemiesSpared = 0;
}

[Serializable]
public class GameInfo
{
	public float RandallCurrentLifeValue;
	public float RandallCurrentEnergyValue;
	public List<LevelProgressInfo>  ComlpetedLevelCollection = new List<LevelProgressInfo>();
}
