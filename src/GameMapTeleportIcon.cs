/*
 * Teleport marker whose visibility follows the current level's teleport unlock state rather than
 * player proximity; the proximity unlock is overridden to do nothing.
 */
using UnityEngine;

public class GameMapTeleportIcon : GameMapIcon
{
	public int teleportId = -1;

	public override void VerifyIconVisibility()
	{
		if(IsTeleportActive())
		{
			WasFound = true;
			gameObject.SetActive(true);
		}
		else
		{
			WasFound = false;
			HideIcon();
		}
	}

	public override void TryUnlockIcon(Vector3 mapLocation)
	{
	}

	private bool IsTeleportActive()
	{
		bool isActive = false;
		
		// A teleportId of -1, or no navigation data for the current level, counts as inactive.
		if(teleportId != -1)
		{
			int currentLevel = RandallGame.Instance.CurrentLevel;
			LevelNavigationData nav = RandallGame.Instance.LevelData.GetLevelNavigationData(currentLevel);
			if(nav != null)
			{
				isActive = nav.IsTeleportUnlocked(teleportId);
			}
		}

		return isActive;
	}
}
