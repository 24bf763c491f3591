/*
 * Holds a fixed table of three levels and tracks which one is current, saving each change into the
 * active save slot through GameDataController. SetFirstLevel and SetNextLevel both write the level
 * number, scene and name, and GetCurrentSceneName then supplies the scene to load.
 */
using UnityEngine;


//Controller that takes care of managing all in-game levels
public class LevelsMapController : MonoBehaviour 
{
	public struct Level
	{
		public string LevelName;
		public string SceneName;
	}
	
	private Level[] levels;
	public static LevelsMapController Instance;
	private int MaxLevels = 3;
	public int currentLevel = -1;
	
	/// <summary>
	/// Set-once: a value is taken only while currentLevel is -1, whereas SetFirstLevel and
	/// SetNextLevel assign the field directly.
	/// </summary>
	public int CurrentLevel
	{
		get
		{
			return currentLevel;
		}
		set
		{
			if(currentLevel == -1)
			{
				currentLevel = value;
			}
		}
	}
	
	
	public Level[] Levels
	{
		get
		{
			return levels;
		}
	}
	
	void Awake()
	{
		Instance = this;
		levels = new Level[MaxLevels];
		levels[0] =  new Level { LevelName = "Randall",  SceneName = "Randall" };
		levels[1] =  new Level { LevelName = "Second Demo Level",  SceneName = "DemoLevel2" };
		levels[2] =  new Level { LevelName = "tHIRD Demo Level",  SceneName = "DemoLevel3" };
	}
	
	public void SetFirstLevel()
	{
		currentLevel = 0;
	 	GameDataController.Instance.SaveLevel(currentLevel, levels[currentLevel].SceneName, levels[currentLevel].LevelName);
	}

	/// <summary>
	/// Increments before use; for example, from 0 the saved level becomes index 1, "DemoLevel2".
	/// Checkpoint data is reset first, so the new level starts without the old checkpoint.
	/// </summary>
	public void SetNextLevel()
	{
		currentLevel++;
		GameDataController.Instance.ResetLevel();
		print("CURRENT " + currentLevel);
		print("arreglo " + Levels.Length);
	   GameDataController.Instance.SaveLevel(currentLevel, levels[currentLevel].SceneName, levels[currentLevel].LevelName);
	}
	
	public string GetCurrentSceneName()
	{
		return levels[currentLevel].SceneName;
	}

}
