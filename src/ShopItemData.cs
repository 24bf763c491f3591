/*
 * Serializable shop item settings: one price entry per upgrade level, a runtime upgrade counter
 * that picks the current price and decides when the item is sold out, and optional requirements
 * checked through ShopFrame.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

[System.Serializable]
public class ShopItemPriceData {
    public float price;
    public string description;
}

[System.Serializable]
public class ShopItemRequirement {
    public bool hasRequirements; 
    public bool needControllerRequirement; 
}

[System.Serializable]
public class ShopItemData {
    public ShopItemType itemType;
    public string itemName;
    public Sprite itemDescriptionIcon;
    public string itemDescription;
    public List<ShopItemPriceData> itemPriceList;
	public bool isSingleItem;

	/// <summary>
	/// NonSerialized, so it is not stored with the other settings and starts at 0.
	/// </summary>
	[System.NonSerialized]
	public int currentUpgrade;

	public ShopItemRequirement itemRequirement;
    public ShopItemPriceData GetItemPriceData() {
        if (GameObjectUtils.IsValidIndex<ShopItemPriceData>(itemPriceList, currentUpgrade)) {
			return itemPriceList[currentUpgrade];
        }

        // When IsValidIndex rejects currentUpgrade, the first price is used; an empty list yields
        // a price of -1.
        if (itemPriceList.Count > 0) {
            return itemPriceList[0];
        }
        return new ShopItemPriceData{price = -1f, description = "Invalid ITEM"};
    }

	public bool Unlocked{
		get{
			bool result = false;
			// Example: with three prices, upgrade 3 counts as unlocked, while a single item is
			// unlocked after one purchase whatever its list length.
			if((isSingleItem && currentUpgrade>0) || (currentUpgrade>=itemPriceList.Count))
				result = true;
			return result;
		}
	}

    public bool MeetRequeriments {
        get {
			bool result = true;
            if (itemRequirement!=null && itemRequirement.hasRequirements) {
                result = ShopFrame.Instance.ValidateItemRequeriments(itemType, itemRequirement.needControllerRequirement);
            }
            return result;
        }
    }
}
