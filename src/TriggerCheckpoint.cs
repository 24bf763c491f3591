/*
 * Saves the game when the grounded player, not in spider form, holds down inside the trigger. It
 * records this spawn point and the camera's current room, and unlocks any global teleporter on the
 * same object. A cooldown then blocks repeat saves.
 */
using UnityEngine;
using System.Collections;
using InControl;

[RequireComponent(typeof(RandallSpawnPoint))]
public class TriggerCheckpoint : MonoBehaviour {

	private bool isSaveActive;
	public float saveCooldown = 10.0f;
	// Use this for initialization
	void Start () {
		isSaveActive = true;
	}

	void OnTriggerStay(Collider col)
	{
		if(col.gameObject == EncounterController.Instance.ThePlayerController.myHurtBox && !EncounterController.Instance.ThePlayerController.randyIsSpider)
		{
			// Vertical is negated, so holding fully down gives -1, which becomes 1 and passes the
			// 0.9 threshold.
			if( EncounterController.Instance.ThePlayerController.isGrounded && (-1 * RandallInputManager.Instance.CharacterActions.Vertical) >= 0.9f  && isSaveActive )
			{
				// Cleared first so the OnTriggerStay calls that follow during the cooldown cannot
				// save again.
				isSaveActive = false;
				EncounterController.Instance.SaveDataToGameInstance();
				RandallSpawnPoint spoint = GetComponent<RandallSpawnPoint>();
				
				if (spoint!=null)
				{
					RandallGame.Instance.CurrentSpawnPoint = spoint.SpawnPointID;
				}	
				Room currentRoom = Camera.main.GetComponent<CameraSmoothFollow2D>().RoomActual;
				if(currentRoom != null)
				{
					RandallGame.Instance.CurrentRoomId = currentRoom.ID;
				}
				
				TriggerTeleporterGlobal ttg = GetComponent<TriggerTeleporterGlobal>();
				if(ttg != null){
					ttg.UnlockTeleport();
				}
				RandallGame.Instance.SaveGame();
				StartCoroutine("activateAgain");
			}
		}
	}

	public IEnumerator activateAgain(){
		float seconds = 0;
		while(true){
			// Example: saveCooldown 10 with a 0.02 s fixed step re-enables saving after about 500
			// steps.
			if(seconds >= saveCooldown){
				isSaveActive = true;
				break;
			}
			yield return new WaitForFixedUpdate();
			seconds += Time.fixedDeltaTime;
		}
	}
}
