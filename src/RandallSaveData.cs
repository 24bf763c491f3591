/*
 * Plain [Serializable] records that make up the saved game: shop item progress, cinematic unlocks,
 * per-level object values and teleport unlocks, map icons with color chunks, achievement progress
 * and quest states. They hold only simple fields and lists so they can be serialized along with
 * the save.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[Serializable]
public class RandallShopData
{
	public ShopItemType type;

	public int progress;
}

[Serializable]
public class RandallCinematicData
{
    public CinematicType type;

    public bool unlocked;
}

[Serializable]
public class RandallSerializableColor
{
	public byte r;

	public byte g;

	public byte b;

	public byte a;

	/// <summary>
	/// Copies the four byte channels one to one, so converting back gives the same color; e.g.
	/// (255, 128, 0, 255) round-trips unchanged.
	/// </summary>
	public static RandallSerializableColor ConvertFromColor32(Color32 color)
	{
		RandallSerializableColor serialized = new RandallSerializableColor();

		serialized.r = color.r;
		serialized.g = color.g;
		serialized.b = color.b;
		serialized.a = color.a;

		return serialized;
	}

	public static Color32 ConvertFromSelirializableColor(RandallSerializableColor scolor)
	{
		// The argument must not be null; its bytes are copied straight into a new Color32.
		Color32 color = new Color32();

		color.r = scolor.r;
		color.g = scolor.g;
		color.b = scolor.b;
		color.a = scolor.a;

		return color;
	}
}

[Serializable]
public class RandallSerializableColorChunk
{
	public List<RandallSerializableColor> colors = new List<RandallSerializableColor>();
}

[Serializable]
public class RandallSerializableLevelObjectData
{
	public int id;

	public int value;
}

[Serializable]
public class RandallSerializableLevelTeleportData
{
    public int id;

    public bool unlocked;
}

[Serializable]
public class RandallSerializableLevelData
{
	public int levelId;

	public bool isUnlocked;

	/// <summary>
	/// On new instances, list fields start empty rather than null.
	/// </summary>
	public List<RandallSerializableLevelObjectData> objectDataList = new List<RandallSerializableLevelObjectData>();

    public List<RandallSerializableLevelTeleportData> teleportDataList = new List<RandallSerializableLevelTeleportData>();
}

[Serializable]
public class RandallSerializableMapIcon
{
	public int iconId;

	public bool isUnlocked;
}

[Serializable]
public class RandallMapSaveData
{
	public int mapId;

	public List<RandallSerializableMapIcon> iconDataList = new List<RandallSerializableMapIcon>();

	public List<RandallSerializableColorChunk> colorChunks = new List<RandallSerializableColorChunk>();
}

[Serializable]
public class RandallAchievementSaveData
{
	public int id;

    public int progress;

    public bool unlocked;
}



[Serializable]
public class RandallQuestData
{
	public int questId;
	
	public RandallQuestState questState;

}
