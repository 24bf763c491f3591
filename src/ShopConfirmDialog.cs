/*
 * Purchase confirmation in the shop. ShopFrame sets the item data and the message, and left and
 * right move between two buttons. Accepting the selected one either pops this dialog or asks
 * ShopFrame to buy the stored item; BuyShopItem pops the dialog itself before checking funds.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopConfirmDialog : UICanvas {
	private const int CANCEL_GAME_BUTTON = 1;
	private const int CONTINUE_GAME_BUTTON = 2;

    public ShopItemData ItemData {get; set;}

	[SerializeField]
	private RandallButton continueButton;

	[SerializeField]
	private RandallButton cancelButton;

	[SerializeField]
	private Text messageText;

	private UIButtonGroup buttonGroup;

	public override void InitializeCanvas() {
		base.InitializeCanvas();
		buttonGroup = gameObject.AddComponent<UIButtonGroup>();
		
		if(continueButton) {
			InitializeButton(continueButton, CONTINUE_GAME_BUTTON);
		}
		
		if(cancelButton) {
			InitializeButton(cancelButton, CANCEL_GAME_BUTTON);
		}
		
		buttonGroup.SelectNextButton();
	}

	public void SetupDialogMessage(string itemName, float itemPrice) {
		if(messageText != null) {
			//Por si mas adelante hay alguna otra moneda definida
			string priceTemp = itemPrice.ToString("C2");			
			messageText.text = "Do you want to buy "+itemName+" for "+priceTemp+"?";
		}
	}

	private void InitializeButton(RandallButton button, int ButtonId) {
		button.Selected = false;
		button.ButtonId = ButtonId;
		button.Canvas = this;
		buttonGroup.AddButton(button);
	}
	
	public override void OnLeftKey() {	
		buttonGroup.SelectPrevButton();
	}
	
	public override void OnRightKey() {
		buttonGroup.SelectNextButton();
	}
	
	public override void OnAcceptKey() {
		if (buttonGroup.HasSelectedButton) {
			UIButton button = buttonGroup.SelectedButton;
			button.HandleButtonClick();
		}
	}
	
	public override void OnButtonPressed(UIButton button, int buttonId) {
		switch (buttonId) {
		case CANCEL_GAME_BUTTON:
			ShopFrame.Instance.PopCanvas();
			break;
		case CONTINUE_GAME_BUTTON:
            // ItemData must already have been set by ShopFrame.ShowConfirmDialog.
            ShopFrame.Instance.BuyShopItem(ItemData);
			break;
		}
	}
}
