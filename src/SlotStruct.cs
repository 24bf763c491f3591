/// <summary>
/// Fields of one save slot: level and scene, checkpoints, Randall's position, health, power, and
/// play time as an int and a string.
/// </summary>
public struct SlotStruct
{
	public int LevelNumber;

	public string LevelName;

	public string SceneName;

	public int ReachedCheckPoint;

	public int LastCheckPointNumber;

	public float RandallX;

	public float RandallY;

	public float RandallZ;

	public int RandallHealth;

	public int RandallPower;

	public int PlayTime;

	public string PlayTimeDigital;
}
