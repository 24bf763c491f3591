/// <summary>
/// Layer indices: the characters use 26 (the hero and mind-controlled enemies) and 27 (enemies),
/// see EnemyControllerBasico.MindControlEnemy; 1 is the dummy layer that MoveControlRebotanteEnemy
/// also keeps apart from both.
/// </summary>
public enum libLayer
{
	items = 1,
	enemyPasado = 26,
	enemy = 27
}
