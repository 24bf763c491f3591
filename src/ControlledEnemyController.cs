/*
 * Keeps at most one mentally controlled enemy in a static slot shared by all instances.
 * Registering a new enemy sets InterrumpePosesionMental on the previous one. The slot is cleared
 * by Start, by FinishEnemy for the current enemy, and when the player's respawn ends.
 */
using UnityEngine;

public class ControlledEnemyController : MonoBehaviour {

	bool			isRespawning					= false;

	static EnemyStateControllerBase	currentlyControlledEnemy	= null;
	// Use this for initialization
	void	Start ()
	{
		currentlyControlledEnemy	= null;
	}

	// Update is called once per frame
	void	Update ()
	{
		if (GameController.Instance.RandallIsRespawning && isRespawning == false)
			isRespawning = true;
		if (isRespawning == true && GameController.Instance.RandallIsRespawning == false)
		{
			isRespawning = false;
			currentlyControlledEnemy = null;
		}
	}

	static public	void	RegisterEnemy	(EnemyStateControllerBase enemyToRegister)
	{
		if (currentlyControlledEnemy != null)
		{
			currentlyControlledEnemy.InterrumpePosesionMental = true;
		}
		currentlyControlledEnemy	= enemyToRegister;
	}

	static public	void	FinishEnemy	(EnemyStateControllerBase enemyToRegister)
	{
		// Only the current enemy can clear the slot, so FinishEnemy from an already replaced enemy
		// leaves the newer one registered.
		if (enemyToRegister == currentlyControlledEnemy)
		{
			currentlyControlledEnemy = null;
		}
	}
}
