/// <summary>
/// Observer contract with one callback, OnEnemySpawned, which receives the enemy's state
/// controller.
/// </summary>
public interface EnemyInWaveObjectObserver
{
	void OnEnemySpawned(EnemyStateControllerBase enemy);
}
