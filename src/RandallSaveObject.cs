/*
 * Serializable snapshot of the game state that copies data in both directions between its public
 * fields and the live game objects. InitializeData fills the fields with new-game defaults.
 * GatterOrRestoreGameObjects then runs eight sections in turn, and each one either writes its
 * fields into the live objects when loading or rebuilds its fields and lists from them when
 * saving. The live side is reached through RandallGame.Instance and its MapController,
 * ShopFrame.Instance, CinematicFrame.Instance, RandallQuestManager.Instance and Dialoguer, so all
 * of them must be ready before any gather or restore call. Saving always builds fresh lists, while
 * loading replaces a null list with an empty one before walking it.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml.Serialization;

[System.Serializable]
public class RandallSaveObject {
	/// <summary>
	/// Pushed into charData on load, but InitializeCharData does not write it back when saving.
	/// </summary>
	public float currentSaveTime;
	public bool isNew;
	/// <summary>
	/// Set to 0 by InitializeData; none of the gather or restore sections read or write this,
	/// currentSpawnPointId or currentRoomId.
	/// </summary>
	public int currentLevel;
    public int currentSpawnPointId;
    public int currentRoomId;
    public float fullLife;
    public float currentLife;
    public float fullMentalPower;
    /// <summary>
    /// Current mental power, saved and loaded alongside fullMentalPower.
    /// </summary>
    public float currentMetalPower;
	public float credits;
	public bool canParkour;
    public bool canUseMentalPowers;
    public bool canControlEnemies;
    public bool canUseSpecialActions;
    public float quarterLifeCount;
    public float quarterMentalPowerCount;
    public float grabReach;
    public float mentalPowerRegeneration;
    public bool hasMentalPowerDelay;
    public float lifeRegeneration;
    public float enduranceBoost;
    public float longerStunTime;
    public float strengthBoost;
    public float mentalBoost;
    public float controlledStrengthBoost;
    public bool dontUseLedge;
    public bool dontUseDash;
    public bool isDemiGodMode;
    public bool isGodMode;
    public bool hasSuperPound;
    public List<RandallCharItems> randallInventory = new List<RandallCharItems>();
    public List<RandallCharContainers> randallContainers = new List<RandallCharContainers>();
    public List<RandallCharDialogs> randallDialogs = new List<RandallCharDialogs>();
    public List<RandallSerializableLevelData> levelDataList = new List<RandallSerializableLevelData>();
    public List<RandallMapSaveData> mapDataList = new List<RandallMapSaveData>();
    public List<RandallAchievementSaveData> achievementDataList = new List<RandallAchievementSaveData>();
    public List<RandallShopData> shopDataList = new List<RandallShopData>();
	public List<RandallCinematicData> cinematicDataList = new List<RandallCinematicData>();
	public bool normalGameFinished; // beat the normal game?
	public bool isHardMode; // currently in hard mode?

    /// <summary>
    /// Each volume starts at 100 in InitializeData; the gather and restore sections neither read
    /// nor write them.
    /// </summary>
    public int musicVolume;
    public int fxVolume;
    public int voiceVolume;

    /// <summary>
    /// Global variables object obtained from Dialoguer, handed back to it whole by
    /// InitializeDialogData.
    /// </summary>
    public object dialogueVariableObject;

    private bool _newGameHardMode;

    public List<RandallQuestData> questDataList = new List<RandallQuestData>();

	public float hardModeCurrentLife; // life in hard mode.
	public float numFightsWithoutLoosing;
	public bool hasLostFight; // did the player loose a fight in hard mode
	public bool damagedOrinstantDeath; // has lost any life in Hard Mode, instant death sources, counts as damage

    /// <summary>
    /// Resets the fields to a fresh-game state and gives the main lists new empty instances, so a
    /// restore right after starts from these defaults.
    /// </summary>
    public void InitializeData()
    {
        this.isNew = true;
        this.currentSaveTime = 0;
        this.currentLevel = 0;
        this.currentSpawnPointId = 0;
        this.currentRoomId = 0;
        // Full and current life match, so a new game starts at full health, 99.
        this.fullLife = 99f;
        this.currentLife = 99f;
        this.fullMentalPower = 3f;
        this.currentMetalPower = 3f;
        this.credits = 0;
        this.canParkour = false;
        this.canUseMentalPowers = false;
        this.canControlEnemies = false;
        this.canUseSpecialActions = false;	
        this.quarterLifeCount = 0f;
        this.quarterMentalPowerCount = 0f;
        // abilities
        this.grabReach = 1f;
        this.mentalPowerRegeneration = 5f;
        this.hasMentalPowerDelay = true;
        this.lifeRegeneration = 1f;
        this.enduranceBoost  = 1f;
        this.longerStunTime = 4f;
        this.strengthBoost = 1f;
        this.mentalBoost = 1f;
        this.controlledStrengthBoost = 1f;
        this.dontUseLedge = true;
        this.dontUseDash = true;
        this.hasSuperPound = false;
        this.isDemiGodMode = false;
        this.isGodMode = false;
		this.randallInventory = new List<RandallCharItems>();
        this.randallContainers = new List<RandallCharContainers>();
        this.randallDialogs = new List<RandallCharDialogs>();
        this.levelDataList = new List<RandallSerializableLevelData>();
        this.mapDataList = new List<RandallMapSaveData>();
        this.achievementDataList = new List<RandallAchievementSaveData>();
        this.shopDataList = new List<RandallShopData>();
        this.musicVolume = 100;
        this.fxVolume = 100;
        this.voiceVolume = 100;
        this.dialogueVariableObject = null;
        this.questDataList = new List<RandallQuestData>();

        // game stats to track
        this.normalGameFinished = false;
        this.isHardMode = false;
        // Hard mode life starts at 99, the same as fullLife.
        this.hardModeCurrentLife = 99f;
        this.numFightsWithoutLoosing = 0f;
        this.hasLostFight = false;
        this.damagedOrinstantDeath = false;

    }

    // this will collect all the data from all the saved objects from the game and store it to the save file
    public void GatterDataFromGameObjects()
    {
        // Save direction: every section reads live state into this object.
        GatterOrRestoreGameObjects(false);
    }

    // this will pickup the data from the save file and restore it on a new game to start over
    public void RestartDataToGameObjects()
    {
        // Also the save direction, but with isNewGame set. Level and teleport unlocks are cleared
        // on the live data and written as locked, while every other section copies the game as
        // GatterDataFromGameObjects does.
        GatterOrRestoreGameObjects(false, true);
    }

    // this will put all the saved data from the file intot the game (load game)
    public void RestoreDataToGameObjects()
    {
        // Load direction: every section pushes this object's fields into the live game, and
        // isNewGame stays false.
        GatterOrRestoreGameObjects(true);
    }
	
	/// <summary>
	/// With isNewGame true on the save path, the unlock flags on the live level and teleport data
	/// are cleared as well as the saved copies.
	/// </summary>
	private void GatterOrRestoreGameObjects(bool isLoading, bool isNewGame = false)
	{
        // Levels and maps run first, then the character and the other global sections; each
        // section reads and writes only its own fields and lists here.
        InitializeLevelData(isLoading, isNewGame);
        InitializeMapData(isLoading);

        // other global objects
        InitializeCharData(isLoading);
        InitializeAchievementData(isLoading);
        InitializeShopData(isLoading);
        InitializeDialogData(isLoading);
        InitializeQuestData(isLoading);
        InitializeCinematicsData(isLoading);
	}

    public bool NewGameHardMode{
        set{ _newGameHardMode = value;}
    }

    public void InitializeCharData(bool isLoading)
    {
        // Both branches use this one live object. Fields outside this method (level, spawn point,
        // room, volumes, normalGameFinished, isNew) are neither read nor written here.
        RandallCharData charData = RandallGame.Instance.CharData;

        if(isLoading)
        {
            charData.CurrentSaveTime = currentSaveTime;
            charData.FullLife = fullLife;
            charData.CurrentLife = currentLife;
            charData.FullMentalPower = fullMentalPower;
            charData.CurrentMentalPower = currentMetalPower;
            charData.Credits = credits;
            charData.CanParkour = canParkour;
            charData.CanUseMentalPowers = canUseMentalPowers;
            charData.CanControlEnemies = canControlEnemies;
            charData.CanUseSpecialActions = canUseSpecialActions;
            charData.QuarterLifeCount = quarterLifeCount;
            charData.QuarterMentalPowerCount = quarterMentalPowerCount;
            // abilities
            charData.GrabReach = grabReach;
            charData.MentalPowerRegeneration = mentalPowerRegeneration;
            charData.HasMentalPowerDelay = hasMentalPowerDelay;
            charData.LifeRegeneration = lifeRegeneration;
            charData.EnduranceBoost = enduranceBoost;
            charData.LongerStunTime = longerStunTime;
            charData.StrengthBoost = strengthBoost;
            charData.MentalBoost = mentalBoost;
            charData.ControlledStrengthBoost = controlledStrengthBoost;
            charData.DontUseLedge = dontUseLedge;
            charData.DontUseDash = dontUseDash;
            charData.HasSuperPound = hasSuperPound;
            charData.IsDemiGodMode = isDemiGodMode;
            charData.IsGodMode = isGodMode;

            // A missing list is replaced by an empty one, so the live inventory is still reset
            // below and ends up empty instead of keeping items from before the load.
            if(randallInventory == null)
                randallInventory = new List<RandallCharItems>();
            // Reset before adding, so loading replaces the live inventory rather than merging into
            // it; containers and dialogs follow the same pattern.
            charData.ResetRandallInventory();
            foreach(RandallCharItems items in randallInventory)
            {
                charData.AddItem(items);
            }

            if(randallContainers == null)
                randallContainers = new List<RandallCharContainers>();
            charData.ResetRandallContainers();
            for(int i=0; i<randallContainers.Count; i++)
            {
                charData.AddContainer(randallContainers[i]);
            }

            if(randallDialogs == null)
                randallDialogs = new List<RandallCharDialogs>();
            charData.ResetSavedDialogs();
            for(int i =0; i<randallDialogs.Count; i++)
            {
                charData.AddDialog(randallDialogs[i]);
            }

            // hard mode data
            charData.IsHardMode = isHardMode;
            charData.HardModeCurrentLife = hardModeCurrentLife;
            charData.NumFightsWithoutLoosing = numFightsWithoutLoosing;
            charData.HasLostFight = hasLostFight;
            charData.DamagedOrInstantDeath = damagedOrinstantDeath;
        }
        else
        {
            fullLife = charData.FullLife;
            currentLife = charData.CurrentLife;
            fullMentalPower = charData.FullMentalPower;
            currentMetalPower = charData.CurrentMentalPower;
            credits = charData.Credits;
            canParkour = charData.CanParkour;
            canUseMentalPowers = charData.CanUseMentalPowers;
            canControlEnemies = charData.CanControlEnemies;
            canUseSpecialActions = charData.CanUseSpecialActions;
            quarterLifeCount = charData.QuarterLifeCount;
            quarterMentalPowerCount = charData.QuarterMentalPowerCount;
            // abilities
            grabReach = charData.GrabReach;
            mentalPowerRegeneration = charData.MentalPowerRegeneration;
            hasMentalPowerDelay = charData.HasMentalPowerDelay;
            lifeRegeneration = charData.LifeRegeneration;
            enduranceBoost  = charData.EnduranceBoost;
            longerStunTime = charData.LongerStunTime;
            strengthBoost = charData.StrengthBoost;
            mentalBoost = charData.MentalBoost;
            controlledStrengthBoost = charData.ControlledStrengthBoost;
            dontUseLedge = charData.DontUseLedge;
            dontUseDash = charData.DontUseDash;
            hasSuperPound = charData.HasSuperPound;
            isDemiGodMode = charData.IsDemiGodMode;
            isGodMode = charData.IsGodMode;

            // Fresh lists are built on every save, so adding or removing entries in charData
            // afterwards does not change the lists held here.
            randallInventory = new List<RandallCharItems>();
            foreach (RandallCharItems item in charData.Inventory)
            {
                randallInventory.Add(item);
            }
            randallContainers = new List<RandallCharContainers>();
            for(int i=0; i< charData.Containers.Count; i++)
            {
                randallContainers.Add(charData.Containers[i]);
            }
            randallDialogs = new List<RandallCharDialogs>();
            for(int i =0; i<charData.Dialogs.Count; i++)
            {
                randallDialogs.Add(charData.Dialogs[i]);
            }


            // hard mode data
            isHardMode = charData.IsHardMode;
            hardModeCurrentLife = charData.HardModeCurrentLife;
            numFightsWithoutLoosing = charData.NumFightsWithoutLoosing;
            hasLostFight = charData.HasLostFight;
            damagedOrinstantDeath = charData.DamagedOrInstantDeath;
        }
    }

    private void InitializeLevelData(bool isLoading, bool isNewGame)
    {
        if(isLoading)
        {
            if(levelDataList == null)
                levelDataList = new List<RandallSerializableLevelData>();
            foreach(RandallSerializableLevelData savedLevelData in levelDataList)
            {
                // Levels are matched by levelId; saved ids the live level data returns nothing for
                // are skipped.
                LevelNavigationData levelData = RandallGame.Instance.LevelData.GetLevelNavigationData(savedLevelData.levelId);
                if(levelData != null)
                {
                    // isUnlocked is overwritten both ways, but teleports below are only ever
                    // unlocked: a saved false leaves a live teleport's state as it is.
                    levelData.isUnlocked = savedLevelData.isUnlocked;
                    if(savedLevelData.teleportDataList != null)
                    {
                        foreach(RandallSerializableLevelTeleportData teleport in savedLevelData.teleportDataList)
                        {
                            if(teleport.unlocked)
                            {
                                levelData.UnlockTeleport(teleport.id);
                            }
                        }
                    }
                    if(savedLevelData.objectDataList != null)
                    {
                        foreach(RandallSerializableLevelObjectData levelObjectData in savedLevelData.objectDataList)
                        {
                            // Each saved object value is set by id on the live level; an absent
                            // list changes nothing.
                            levelData.SetObjectDataValue(levelObjectData.id, levelObjectData.value);
                        }
                    }
                }
            }
        }
        else
        {
            // Every live level is written, each with teleport and object lists that exist even
            // when empty.
            levelDataList = new List<RandallSerializableLevelData>();
            foreach(LevelNavigationData levelData in RandallGame.Instance.LevelData.LevelList)
            {
                RandallSerializableLevelData newLevelData = new RandallSerializableLevelData();
                newLevelData.levelId = levelData.LevelId;
                // With isNewGame, the live level is relocked as well, not only the saved copy.
                if(isNewGame)
                {
                    newLevelData.isUnlocked = false;
                    levelData.isUnlocked = false;
                }
                else
                {
                    newLevelData.isUnlocked = levelData.isUnlocked;
                }
                // Added before its sub-lists are filled; that works because the list holds this
                // same object, which is filled below.
                levelDataList.Add(newLevelData);

                newLevelData.teleportDataList = new List<RandallSerializableLevelTeleportData>();
                if(levelData.TeleportDataList != null)
                {
                    foreach(RandallLevelTeleportData teleportData in levelData.TeleportDataList)
                    {
                        RandallSerializableLevelTeleportData newTeleportData = new RandallSerializableLevelTeleportData();
                        newTeleportData.id = teleportData.teleportId;
                        if(isNewGame)
                        {
                            newTeleportData.unlocked = false;
                            // The live teleport is relocked as well, matching the level handling
                            // above.
                            teleportData.isUnlocked = false;
                        }
                        else
                        {
                            newTeleportData.unlocked = teleportData.isUnlocked;
                        }

                        newLevelData.teleportDataList.Add(newTeleportData);
                    }
                }

                newLevelData.objectDataList = new List<RandallSerializableLevelObjectData>();
                if(levelData.ObjectDataList != null)
                {
                    foreach(RandallLevelObjectData levelObjectData in levelData.ObjectDataList)
                    {
                        RandallSerializableLevelObjectData newLevelObjectData = new RandallSerializableLevelObjectData();
                        newLevelObjectData.id = levelObjectData.id;
                        // Object values are copied as they are, with no new-game reset, unlike the
                        // unlock flags.
                        newLevelObjectData.value = levelObjectData.value;

                        newLevelData.objectDataList.Add(newLevelObjectData);
                    }
                }
            }
        }
    }

    private void InitializeDialogData(bool isLoading)
    {
        if(isLoading)
        {
            // The whole variables object is handed over; nothing is merged with the current
            // Dialoguer state.
            Dialoguer.SetGlobalVariablesObject(dialogueVariableObject);
        }
        else
        {
            dialogueVariableObject = Dialoguer.GetGlobalVariablesObject();
        }
    }

    private void InitializeQuestData(bool isLoading)
    {
        if(isLoading)
        {
            if(questDataList == null)
                questDataList = new List<RandallQuestData>();
            foreach(RandallQuestData questData in questDataList)
            {
                // Quests are matched by id; a saved id for which the manager returns no quest is
                // skipped.
                RandallQuest quest = RandallQuestManager.Instance.GetQuest(questData.questId);
                if(quest)
                {
                    quest.LoadQuestState(questData.questState);
                }
            }
        }
        else
        {
            // Each save writes one entry per quest in the manager, holding its id and current
            // state.
            questDataList = new List<RandallQuestData>();
            foreach(RandallQuest quest in RandallQuestManager.Instance.Quests)
            {
                RandallQuestData questData = new RandallQuestData();
                questData.questId = quest.QuestID;
                questData.questState = quest.QuestState;
                questDataList.Add(questData);
            }
        }
    }

    private void InitializeMapData(bool isLoading)
    {
        if(isLoading)
        {
            if(mapDataList == null)
                mapDataList = new List<RandallMapSaveData>();
            foreach(RandallMapSaveData savedMapData in mapDataList)
            {
                // Maps are found through RandallGame.Instance.MapController, so its instantiated
                // maps must exist before loading.
                GameSceneMap mapData = RandallGame.Instance.MapController.FindMapById(savedMapData.mapId);
                if(mapData != null)
                {
                    if(savedMapData.iconDataList != null)
                    {
                        foreach(RandallSerializableMapIcon mapIcon in savedMapData.iconDataList)
                        {
                            GameMapIcon icon = mapData.FindMapIcon(mapIcon.iconId);
                            if(icon != null)
                            {
                                // Unlike teleports, icons take the saved value both ways, so a
                                // saved false marks an already found icon as not found again.
                                icon.WasFound  = mapIcon.isUnlocked;
                            }
                        }
                    }
                    // Saved chunks replace the map's whole chunk array and are rebuilt in saved
                    // order, so they line up with the tile map's chunks by position only.
                    if(savedMapData.colorChunks != null)
                    {
                        List<tk2dRuntime.TileMap.ColorChunk> colorChunkList = new List<tk2dRuntime.TileMap.ColorChunk>();
                        foreach(RandallSerializableColorChunk savedChunkList in savedMapData.colorChunks)
                        {
                            List<Color32> colorList= new List<Color32>();
                            foreach(RandallSerializableColor savedColor in savedChunkList.colors)
                            {
                                // Each saved color goes back to Color32 through the converter, and
                                // the chunk keeps the colors in their saved order.
                                colorList.Add(RandallSerializableColor.ConvertFromSelirializableColor(savedColor));
                            }

                            tk2dRuntime.TileMap.ColorChunk newChunk = new tk2dRuntime.TileMap.ColorChunk();
                            newChunk.colors = colorList.ToArray();
                            // Flagged Dirty so that each replaced chunk is marked as changed.
                            newChunk.Dirty = true;

                            colorChunkList.Add(newChunk);
                        }

                        mapData.ColorChannel.chunks = colorChunkList.ToArray();
                    }
                }
            }
        }
        else
        {
            // The save direction writes every instantiated map. iconDataList and colorChunks are
            // added to directly, so RandallMapSaveData and RandallSerializableColorChunk must come
            // with those lists already created.
            mapDataList = new List<RandallMapSaveData>();
            foreach(GameSceneMap mapData in RandallGame.Instance.MapController.MapList)
            {
                RandallMapSaveData newMapData = new RandallMapSaveData();
                newMapData.mapId = mapData.mapId;

                foreach(GameMapIcon icon in mapData.IconList)
                {
                    RandallSerializableMapIcon savedIcon = new RandallSerializableMapIcon();
                    savedIcon.iconId = icon.iconId;
                    savedIcon.isUnlocked = icon.WasFound;

                    newMapData.iconDataList.Add(savedIcon);
                }

                foreach(tk2dRuntime.TileMap.ColorChunk colorChunk in mapData.ColorChannel.chunks)
                {
                    RandallSerializableColorChunk newColorChunkList = new RandallSerializableColorChunk();

                    // The loop variable widens each Color32 to Color, and the converter receives
                    // it narrowed back to Color32 through Unity's implicit conversions.
                    foreach(Color color in colorChunk.colors)
                    {
                        RandallSerializableColor newColor = RandallSerializableColor.ConvertFromColor32(color);
                        newColorChunkList.colors.Add(newColor);
                    }

                    newMapData.colorChunks.Add(newColorChunkList);
                }

                mapDataList.Add(newMapData);

            }
        }
    }

    private void InitializeAchievementData(bool isLoading)
    {
        if(isLoading)
        {
            if(achievementDataList == null)
                achievementDataList = new List<RandallAchievementSaveData>();
            foreach(RandallAchievementSaveData savedAchievementData in achievementDataList)
            {
                // The lookup result is used without a check, so every saved achievement id must be
                // known to the achievement manager.
                RandallAchievement achievementData = RandallGame.Instance.AchievementManager.GetAchievement(savedAchievementData.id);
                achievementData.LoadState(savedAchievementData.progress, savedAchievementData.unlocked);
            }
        }
        else
        {
            achievementDataList = new List<RandallAchievementSaveData>();
            foreach(RandallAchievement achievementData in RandallGame.Instance.AchievementManager.AchievementList)
            {
                RandallAchievementSaveData newAchievementData = new RandallAchievementSaveData();
                newAchievementData.id = achievementData.Id;
                // Both progress and the unlocked flag are stored, so partly completed achievements
                // resume where they were.
                newAchievementData.progress = achievementData.Progress;
                newAchievementData.unlocked = achievementData.IsUnlocked;
                achievementDataList.Add(newAchievementData);
            }
        }
    }

    private void InitializeShopData(bool isLoading)
    {
        if(isLoading)
        {

            if(shopDataList == null)
                shopDataList = new List<RandallShopData>();
            foreach(RandallShopData savedShopData in shopDataList)
            {
                // Shop items are matched by type, unknown types are skipped, and only the upgrade
                // level is restored.
                ShopItemData shopItemData = ShopFrame.Instance.GetItemDataByType(savedShopData.type);
                if(shopItemData != null)
                {
                    shopItemData.currentUpgrade = savedShopData.progress;
                }
            }
        }
        else
        {
            shopDataList = new List<RandallShopData>();
            // One entry per shop item, holding its type and upgrade level.
            foreach(ShopItemData shopItemData in ShopFrame.Instance.ShopDataList)
            {
                RandallShopData newShopData = new RandallShopData();
                newShopData.type = shopItemData.itemType;
                newShopData.progress = shopItemData.currentUpgrade;

                shopDataList.Add(newShopData);
            }
        }
    }

	public void InitializeCinematicsData(bool isLoading)
	{
		if(isLoading)
		{
			if(cinematicDataList == null)
				cinematicDataList = new List<RandallCinematicData>();
			foreach(RandallCinematicData savedCinematicData in cinematicDataList)
			{
				// Cinematics are matched by type, and only the unlocked flag is restored; unknown
				// types are skipped.
				CinematicItem cinematicItemData = CinematicFrame.Instance.GetCinematicItemByType(savedCinematicData.type);
				if(cinematicItemData != null)
				{
					cinematicItemData.unlocked = savedCinematicData.unlocked;
				}
			}
		}
		else
		{
			// Rebuilt on every save from CinematicFrame.Instance.cinematicsDataList, one entry per
			// cinematic.
			cinematicDataList = new List<RandallCinematicData>();
			foreach(CinematicItem cinematicItemData in CinematicFrame.Instance.cinematicsDataList)
			{
				RandallCinematicData newCinematicData = new RandallCinematicData();
				newCinematicData.type = cinematicItemData.type;
				newCinematicData.unlocked = cinematicItemData.unlocked;
				
				cinematicDataList.Add(newCinematicData);
			}
		}
	}
}
