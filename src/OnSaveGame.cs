/// <summary>
/// Parameterless callback type passed to SaveGameData in RandallSaveInterface.
/// </summary>
public delegate void OnSaveGame();
