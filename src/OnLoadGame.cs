/// <summary>
/// Callback type passed to LoadGameData, which receives a RandallSaveObject.
/// </summary>
public delegate void OnLoadGame(RandallSaveObject loaddata);
