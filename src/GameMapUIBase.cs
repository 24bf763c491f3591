/*
 * Base map canvas that fills in the current level's map name and shows the player's credits as the
 * reward before opening; subclasses override UpdateMapData to choose the name.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameMapUIBase : UICanvas
{
	[SerializeField] private Text mapName;
	[SerializeField] private Text reward;

	#region Properties
	public string MapName{
		get{return mapName != null ? mapName.text : "No NAME"; }
		set{ if(mapName != null){ mapName.text = value; }}
	}

	public int Reward {
			// The value is clamped to 0–9999, so 12345 shows as 9999 and -5 shows as 0.
			set{ if(reward != null){ reward.text = Mathf.Clamp(value, 0, 9999).ToString(); } }
	}
	#endregion

	public override void ShowCanvas()
	{
		UpdateMapData(true);
		Reward = GetRewardValue();
		base.ShowCanvas();
	}

	protected virtual void UpdateMapData(bool instant)
	{
		int currentLevel = RandallGame.Instance.CurrentLevel;
		MapName = GameMapController.Instance.GetMapNameForLevel(currentLevel);
	}

	private int GetRewardValue()
	{
		int rewardCredits = 0;
		if(EncounterController.Instance != null)
		{
			float randallCredit = EncounterController.Instance.remunerationManager.Credits;
			// Credits are floored, so 3.9 becomes 3; with no encounter controller the reward is 0.
			rewardCredits = Mathf.FloorToInt(randallCredit);
		}

		return rewardCredits;
	}
}
