/*
 * Stores the whole save object as one BinaryFormatter file under Unity's persistent data path.
 * Saving and loading run as coroutines on the caller's component, and each reports back through
 * the callback passed in.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

public class RandallPCSave: RandallSaveInterface
{
	private OnLoadGame loadGameDelegate = null;

	private OnSaveGame saveGameDelegate = null;

	// Use this for initialization
	public void Initialize () 
	{
	}

	public void Update ()
	{
	}

	public bool SaveDataWasFound()
	{
		return File.Exists(GetFilePath());
	}

	public void SaveGameData(RandallSaveComponent saveComponent, RandallSaveObject data, OnSaveGame saveCallback)
	{
		saveComponent.StartCoroutine(SaveGameDataInternal(data, saveCallback));
	}

	private IEnumerator SaveGameDataInternal(RandallSaveObject saveObject, OnSaveGame saveCallback)
	{
		// FileMode.Create replaces any previous save file entirely.
		FileStream file = File.Open(GetFilePath(), FileMode.Create);

		BinaryFormatter bf = new BinaryFormatter();

		bf.Serialize(file, saveObject);

		file.Close();

		yield return new WaitForSeconds(0.1f);

		// The callback fires a tenth of a second after the file is closed.
		saveCallback();

		yield return null;
	}

	public void LoadGameData(RandallSaveComponent saveComponent, OnLoadGame loadCallback)
	{
		saveComponent.StartCoroutine(LoadGameDataInternal(loadCallback));
	}

	public IEnumerator LoadGameDataInternal(OnLoadGame loadCallback)
	{
		BinaryFormatter bf = new BinaryFormatter();

		// Throws if no file exists, so callers check SaveDataWasFound first.
		FileStream file = File.Open(GetFilePath(), FileMode.Open);

		RandallSaveObject saveObject = (RandallSaveObject) bf.Deserialize(file);

		file.Close();

		// Marks the object as read from disk. Loading finishes before the first yield, so the
		// callback runs during StartCoroutine itself.
		saveObject.isNew = false;

		loadCallback(saveObject);

		yield return null;
	}

	private string GetFilePath()
	{
		return Application.persistentDataPath + "/RandallData.dat";
	}

	public void EraseGameData()
	{
		File.Delete(GetFilePath());
	}

	public bool TestSaveData()
	{
		return true;
	}

}
