/// <summary>
/// Wave enemy origin: SpawnedAtRuntime (default 0) or SpawnedAtDesign (1).
/// </summary>
public enum EnemyInEncounterWaveType
{
	SpawnedAtRuntime,
	SpawnedAtDesign
}
