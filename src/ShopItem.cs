/*
 * Shop menu row for one ShopItemData. Selection toggles a highlight object, and RefreshItem
 * redraws the name and price from the data.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopItem : UIItem {
    private ShopItemData itemData;

    [SerializeField]
	private Text itemName;
	
	[SerializeField]
	private Text itemPrice;
	
	[SerializeField]
	private GameObject selectedObject;

    [SerializeField]
    private Color normalColor;

    [SerializeField]
    private Color lockedColor;


    public ShopItemData ItemData {
        get { return itemData; }
    }

	protected override void OnSelectedChange() {
        if (selectedObject) {
            selectedObject.SetActive(Selected);
        }
	}

    public void SetItemData(ShopItemData pItemData) {
        itemData = pItemData;
    }

	public void RefreshItem() {
        // Needs SetItemData to have run first, since itemData is read directly.
        bool isLocked = !itemData.MeetRequeriments;
		if (itemName != null) {
            // Unlocked items show as sold out with a fixed $0.00; other items show their current
            // upgrade's price in the culture's currency format. Unmet requirements switch both
            // labels to lockedColor.
            if(itemData.Unlocked){
				itemName.text ="SOLD OUT!";
			}else{
				itemName.text = itemData.itemName;
			}
            itemName.color = isLocked ? lockedColor : normalColor;
		}

		if (itemPrice != null) {
			if(itemData.Unlocked){
				itemPrice.text = "$0.00";
			}else{
				itemPrice.text = itemData.GetItemPriceData().price.ToString("c2");
			}
			itemPrice.color = isLocked ? lockedColor : normalColor;
		}
	}
}
