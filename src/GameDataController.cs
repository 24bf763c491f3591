/*
 * Keeps save slots and game settings in PlayerPrefs, and cycles a coloured section sphere. Each
 * slot's values live under a key name with the slot number appended, and a LevelNumber of -1 marks
 * a slot as empty. SetSlots gives every missing slot its keys, which SetFreeSlot relies on. The
 * slot chosen through CurrentSlot, SetFreeSlot or SetLastPlayedSlot then supplies the key suffix
 * for every in-game read and write. Instance is set in Awake so other controllers can reach it.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameDataController:MonoBehaviour{
	
	/// <summary>
	/// Summary computed by SetSlotsState: no slot played, some played with room left, or every slot
	/// played.
	/// </summary>
	public enum SlotStates
	{
		AllSpace,
		PlayedAndSpace,
		PlayedAndNoSpace,
	}

	public GameObject SectionSphere;
	public int TotalSectiones = 0;
	/// <summary>
	/// Index of the active section, where 0 means the sphere is hidden; both ScrollSections and the
	/// public property change it.
	/// </summary>
	private int _currentSection = 0;
	private SlotStates slotState;
	public int CurrentSection
	{
		get
		{
			return this._currentSection;
		}
		set
		{
			this._currentSection = value;
		}
	}
	
	/// <summary>
	/// Write-only and set-once: a value is taken only while currentSlot is -1, and is then stored
	/// as LastPlayedSlot; ResetSlot makes it writable again.
	/// </summary>
	public int CurrentSlot
	{
		set
		{
			if( currentSlot == -1 )
			{
				currentSlot = value;
				SaveLastPlayedSlot();
			}
		}
	}
	
	public int MaxSlots 
	{
		get
		{
			return maxSlots;
		}
	}

	public SlotStates SlotState
	{
		get
		{
			return slotState;
		}
	}
	private readonly int maxSlots = 5;
	/// <summary>
	/// -1 means no slot is chosen yet, so any per-slot key built in that state ends in "-1", the
	/// same keys EraseDemoSlot clears.
	/// </summary>
	private int currentSlot = -1;
	/// <summary>
	/// Start fills this with eight colours; ScrollSections indexes it by section number, so index 0
	/// (white) is never applied.
	/// </summary>
	private List<Color> ColorSphere = new List<Color>();
	public static GameDataController Instance;
	
	void Awake ()
	{
		Instance = this;
	}
	
	void Start ()
	{
	  	Color color = new Color();
	   	color = Color.white; ColorSphere.Add(color);
		color = Color.red; ColorSphere.Add(color);
		color = Color.cyan; ColorSphere.Add(color);
		color = Color.green; ColorSphere.Add(color);
		color = Color.yellow; ColorSphere.Add(color);
		color = Color.blue; ColorSphere.Add(color);
		color = Color.gray; ColorSphere.Add(color); 
		color = Color.magenta; ColorSphere.Add(color);
		
	}
	
	void Update (){

	}
	
	/// <summary>
	/// Advances the section and wraps to 0 once it passes TotalSectiones; for example, with
	/// TotalSectiones 3 the sequence from 0 is 1, 2, 3, 0. Section 0 hides the sphere, and any
	/// other section shows it tinted with the colour at that index, so Start must already have
	/// filled the list.
	/// </summary>
	public void ScrollSections(){
	    this._currentSection++;           	
	    if(this._currentSection > this.TotalSectiones) {
	         this._currentSection = 0;//Select first Element
	    }
		if(this._currentSection==0) 
			this.SectionSphere.SetActive(false);
		else{
			this.SectionSphere.GetComponent<Renderer>().material.color = this.ColorSphere[this._currentSection];
			this.SectionSphere.SetActive(true);
		}
	}
	
	/// <summary>
	/// Writes the empty-slot defaults for one slot and flushes them to disk: level -1, no
	/// checkpoint, empty names, the origin position, 100 health and power, and zero play time.
	/// These are the keys GetSlotData reads back.
	/// </summary>
	public void EraseSlot(int slotNumber)
	{
		PlayerPrefs.SetInt("LevelNumber" + slotNumber.ToString(), -1);
		PlayerPrefs.SetInt("ReachedCheckPoint" + slotNumber.ToString(), 0);
		PlayerPrefs.SetString("LevelName" + slotNumber.ToString(), string.Empty);
		PlayerPrefs.SetString("SceneName" + slotNumber.ToString(), string.Empty);
		PlayerPrefs.SetInt("LastCheckPointNumber" + slotNumber.ToString(), 0);
		PlayerPrefs.SetFloat("RandallX" + slotNumber.ToString(), 0.0f);
		PlayerPrefs.SetFloat("RandallY" + slotNumber.ToString(), 0.0f);
		PlayerPrefs.SetFloat("RandallZ" + slotNumber.ToString(), 0.0f);
		PlayerPrefs.SetInt("RandallHealth" + slotNumber.ToString(), 100);
		PlayerPrefs.SetInt("RandallPower" + slotNumber.ToString(), 100);		
		PlayerPrefs.SetInt("PlayTime" + slotNumber.ToString(), 0);
		PlayerPrefs.Save();
	}
	
	/// <summary>
	/// Does not call Save, so the value reaches disk at a later Save from another method or when
	/// the application quits.
	/// </summary>
	private void SaveLastPlayedSlot()
	{
		PlayerPrefs.SetInt("LastPlayedSlot", currentSlot);
	}
	
	/// <summary>
	/// Restores the slot from LastPlayedSlot, bypassing the set-once rule of CurrentSlot; if the
	/// key is absent, PlayerPrefs returns 0 and slot 0 is selected.
	/// </summary>
	public void SetLastPlayedSlot()
	{
		currentSlot = PlayerPrefs.GetInt("LastPlayedSlot");
	}
	
	/// <summary>
	/// Initializes only those of slots 0 to 4 that have no LevelNumber key, so existing saves are
	/// left untouched.
	/// </summary>
	public void SetSlots() 
	{
		for(int i = 0; i < maxSlots; i++)
		{
			if(!PlayerPrefs.HasKey("LevelNumber" + i.ToString()))
			{
				EraseSlot(i);
			}
		}
	}
	
	/// <summary>
	/// Takes the first slot whose LevelNumber is -1. A slot with no key reads as 0 and so counts as
	/// used, which is why SetSlots has to run first. An already chosen slot is kept, but
	/// LastPlayedSlot is still written; if no slot is free, nothing changes.
	/// </summary>
	public void SetFreeSlot()
	{
		for(int i = 0; i < maxSlots; i++)
		{
			if(PlayerPrefs.GetInt("LevelNumber" + i.ToString()) == -1)
			{
				if(currentSlot == -1)
				{
					currentSlot = i;
				}
				SaveLastPlayedSlot();
				break;
			}
		}
	}
	
	/// <summary>
	/// Clears the slot numbered -1, whose keys are the ones the per-slot methods use while no slot
	/// is chosen.
	/// </summary>
	public void EraseDemoSlot()
	{
		EraseSlot(-1);
	}
	
	public void ResetSlot()
	{
		currentSlot = -1;
	}
	
	/// <summary>
	/// Counts the slots whose LevelNumber is above -1. With maxSlots 5, a count of 0 gives
	/// AllSpace, 5 gives PlayedAndNoSpace, and 1 to 4 give PlayedAndSpace.
	/// </summary>
	public void SetSlotsState()
	{
		int playedSlots = 0;
		for(int i = 0; i < maxSlots; i++)
		{
			if(PlayerPrefs.HasKey("LevelNumber" + i.ToString()) && PlayerPrefs.GetInt("LevelNumber" + i.ToString()) > -1)
			{
				playedSlots++;
			}
		}
		
		if(playedSlots == 0)
			slotState = SlotStates.AllSpace;
		if(playedSlots == maxSlots)
			slotState = SlotStates.PlayedAndNoSpace;
		if(playedSlots > 0 && playedSlots < maxSlots)
			slotState = SlotStates.PlayedAndSpace;
	}
	
	/// <summary>
	/// Reads one slot into a SlotStruct; any key that was never written comes back as 0, 0.0 or an
	/// empty string.
	/// </summary>
	public SlotStruct GetSlotData(int slotNumber)
	{
		SlotStruct slotData = new SlotStruct();
		slotData.LevelNumber = PlayerPrefs.GetInt("LevelNumber" + slotNumber.ToString());
		slotData.LevelName = PlayerPrefs.GetString("LevelName" + slotNumber.ToString());
		slotData.SceneName = PlayerPrefs.GetString("SceneName" + slotNumber.ToString());
		slotData.PlayTime = PlayerPrefs.GetInt("PlayTime" + slotNumber.ToString());
		slotData.RandallHealth = PlayerPrefs.GetInt("RandallHealth" + slotNumber.ToString());
		slotData.RandallPower = PlayerPrefs.GetInt("RandallPower" + slotNumber.ToString());		
		slotData.RandallX = PlayerPrefs.GetFloat("RandallX" + slotNumber.ToString());
		slotData.RandallY = PlayerPrefs.GetFloat("RandallY" + slotNumber.ToString());
		slotData.RandallZ = PlayerPrefs.GetFloat("RandallZ" + slotNumber.ToString());
		slotData.ReachedCheckPoint = PlayerPrefs.GetInt("ReachedCheckPoint" + slotNumber.ToString());
		slotData.LastCheckPointNumber = PlayerPrefs.GetInt("LastCheckPointNumber" + slotNumber.ToString());
		
		return slotData;
	
	}
	
	public int GetLevelFromLastPlayedSlot()
	{
		return PlayerPrefs.GetInt("LevelNumber" + currentSlot.ToString());
	}

	/// <summary>
	/// True only when the slot's flag is stored as exactly 1; a missing key or any other value
	/// gives false.
	/// </summary>
	public bool isReachedCheckPoint()
	{
		if(PlayerPrefs.HasKey("ReachedCheckPoint" + currentSlot.ToString()))
		{
			if(PlayerPrefs.GetInt("ReachedCheckPoint" + currentSlot.ToString()) == 1)
			{
				return true;
			}
			else
			{
				return false;
			}
		}
		else
		{
			return false;
		}
	}
	
	/// <summary>
	/// Marks the checkpoint as reached and stores its number, its position and a health value reset
	/// to 100; power and play time are left as they are.
	/// </summary>
	public void SaveCheckPoint(Vector3 checkPointPosition, int checkPointNumber)
	{
		int health = 100;
		
		PlayerPrefs.SetInt("ReachedCheckPoint" + currentSlot.ToString(), 1);
		PlayerPrefs.SetInt("LastCheckPointNumber" + currentSlot.ToString(), checkPointNumber);
		PlayerPrefs.SetFloat("RandallX" + currentSlot.ToString(), checkPointPosition.x);
		PlayerPrefs.SetFloat("RandallY" + currentSlot.ToString(), checkPointPosition.y);
		PlayerPrefs.SetFloat("RandallZ" + currentSlot.ToString(), checkPointPosition.z);
		PlayerPrefs.SetInt("RandallHealth" + currentSlot.ToString(), health);
		PlayerPrefs.Save();
	}

	/// <summary>
	/// The settings below use global keys with no slot suffix.
	/// </summary>
	public void SaveLanguage(string language)
	{
		PlayerPrefs.SetString("Language", language);
		PlayerPrefs.Save();
	}
	
	public void SaveActivateSubtitles(bool activateSubtitles)
	{
		int activate = (activateSubtitles == true) ? 1 : 0;
		PlayerPrefs.SetInt("ActivateSubtitles", activate);
		PlayerPrefs.Save();
	}
	
	public void SaveSubtitlesLanguage(string language)
	{
		PlayerPrefs.SetString("SubtitlesLanguage", language);
		PlayerPrefs.Save();
	}

	/// <summary>
	/// Falls back to "EN" when no language has been saved; GetSubtitlesLanguage does the same.
	/// </summary>
	public string GetLanguage()
	{
		return PlayerPrefs.GetString("Language", "EN");
	}

	/// <summary>
	/// Subtitles count as off unless the stored value is exactly 1.
	/// </summary>
	public bool GetActivateSubtitles()
	{
		return (PlayerPrefs.GetInt("ActivateSubtitles", 0) == 1) ?  true : false;
	}

	public string GetSubtitlesLanguage()
	{
		return PlayerPrefs.GetString("SubtitlesLanguage", "EN");
	}

	/// <summary>
	/// Writes both volumes without calling Save; a volume that was never set reads back as 0 from
	/// the getters below.
	/// </summary>
	public void SaveSoundVolumes(float musicVolume, float fxVolume)
	{
		PlayerPrefs.SetFloat("MusicVolume", musicVolume);
		PlayerPrefs.SetFloat("FxVolume", fxVolume);
	}
	
	public float GetMusicVolume()
	{
		return PlayerPrefs.GetFloat("MusicVolume");
	}
	
	public float GetFxVolume()
	{
		return PlayerPrefs.GetFloat("FxVolume");
	}
	
	#region In Game methods
	
	/// <summary>
	/// Clears checkpoint progress and resets position, health and power for the current slot,
	/// keeping the level number, names and play time. SetNextLevel calls this before saving the
	/// next level.
	/// </summary>
	public void ResetLevel()
	{
		PlayerPrefs.SetInt("ReachedCheckPoint" + currentSlot.ToString(), 0);
		PlayerPrefs.SetInt("LastCheckPointNumber" + currentSlot.ToString(), 0);
		PlayerPrefs.SetFloat("RandallX" + currentSlot.ToString(), 0.0f);
		PlayerPrefs.SetFloat("RandallY" + currentSlot.ToString(), 0.0f);
		PlayerPrefs.SetFloat("RandallZ" + currentSlot.ToString(), 0.0f);
		PlayerPrefs.SetInt("RandallHealth" + currentSlot.ToString(), 100);
		PlayerPrefs.SetInt("RandallPower" + currentSlot.ToString(), 100);
		PlayerPrefs.Save();
	}
	
	/// <summary>
	/// Writes without calling Save, so the level reaches disk at the next method that calls Save,
	/// or on quit.
	/// </summary>
	public void SaveLevel(int levelNumber, string sceneName, string levelName)
	{
		PlayerPrefs.SetInt("LevelNumber" + currentSlot.ToString(), levelNumber);
		PlayerPrefs.SetString("SceneName" + currentSlot.ToString(), sceneName);
		PlayerPrefs.SetString("LevelName" + currentSlot.ToString(), levelName);
	}
	
	
	/// <summary>
	/// The X key alone decides; without it the origin (0,0,0) is returned.
	/// </summary>
	public Vector3 GetRandallPosition()
	{
		Vector3 position = new Vector3();
		if(PlayerPrefs.HasKey("RandallX" + currentSlot.ToString()))
		{
			position.x = PlayerPrefs.GetFloat("RandallX" + currentSlot.ToString());
			position.y = PlayerPrefs.GetFloat("RandallY" + currentSlot.ToString());
			position.z = PlayerPrefs.GetFloat("RandallZ" + currentSlot.ToString());
		}
		return position;
	}
	
	public int GetRandallPower()
	{
		if(PlayerPrefs.HasKey("RandallPower" + currentSlot.ToString()))
		{
			return PlayerPrefs.GetInt("RandallPower" + currentSlot.ToString());
		}
		else
		{
			return 0;
		}
	}
	
	/// <summary>
	/// The value is stored as an int and widened to float; the result is 0 when the slot has no
	/// health key.
	/// </summary>
	public float GetRandallHealth()
	{
		if(PlayerPrefs.HasKey("RandallHealth" + currentSlot.ToString()))
		{
			return PlayerPrefs.GetInt("RandallHealth" + currentSlot.ToString());
		}
		else
		{
			return 0;
		}	
	}
	
	/// <summary>
	/// Returns an empty string when the key is absent.
	/// </summary>
	public string GetLastCheckPointName()
	{
		if(PlayerPrefs.HasKey("LastCheckPointName" + currentSlot.ToString()))
		{
			return PlayerPrefs.GetString("LastCheckPointName" + currentSlot.ToString());
			
		}
		else
		{
			return string.Empty;
		}
	}
	
	/// <summary>
	/// Returns -1 when the key is absent, which tells it apart from the checkpoint 0 written by
	/// EraseSlot and ResetLevel.
	/// </summary>
	public int GetLastCheckPointNumber()
	{
		if(PlayerPrefs.HasKey("LastCheckPointNumber" + currentSlot.ToString()))
		{
			return PlayerPrefs.GetInt("LastCheckPointNumber" + currentSlot.ToString());
		}
		else
		{
			return -1;
		}
	}

	/// <summary>
	/// Writes only when the slot already has a PlayTime key, which EraseSlot creates; otherwise the
	/// value is dropped. No Save call follows.
	/// </summary>
	public void SavePlayTime(int playTime)
	{
		if(PlayerPrefs.HasKey("PlayTime" + currentSlot.ToString()))
		{
		  PlayerPrefs.SetInt("PlayTime" + currentSlot.ToString(), playTime);
		}
	}
		
	
	public int GetTimePlay()
	{
		if(PlayerPrefs.HasKey("PlayTime" + currentSlot.ToString()))
		{
			return PlayerPrefs.GetInt("PlayTime" + currentSlot.ToString());
		}
		else
		{
			return 0;
		}
		
	}
	
	public void SavePosition(Vector3 position)
	{
		PlayerPrefs.SetFloat("RandallX" + currentSlot.ToString(), position.x);
		PlayerPrefs.SetFloat("RandallY" + currentSlot.ToString(), position.y);
		PlayerPrefs.SetFloat("RandallZ" + currentSlot.ToString(), position.z);
		PlayerPrefs.Save();
	}
	
	/// <summary>
	/// Stored as 1 or 0, matching the test in isReachedCheckPoint.
	/// </summary>
	public void SaveReachedCheckPoint(bool reachedCheckPoint)
	{
		int reached = (reachedCheckPoint == true) ? 1 : 0;
		PlayerPrefs.SetInt("ReachedCheckPoint" + currentSlot.ToString(), reached);
		PlayerPrefs.Save();
	}
	
	public void SaveLastCheckPointNumber(int lastCheckPointNumber)
	{
		PlayerPrefs.SetInt("LastCheckPointNumber" + currentSlot.ToString(), lastCheckPointNumber);
		PlayerPrefs.Save();
	}
	
	public void SaveRandallHealth(int randallHealth)
	{
		PlayerPrefs.SetInt("RandallHealth" + currentSlot.ToString(), randallHealth);
		PlayerPrefs.Save();
	}
	#endregion
}
