/*
 * Purchase-failure notice; accept pops it off the shop frame's canvas stack.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopErrorDialog : UICanvas {

	public override void InitializeCanvas() {
		base.InitializeCanvas();
	}


	public override void OnAcceptKey() {
		ShopFrame.Instance.PopCanvas();
	}
}
