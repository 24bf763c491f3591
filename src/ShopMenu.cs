/*
 * Scrollable shop list. Items are parented under contentPanel and kept in shopItemList, with
 * currentSelected marking the highlighted one, or -1 for none. Up and down move the highlight
 * without wrapping, refresh the description and icon, and scroll the view to match. Accept asks
 * ShopFrame to confirm buying a locked item whose requirements are met. InitializeCanvas must run
 * before items are added, since it creates the list.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class ShopMenu : UICanvas {

    [SerializeField]
    private GameObject contentPanel;
    [SerializeField]
    private ScrollRect scrollPanel;
    [SerializeField]
    private Text itemInfo;
    [SerializeField]
    private Image itemIcon;

    private List<ShopItem> shopItemList;
    private int currentSelected = 0;

    public ShopItem CurrentItem {
        // Returns null for -1 or any index outside the list.
        get { return shopItemList.IsValidIndex(currentSelected) ? shopItemList[currentSelected] : null; }
    }

    public override void InitializeCanvas() {
        base.InitializeCanvas();
        shopItemList = new List<ShopItem>();
        currentSelected = -1;
    }

    public void AddShopItem(ShopItem item) {
        item.transform.SetParent(contentPanel.transform, false);
        item.transform.localScale = Vector3.one;
        item.Selected = false;

        shopItemList.Add(item);

        // The first item added after initialization or a clear becomes the selection.
        if (currentSelected < 0) {
            currentSelected = 0;
            RefreshSelected(item);

            RefreshUIListSection(currentSelected);
        }
    }

    public void ClearShopItems() {
        // Children are detached from the panel, not destroyed.
        contentPanel.transform.DetachChildren();
        shopItemList.Clear();
        currentSelected = -1;
    }

    public override void OnBackKey() {
        ShopFrame.Instance.HideShop();
    }

    public override void OnDownKey() {
        ShopItem lastSelected = CurrentItem;
        if (lastSelected) {
            lastSelected.Selected = false;
        }

        ++currentSelected;
        if (currentSelected >= shopItemList.Count) {
            // Clamped at the last item; on an empty list this gives -1, and the null branch below
            // keeps it there.
            currentSelected = shopItemList.Count - 1;
        }

        ShopItem nextSelected = CurrentItem;
        if (nextSelected) {
            RefreshSelected(nextSelected);
        }
        else {
            currentSelected = -1;
        }

        RefreshUIListSection(currentSelected);
    }

    public override void OnUpKey() {
        ShopItem lastSelected = CurrentItem;
        if (lastSelected != null) {
            lastSelected.Selected = false;
        }

        --currentSelected;
        if (currentSelected < 0) {
            // Moving up from the first item stays at 0.
            currentSelected = 0;
        }

        ShopItem nextSelected = CurrentItem;
        if (nextSelected != null) {
            RefreshSelected(nextSelected);
        }

        RefreshUIListSection(currentSelected);
    }

    private void RefreshSelected(ShopItem item) {
        item.Selected = true;
        itemInfo.text = item.ItemData.itemDescription;
        itemIcon.sprite = item.ItemData.itemDescriptionIcon;
    }

    private void RefreshUIListSection(int selectedIndex) {
        float normalizedIndex = 0;
        if (selectedIndex >= 0 && shopItemList.Count > 1) {
            // The index is divided by count minus one and inverted, because a vertical position of
            // 1 is the top: with 5 items, index 1 gives 0.25, so 0.75.
            normalizedIndex = (float)selectedIndex / (shopItemList.Count - 1);
        }

        scrollPanel.verticalNormalizedPosition = 1 - normalizedIndex;
    }

    public override void OnAcceptKey() {
        ShopItem selectedItem = CurrentItem;
        if (selectedItem != null) {
            if (selectedItem.ItemData.Unlocked == false) {
                if (selectedItem.ItemData.MeetRequeriments == true) {
                    ShopFrame.Instance.ShowConfirmDialog(selectedItem.ItemData);
                }
            }
        }
    }
}
