/*
 * Shop frame and singleton that persists across scene loads. Start builds one ShopItem from the
 * prefab for each serialized ShopItemData and adds it to the menu. ShowShop pushes the frame and
 * menu, refreshes the items, enables input and freezes the player. Buying checks funds with
 * EncounterController, then either applies the upgrade and advances the item's currentUpgrade or
 * shows the error dialog. HideShop undoes ShowShop and saves the game only if something was
 * bought.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class ShopFrame : UIFrame {

#region Singleton
    private static ShopFrame smInstance = null;
    
    public static ShopFrame Instance {
        get {
            return smInstance;
        }
    }
#endregion

	private bool isShowingShop;
	
	private ShopMenu _ShopMenu;

	private ShopConfirmDialog shopConfirmDialog;
	private ShopErrorDialog shopErrorDialog;

    /// <summary>
    /// Holds the items in the same order as shopItemDataList, kept between shows so RefreshItems
    /// can re-add them.
    /// </summary>
    private List<ShopItem> shopItemList;

    [SerializeField]
    private List<ShopItemData> shopItemDataList = new List<ShopItemData>();

	[SerializeField]
	private GameObject shopItemPrefab;

	[System.NonSerialized]
	private bool hasShopChanges;

    public bool IsShowingShop {
        get {return isShowingShop;}
    }

    public List<ShopItemData> ShopDataList {
        get {return shopItemDataList;}
    }
    

	protected override void Awake() {
        if (smInstance == null) {
            smInstance = this;
            DontDestroyOnLoad(gameObject);

		    base.Awake();
		    isShowingShop = false;

    		_CanHandleInputs = false;

    		// These canvases are found once here; one that is missing or inactive at Awake stays
    		// null for this instance.
    		_ShopMenu = FindObjectOfType( typeof( ShopMenu ) ) as ShopMenu;

            shopConfirmDialog = FindObjectOfType(typeof(ShopConfirmDialog)) as ShopConfirmDialog;

            shopErrorDialog = FindObjectOfType(typeof(ShopErrorDialog)) as ShopErrorDialog;

        } else {
            DestroyObject(gameObject);
        }
	}

    protected override void Start() {
	    base.Start();
        InitializeItems();
    }


    private void InitializeItems() {
        shopItemList = new List<ShopItem>();

        foreach (ShopItemData itemData in shopItemDataList) {
            ShopItem item = CreateItem(itemData);
            if(item) {
				// Prefab copies without a ShopItem component are not added to the menu or to the
				// list.
				_ShopMenu.AddShopItem(item);
                shopItemList.Add(item);
            }
        }
    }

    private void RefreshItems() {
		// The menu is emptied and the same items are re-added after refreshing, which keeps their
		// order.
		_ShopMenu.ClearShopItems();

        foreach (ShopItem item in shopItemList) {
			item.RefreshItem();
			_ShopMenu.AddShopItem(item);
        }
    }

    #region Show/DoesAction 

	public void ShowShop() {
        
		if(isShowingShop == false)
		{
		UIFrameManager.Instance.PushFrame( this );
			PushCanvas( _ShopMenu );
            RefreshItems();
			_CanHandleInputs = true;
			isShowingShop = true;
			// Reset on each show so that only purchases made during this visit trigger a save in
			// HideShop.
			hasShopChanges = false;

			if(EncounterController.Instance) {
				EncounterController.Instance.SetPlayerStatus(false);
			}
		}
	}

	public void ShowConfirmDialog(ShopItemData itemData) {
		if(shopConfirmDialog) {
			PushCanvas(shopConfirmDialog);
            shopConfirmDialog.ItemData = itemData;
            shopConfirmDialog.SetupDialogMessage(itemData.itemName, itemData.GetItemPriceData().price);
		}
	}

    public void BuyShopItem(ShopItemData itemData) {
        // Pops the confirm dialog before the affordability check, so the error dialog, if shown,
        // is pushed onto the menu instead of onto the dialog.
        PopCanvas();
        ShopItemType currentItemType = itemData.itemType;
        float currentItemPrice = itemData.GetItemPriceData().price;

        if (EncounterController.Instance != null && EncounterController.Instance.CanAffordShopItem(currentItemType, currentItemPrice))
		{
			EncounterController.Instance.ApplyShopItem(currentItemType, currentItemPrice, itemData.currentUpgrade);
            // Advancing the upgrade moves GetItemPriceData to the next price and can make the item
            // Unlocked, which RefreshItems then shows as sold out.
            itemData.currentUpgrade++;
            RefreshItems();    
			hasShopChanges = true;
        }else{
			if (shopErrorDialog) {
				PushCanvas(shopErrorDialog);
			}
		}
        
    }
    
	public void HideShop() {
        
		if(isShowingShop == true)
		{
			UIFrameManager.Instance.PopFrame( this );
			PopCanvas();
			_CanHandleInputs = false;
			isShowingShop = false;

            if(hasShopChanges){
                RandallGame.Instance.SaveGame();
            }

			if(EncounterController.Instance) {
				EncounterController.Instance.SetPlayerStatus(true);
			}
            

		}
	}
    #endregion

    public ShopItemData GetItemDataByType(ShopItemType itemType) {
        ShopItemData resultData = null;
        // Returns the first entry of that type, stopping once it is found, or null when none
        // matches.
        for (int i = 0; i < shopItemDataList.Count && resultData == null; i++) {
            ShopItemData data = shopItemDataList[i];
            if (data.itemType == itemType) {
                resultData = data;
            }
        }
        return resultData;
    }

    private ShopItem CreateItem(ShopItemData itemData) {
        
        GameObject itemObj = Instantiate(shopItemPrefab) as GameObject;
        ShopItem newItem = itemObj.GetComponent<ShopItem>();
        if (newItem) {
            newItem.SetItemData(itemData);
        }
        return newItem;
    }

    public bool ValidateItemRequeriments(ShopItemType itemType, bool hasControllerReq) {
        bool result = true;
		
		switch(itemType)
		{
		case ShopItemType.DemiGodMode:
			result = true;
			// DemiGodMode needs every item other than DemiGodMode and GodMode to be unlocked. The
			// loop stops at the first locked one, and an empty list passes.
			for(int i = 0 ; i<shopItemDataList.Count && result;i++)
			{
				ShopItemData data = shopItemDataList[i];
				if(data.itemType != ShopItemType.DemiGodMode && data.itemType != ShopItemType.GodMode)
					{
						result = data.Unlocked;				
					}
			}
			break;
		case ShopItemType.GodMode:
			result = false;
			ShopItemData godData = GetItemDataByType(ShopItemType.DemiGodMode);

			if(godData != null)
			{
				result = godData.Unlocked;
			}
			
			break;
		}
		// Other item types pass the switch unchanged. The controller check runs only when it is
		// asked for and the earlier checks passed.
		if (hasControllerReq && result && EncounterController.Instance) {
            result = EncounterController.Instance.CanBuyShopItem(itemType);
        }
		return result;
    }
}
