/*
 * Runs the level's play state: it ensures a PersistentControllers object exists, finds the player
 * objects by tag, counts seconds spent playing, and loads the next level once the state becomes
 * Terminated. Other scripts change the state through PauseGame, ResumeGame and TerminateLevel, or
 * by writing gameState directly, and Update and the CountTime coroutine react to it.
 * LevelsMapController.Instance must exist when the level ends.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameStateController : MonoBehaviour {
	
	public enum GameState{
		Playing = 1,
		Pause = 2,
		GameOver = 3,
		Terminated = 4
	}

	private GameObject _randall;
	private GameObject _randallCharacterController;
	private Vector3 initialPosition;
	public static GameStateController Instance;
	public GameStateController.GameState gameState = GameStateController.GameState.Playing;
	/// <summary>
	/// Returned by GetRandallHealth; nothing in this class changes it from 100.
	/// </summary>
	private float randallHealth = 100.0f;
	public int playedTime;
	
	void Awake () 
	{
		Instance = this;
		// Loads the prefab from Resources only when no object carries the PersistentControllers
		// tag; renaming drops the "(Clone)" suffix Unity adds.
		if(GameObject.FindGameObjectsWithTag("PersistentControllers").Length == 0)
		{
			GameObject persistent = (GameObject) Instantiate(Resources.Load("PersistentControllers", typeof(GameObject)), Vector3.zero, Quaternion.identity);
			persistent.name = "PersistentControllers";
		}
			
	}
	
	void Start () 
	{
		Randall = GameObject.FindGameObjectWithTag("Randall");
		RandallCharacterController = GameObject.FindGameObjectWithTag("RandallCC");
		// Randall must be found by its tag, since its position is read at once.
		initialPosition = Randall.transform.position;
		StartCoroutine(CountTime());
		InitLevel();
		
		
		
	}
	
	void Update () 
	{
		if(gameState == GameState.GameOver)
		{
			
		}
		else if(gameState == GameState.Playing)
		{
			
		}
		else if(gameState == GameState.Pause)
		{
		}
		else if(gameState == GameState.Terminated)
		{
			// LevelsMapController then resets checkpoint data, saves the next level for the
			// current slot, and supplies that level's scene to load.
			SaveTotalTime();
			LevelsMapController.Instance.SetNextLevel();
			Application.LoadLevel(LevelsMapController.Instance.GetCurrentSceneName());
		}
	}
	
	/// <summary>
	/// Adds one to playedTime per second of scaled time while Playing; WaitForSeconds does not
	/// advance while Time.timeScale is 0, and the loop lasts as long as the coroutine runs.
	/// </summary>
	private IEnumerator CountTime()
	{
		while(true)
		{
			if(gameState == GameStateController.GameState.Playing)
			{
				playedTime++;
			}
			
			yield return new WaitForSeconds(1);
		}
	}
	
	public void InitLevel()
	{	
	}
	
	public void TerminateLevel()
	{
		gameState = GameStateController.GameState.Terminated;
	}
	
	public void SaveTotalTime()
	{
	}
	
	public void PauseGame()
	{
		gameState = GameStateController.GameState.Pause;
	}
	
	public void ResumeGame()
	{
		gameState = GameStateController.GameState.Playing;
	}
	
	public float GetRandallHealth()
	{
		return randallHealth;
	}
	
	public void ApplyDamageToRandall(float damage)
	{
	}
	
	#region properties
	
	public GameObject Randall 
	{
		get
		{
			return this._randall;
		}
		set
		{
			this._randall = value;
		}	
	}
	
	public GameObject RandallCharacterController 
	{
		get
		{
			return this._randallCharacterController;
		}
		set
		{
			this._randallCharacterController = value;
		}	
	}
	
	#endregion
}
