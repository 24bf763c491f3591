/*
 * Opens the shop while the grounded, non-spider player stands inside holding down: the negated
 * vertical axis must reach 0.9, meaning raw -0.9 or lower.
 */
using UnityEngine;
using InControl;

public class TriggerTienda : MonoBehaviour {

	void OnTriggerStay(Collider col){
		if(col.gameObject == EncounterController.Instance.ThePlayerController.myHurtBox && !EncounterController.Instance.ThePlayerController.randyIsSpider
		   && EncounterController.Instance.ThePlayerController.isGrounded && -RandallInputManager.Instance.CharacterActions.Vertical >= 0.9f)
		{
			ShopFrame.Instance.ShowShop();
		}
	}
}
