/*
 * Turns a checkpoint into a teleporter: while the grounded, non-spider player stays inside, it
 * flags the map controller that the player is on a teleporter, lights encendido, and on the first
 * stay unlocks this teleport for the current level. Pressing Jump there opens the global map. The
 * flag and light are held by a coroutine restarted on every physics stay, so both drop about two
 * fixed steps after the player leaves.
 */
using UnityEngine;
using System.Collections;
using InControl;

[RequireComponent(typeof(TriggerCheckpoint))]
public class TriggerTeleporterGlobal : MonoBehaviour {
	public GameObject encendido;

	private bool isLightOn;
	private bool unlockedTeleporter;

	/// <summary>
	/// -1 means no teleport ID is set, and UnlockTeleport then does nothing.
	/// </summary>
	[SerializeField]
	private int teleportId = -1;

	public void UnlockTeleport()
	{
		if(teleportId != -1)
		{
			int currentLevel = RandallGame.Instance.CurrentLevel;
			RandallGame.Instance.LevelData.UnlockTeleport(currentLevel, teleportId);
		}
	}


	void OnTriggerStay(Collider col){
		// Stays are ignored until the main scene has finished starting up.
		if(!MainSceneController.HasFinishedStartup)
		{
			return;
		}
		if(IsRandall(col))
		{
			// Restarting on each stay resets the two-step timeout; the coroutine reaches its end
			// only once the stays stop.
			StopCoroutine("WaitForExitTeleporter");
			StartCoroutine("WaitForExitTeleporter");
		}
		if(IsRandall(col) && RandallInputManager.Instance.CharacterActions.Jump.WasPressed)
		{
			GameMapController.Instance.ShowGlobalMap();
			// The keyboard's Jump key is also Accept and ToggleMap: the press that opened the map
			// must not reach it this frame.
			RandallInputManager.Instance.UIActions.ToggleMap.ClearInputState();
			RandallInputManager.Instance.UIActions.Accept.ClearInputState();
		}
	}

	IEnumerator WaitForExitTeleporter()
	{
	    if (!isLightOn && encendido != null)
	    {
	        encendido.SetActive(true);
	    }

		if(!unlockedTeleporter)
		{
			UnlockTeleport();
			unlockedTeleporter = true;
		}

		isLightOn = true;
		GameMapController.Instance.IsRandallOnTeleporter = true;
		yield return new WaitForSeconds(2*Time.fixedDeltaTime);
		GameMapController.Instance.IsRandallOnTeleporter = false;
		isLightOn = false;
		if (encendido != null)
		{
			encendido.SetActive(false);
		}
	}

	bool IsRandall(Collider col)
	{
		return col.gameObject == EncounterController.Instance.ThePlayerController.myHurtBox && 
			!EncounterController.Instance.ThePlayerController.randyIsSpider && EncounterController.Instance.ThePlayerController.isGrounded;
	}
}
