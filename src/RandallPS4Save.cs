using UnityEngine;
using System.Runtime.Serialization.Formatters.Binary;

using Sony.PS4.SavedGame;
using Sony.PS4.SavedGame.Messages;

public class RandallPS4Save : RandallSaveInterface 
{
	private const int kSaveDataMaxSize = 1048576;

	private OnLoadGame loadGameDelegate = null;

	private OnSaveGame saveGameDelegate = null;

	private const bool useDialogs = false;

#if UNITY_PS4
	// Use this for initialization
	public void Initialize () 
	{
	}

	public void OnLoadError(PluginMessage msg)
	{

	}

	public void OnSaveError(PluginMessage msg)
	{
		Debug.LogError(">>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>onsaveerror: " + msg.Text);
	}

	public void Update ()
	{
	}

	public bool SaveDataWasFound()
	{
		return false;
	}

	public void SaveGameData(RandallSaveComponent saveComponent, RandallSaveObject data, OnSaveGame saveCallback)
	{
		saveGameDelegate = saveCallback;

		saveGameDelegate();
	}

	public bool TestSaveData()
	{
		bool success = false;

		return success;
	}

	public void LoadGameData(RandallSaveComponent saveComponent, OnLoadGame loadCallback)
	{
		loadGameDelegate = loadCallback;

		loadGameDelegate(null);
	}

	public void EraseGameData()
	{
		
	}
#endif
}
