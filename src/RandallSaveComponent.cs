/*
 * Front end for the platform save back end, which Awake sets to the PC file version if none is
 * present. It shows and hides the loading and saving icons around each operation. Every loaded or
 * freshly created save object is handed to RandallGame.InitializeSaveObject. isSaving stays true
 * from SaveGameData until the back end's completion callback.
 */
using UnityEngine;
using System.Runtime.Serialization.Formatters.Binary;

public class RandallSaveComponent : MonoBehaviour 
{
	private RandallSaveInterface RSI;

	private bool isSaving = false;

	// Use this for initialization
	public void Awake () 
	{
		if (RSI == null)
		{
			RSI = new RandallPCSave();
		}

		RSI.Initialize();
	}

	public void Update()
	{
		if (RSI == null)
		{
			Debug.Log("RSI Null");
			return;
		}

		RSI.Update();
	} 

	public bool SaveDataFound
	{
		get { return RSI.SaveDataWasFound(); }
	}

	public bool IsSaving
	{
		get { return isSaving; }
	}

	public void LoadOrCreateSaveData()
	{
		// With no file, new data is created and passed on immediately, and no icon is shown.
		if (RSI.SaveDataWasFound())
		{
			if (UILoadingIcon.Instance)
			{
				UILoadingIcon.Instance.ShowIcon();
			}

			RSI.LoadGameData(this, OnSaveGameLoaded);
		}
		else
		{
			RandallSaveObject newData = CreateNewGameData();

			RandallGame.Instance.InitializeSaveObject(newData);
		}
	}

	public void CreateSaveData()
	{
		// Existing data is left untouched and is not loaded here.
		if ( !RSI.SaveDataWasFound() )
		{
			RandallSaveObject newData = CreateNewGameData();

			RandallGame.Instance.InitializeSaveObject(newData);
		}

	}

	public RandallSaveObject CreateNewGameData()
	{
		RandallSaveObject saveObject = new RandallSaveObject();

		saveObject.InitializeData();

		saveObject.InitializeCharData(true);

		return saveObject;
	}

	private void OnSaveGameSaved()
	{
		if (UISavingIcon.Instance)
		{
			UISavingIcon.Instance.HideIcon();
		}

		isSaving = false;
	}

	private void OnSaveGameLoaded(RandallSaveObject loaddata)
	{
		if (UILoadingIcon.Instance)
		{
			UILoadingIcon.Instance.HideIcon();
		}

		// A null result, such as the PS4 back end passes, falls back to fresh data, so the game
		// always gets a save object.
		if (loaddata != null)
		{
			RandallGame.Instance.InitializeSaveObject(loaddata);	
		}
		else
		{
			RandallSaveObject newData = CreateNewGameData();

			RandallGame.Instance.InitializeSaveObject(newData);
		}
	}

	public void SaveGameData(RandallSaveObject saveObject)
	{
		isSaving = true;

		if (UISavingIcon.Instance)
		{
			UISavingIcon.Instance.ShowIcon();
		}

		// The hard-mode flag is restored after gathering, so that step cannot change the value
		// that gets saved.
		bool isHard = saveObject.isHardMode;

		saveObject.GatterDataFromGameObjects();

		saveObject.isHardMode = isHard;

		RSI.SaveGameData(this, saveObject, OnSaveGameSaved);
	}

	public void DeleteSaveData()
	{
		RSI.EraseGameData();
		Debug.LogError("borrado");
	}

	public bool TestSaveData()
	{
		return RSI.TestSaveData();	
	}
}
