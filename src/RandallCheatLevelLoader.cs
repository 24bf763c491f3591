/*
 * Cheat page for jumping to any level, with three rows: a level number, a spawn point and a load
 * command. Up and down move the yellow highlight between rows, stopping at the ends. Left and
 * right step the highlighted number within its range. Accept on the load row closes the cheat menu
 * and travels.
 */
using UnityEngine;
using UnityEngine.UI;

public class RandallCheatLevelLoader : RandallCheatCanvas 
{
	enum CheatOption
	{
		/// <summary>
		/// None is never highlighted; the key handlers use it to mean there is no row to move to.
		/// </summary>
		None,
		Level,
		SpawnPoint,
		LoadLevel,
	};
	
	public Text levelText;
	public Text spawnPointText;
	public Text loadLevelText;

    int currentLevel = 0;
    /// <summary>
    /// Assigning the property rather than the field keeps the label in step with the value.
    /// </summary>
    public int Level
    {
        get
        {
            return currentLevel;
        }
        set
        {
            currentLevel = value;
            if (levelText)
            {
                levelText.text = "Level To Load:\t\t\t" + value;
            }
        }
    }
	
    int currentSpawnPoint = 0;
    public int SpawnPoint
    {
        get
        {
            return currentSpawnPoint;
        }
        set
        {
            currentSpawnPoint = value;
            if (spawnPointText)
            {
			
				spawnPointText.text = "SpawnPoint to Use:\t\t\t" + value;
            }
        }
    }
	
	int currentRoomId = 0;
    public int RoomId
    {
        get
        {
            return currentRoomId;
        }
        set
        {
            currentRoomId = value;
        }
    }
	
	CheatOption selectedOption = CheatOption.Level;

	public override void ShowCanvas ()
	{
		base.ShowCanvas ();

		// Each opening starts from where the player is now and puts the highlight back on the
		// level row.
		Level = RandallGame.Instance.CurrentLevel;
		SpawnPoint = RandallGame.Instance.CurrentSpawnPoint;
		RoomId = RandallGame.Instance.CurrentRoomId;
		UpdateSelectedOption( CheatOption.Level );
	}
	
	void UpdateSelectedOption( CheatOption newOption )
	{
		// The old row turns white before the new one turns yellow, so selecting the same row
		// leaves it yellow.
		Text oldText =  GetTextForOption( selectedOption );
		if( oldText )
		{
			oldText.color = Color.white;
		}
		
		Text newText =  GetTextForOption( newOption );
		if( newText )
		{
			newText.color = Color.yellow;
		}
		
		selectedOption = newOption;
	}
	
	Text GetTextForOption( CheatOption option )
	{
		Text outSelObject = null;
		switch( option )
		{
			case CheatOption.Level:
			{
				outSelObject = levelText;
				break;
			}
			
			case CheatOption.SpawnPoint:
			{
				outSelObject = spawnPointText;
				break;
			}
			
			case CheatOption.LoadLevel:
			{
				outSelObject =  loadLevelText;
				break;
			}
		}
		
		return outSelObject;
	}

	public override void OnAcceptKey ()
	{
		if( selectedOption == CheatOption.LoadLevel )
		{
			RandallCheatFrame.Instance.CloseCheats();
			
			RandallGame.Instance.TravelToLevel(Level, SpawnPoint, -1);
		}
	}
	
	public override void OnUpKey()
	{
		CheatOption newSelOption = CheatOption.None;
		switch( selectedOption )
		{
			case CheatOption.SpawnPoint:
			{
				newSelOption = CheatOption.Level;
				break;
			}
			
			case CheatOption.LoadLevel:
			{
				newSelOption = CheatOption.SpawnPoint;
				break;
			}
		}
		
		if( newSelOption != CheatOption.None )
		{
			UpdateSelectedOption( newSelOption );
		}
	}
	
	public override void OnDownKey()
	{
		CheatOption newSelOption = CheatOption.None;
		switch( selectedOption )
		{
			case CheatOption.Level:
			{
				newSelOption = CheatOption.SpawnPoint;
				break;
			}
			
			case CheatOption.SpawnPoint:
			{
				newSelOption = CheatOption.LoadLevel;
				break;
			}
		}
		
		if( newSelOption != CheatOption.None )
		{
			UpdateSelectedOption( newSelOption );
		}
	}
	
	public override void OnLeftKey()
	{
		switch( selectedOption )
		{
			case CheatOption.Level:
			{
				// Clamped to 0..15, so a value outside this range, as read from the game, snaps
				// into it on the first press; for example, 20 becomes 15.
				Level = Mathf.Clamp( Level - 1, 0, 15 );
				break;
			}
			
			case CheatOption.SpawnPoint:
			{
				// Spawn points range over 0..50 by the same rule.
				SpawnPoint = Mathf.Clamp( SpawnPoint - 1, 0, 50);
				break;
			}
		}
	}
	
	public override void OnRightKey()
	{
		switch( selectedOption )
		{
			case CheatOption.Level:
			{
				Level = Mathf.Clamp( Level + 1, 0, 15 );
				break;
			}
			
			case CheatOption.SpawnPoint:
			{
				SpawnPoint = Mathf.Clamp(SpawnPoint + 1, 0, 50);
				break;
			}
		}
	}
}
