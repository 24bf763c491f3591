/*
 * Holds the player character's runtime state: plain get/set properties for life, mental power,
 * credits, ability flags, buffs, god modes and hard mode, plus three duplicate-free lists of
 * containers, inventory items and dialogs. Each Add method appends a value only if Contains finds
 * it absent, and each Has method uses the same linear search. Adding a new inventory item also
 * calls UnlockCollectibleAchivement, which goes through RandallGame.Instance, so that singleton
 * and its achievement manager must exist before items are added. ResetCharData empties the three
 * lists but leaves every property as it was.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using DarkTonic.MasterAudio;

public class RandallCharData : MonoBehaviour
{
    /// <summary>
    /// Changed only through AddContainer and ResetRandallContainers, which keep each entry unique;
    /// the Containers property returns this same list object, so edits made through it skip the
    /// duplicate check.
    /// </summary>
    private List<RandallCharContainers> randallContainers = new List<RandallCharContainers>();
    private List<RandallCharItems> randallInventory = new List<RandallCharItems>();
    private List<RandallCharDialogs> SavedDialogs = new List<RandallCharDialogs>();

    #region Internal access
    #region Health and Strength
    public float CurrentSaveTime { get; set; }
    public float FullLife { get; set; }
    public float CurrentLife { get; set; }
    public float FullMentalPower { get; set; }
    public float CurrentMentalPower { get; set; }

    public float Credits { get; set; }

    public bool CanParkour { get; set; }
    public bool CanUseMentalPowers { get; set; }
    public bool CanControlEnemies { get; set; }
    public bool CanUseSpecialActions { get; set; }

    public float QuarterLifeCount { get; set; }
    public float QuarterMentalPowerCount { get; set; }
    #endregion //Health and Strength
    #region Buffs

    public float GrabReach { get; set; }
    public float MentalPowerRegeneration { get; set; }
    public bool HasMentalPowerDelay { get; set; }
    public float LifeRegeneration { get; set; }
    public float EnduranceBoost { get; set; }
    public bool HasSuperPound { get; set; }
    public float LongerStunTime { get; set; }
    public float LongerMentalControl { get; set; }
    public float StrengthBoost { get; set; }
    public float MentalBoost { get; set; }
    public float ControlledStrengthBoost { get; set; }
    public bool DontUseLedge { get; set; }
    public bool DontUseDash { get; set; }
    #endregion //buffs
    #region Godmodes
    public bool IsDemiGodMode { get; set; }

    public bool IsGodMode { get; set; }

    #endregion //godmodes
    #region Lists
    #region Containers
    public void AddContainer(RandallCharContainers item)
    {
        if (!randallContainers.Contains(item))
        {
            randallContainers.Add(item);
        }
    }

    public bool HasContainer(RandallCharContainers item)
    {
        return randallContainers.Contains(item);
    }

    // Clears the containers list so all of them can be broken again
    public void ResetRandallContainers()
    {
        randallContainers.Clear();
    }

    public List<RandallCharContainers> Containers
    {
        get
        {
            return randallContainers;
        }
    }
    #endregion
    #region Inventory
    /// <summary>
    /// The achievement unlock runs only when the item is new to the list, so calling AddItem twice
    /// with the same item unlocks once. After ResetRandallInventory the same item counts as new and
    /// triggers the unlock again.
    /// </summary>
    public void AddItem(RandallCharItems item)
    {
        if (!randallInventory.Contains(item))
        {
            randallInventory.Add(item);
            UnlockCollectibleAchivement(item);
        }
    }

    public bool HasItem(RandallCharItems item)
    {
        return randallInventory.Contains(item);
    }

    /// <summary>
    /// Returns the live list rather than a copy, so later AddItem or reset calls show through any
    /// reference held by a caller.
    /// </summary>
    public List<RandallCharItems> Inventory
    {
        get
        {
            return randallInventory;
        }
    }
    #endregion
    #region Dialogs
    /// <summary>
    /// Unlike AddItem, recording a dialog has no side effect beyond the list entry.
    /// </summary>
    public void AddDialog(RandallCharDialogs dialog)
    {
        if (!SavedDialogs.Contains(dialog))
        {
            SavedDialogs.Add(dialog);
        }
    }

    public bool HasDialog(RandallCharDialogs dialog)
    {
        return SavedDialogs.Contains(dialog);
    }

    // Clears the saved dialogs list.
    public void ResetSavedDialogs()
    {
        SavedDialogs.Clear();
    }

    public List<RandallCharDialogs> Dialogs
    {
        get
        {
            return SavedDialogs;
        }
    }
    #endregion
    #endregion //Lists
    #region Hard Mode
    public bool IsHardMode { get; set; }
    public float HardModeCurrentLife { get; set; }
    public float NumFightsWithoutLoosing { get; set; } // how many fights have we won so far
    public bool HasLostFight { get; set; }
    public bool DamagedOrInstantDeath { get; set; }
    #endregion //Hard Mode
    #endregion
    #region Public access
    /// <summary>
    /// Only the three lists are cleared; health, buffs, ability flags, god modes and hard-mode
    /// values keep whatever was last assigned.
    /// </summary>
    public void ResetCharData()
    {
        ResetRandallInventory();
        ResetRandallContainers();
        ResetSavedDialogs();
    }

   
    public void ResetRandallInventory()
    {
        randallInventory.Clear();
    }

    /// <summary>
    /// Casts each achievement enum value to int for UnlockAchievement. Totem and any item without a
    /// case unlock nothing. For example, adding FotoLavaman unlocks ACHIEVEMENT_PICTURE_PERFECT,
    /// while adding Totem only records it. This method is public, so a direct call skips the
    /// first-add check that AddItem applies.
    /// </summary>
    public void UnlockCollectibleAchivement(RandallCharItems item)
    {
        switch (item)
        {
            case RandallCharItems.Periodico:
                RandallGame.Instance.AchievementManager.UnlockAchievement((int)RandallAchivements.ACHIEVEMENT_HANDLING_THE_LAW);
                break;
            case RandallCharItems.FotoPrensa:
                RandallGame.Instance.AchievementManager.UnlockAchievement((int)RandallAchivements.ACHIEVEMENT_YELLOW_PASS);
                break;
            case RandallCharItems.Totem:
                break;
            case RandallCharItems.FotoLavaman:
                RandallGame.Instance.AchievementManager.UnlockAchievement((int)RandallAchivements.ACHIEVEMENT_PICTURE_PERFECT);
                break;
            case RandallCharItems.FotoRandall:
                RandallGame.Instance.AchievementManager.UnlockAchievement((int)RandallAchivements.ACHIEVEMENT_KING_RANDALL_EXPOSED);
                break;
            case RandallCharItems.SpecialPass:
                RandallGame.Instance.AchievementManager.UnlockAchievement((int)RandallAchivements.ACHIEVEMENT_EXCLUSIVE_VIP);
                break;
            case RandallCharItems.BossFight_Carcelero:
                RandallGame.Instance.AchievementManager.UnlockAchievement((int)RandallAchivements.ACHIEVEMENT_SCAR_RUNS_DEEP);
                break;
            case RandallCharItems.BossFight_Lavaman:
                RandallGame.Instance.AchievementManager.UnlockAchievement((int)RandallAchivements.ACHIEVEMENT_BURNING_DOWN_THE_KING);
                break;
            case RandallCharItems.BossFight_ChikaPunk:
                RandallGame.Instance.AchievementManager.UnlockAchievement((int)RandallAchivements.ACHIEVEMENT_KNOCK_KNOCK_CHIKAPUNK);
                break;
        }
    }
    #endregion
}
