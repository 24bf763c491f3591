/// <summary>
/// Save backend contract: Initialize, Update, checking for save data, saving or loading with
/// callbacks, erasing, and testing.
/// </summary>
public interface RandallSaveInterface
{
	void Initialize();
	void Update();
	bool SaveDataWasFound();
	void SaveGameData(RandallSaveComponent saveComponent, RandallSaveObject data, OnSaveGame saveCallback);
	void LoadGameData(RandallSaveComponent saveComponent, OnLoadGame loadCallback);
	void EraseGameData();
	bool TestSaveData();
}
