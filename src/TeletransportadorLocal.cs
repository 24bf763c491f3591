/*
 * Defines a door that moves the player to a paired target door. On entry, unless the player is in
 * spider form, it waits until they are grounded. If blockDoorIfEncounterActive is set, it also
 * waits until no encounter runs. It then shows the prompt and polls Jab. At an active door, a
 * press runs teleport. At a locked door, a press tries the LockController key and, if that fails,
 * shows the closed-door sprite and any item reminder. teleport removes input, fades to black,
 * moves the player, changes room, moves the camera, handles music and encounters, then fades back
 * and returns control. The teleporting flag on both doors blocks a start while either is
 * mid-transfer.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DarkTonic.MasterAudio;
using InControl;

public class TeletransportadorLocal : ConversationBase
{
	public bool withSprite = true;
	//logica del teletransportador
	public bool activo;
	public float fadeTime;
	public TeletransportadorLocal target;
	public CuartoAdyacenteAlTeleporter cuartoAdyacente;
	private CameraSmoothFollow2D cam;
	public Transform TeleportPoint;
	public float timeDialogOn = 2f;
	public GameObject inputSprite;
	public GameObject spriteCloosedDoor;
	public GameObject spriteUnlockedDoor;
	public Transform dialogPos;
	public float timeOnScreen = 4f;
	public bool ChangeBasicMood = true;
	[Range(0,1)]
	public float themeIntensity = 1.0f;
	public int themeId;
	private bool randallIn = false;
	public InitEncounter startEncounterTrigger;
	public InitEncounter StartEncounterTrigger{
		get{ return startEncounterTrigger;}
		set{startEncounterTrigger = value;}
	}
	public bool blockDoorIfEncounterActive = true;
	public LucesEstadoPuerta luzDesbloqueada;
	public LucesEstadoPuerta luzBloqueada;
	private bool teleporting = false;

	void Awake () {
		// Needs a main camera carrying CameraSmoothFollow2D; teleport uses it to snap to the
		// player.
		cam = Camera.main.GetComponent<CameraSmoothFollow2D>();
	}
	
	// Use this for initialization
	void Start () {
		// Si está activo desbloquea en el start
		if(activo){
			desbloquear(false);
		}
		// Holding the LockController's key unlocks the door at start. Either unlock path also
		// flashes the unlocked-door sprite for timeDialogOn seconds.
		if(GetComponent<LockController>() && RandallGame.Instance.CharData.HasItem(GetComponent<LockController>().key)){
			desbloquear(false);
			activo = true;
		}
		Transform banner = BlackScreenController.Instance.transform;
		inputSprite.SetActive(false);

	}

	void OnTriggerEnter(Collider col){
		if(col.gameObject == EncounterController.Instance.ThePlayerController.myHurtBox && !EncounterController.Instance.ThePlayerController.randyIsSpider){
			randallIn = true;
			// A player entering in the air is held in WaitForGrounded, which polls every frame
			// until they land or leave.
			if (!EncounterController.Instance.ThePlayerController.isGrounded) {
				StartCoroutine("WaitForGrounded", col);
			} else {
				EvaluateEncounters(col);
			}
		}
	}
	public IEnumerator WaitForGrounded(Collider col){
		while(true){
			if(!randallIn){
				break;
			}
			if (EncounterController.Instance.ThePlayerController.isGrounded) {
				EvaluateEncounters(col);
				break;
			}
			yield return new WaitForEndOfFrame();
		}
	}

	public void EvaluateEncounters(Collider col){
		// With an encounter running, checkEncounter polls every frame until it ends or the player
		// leaves.
		if (EncounterController.Instance.currentEncounterObject != null && blockDoorIfEncounterActive) {
			StartCoroutine("checkEncounter", col);	
		} else {
			randallIns(col);
		}
	}

	public void randallIns(Collider col){
		inputSprite.SetActive(true);
		// Started by name so OnTriggerExit can stop it by name.
		StartCoroutine("randallInside", col);
	}

	public IEnumerator checkEncounter(Collider col){
		while(true){
			if(!randallIn){
				break;
			}
			if (EncounterController.Instance.currentEncounterObject == null) {
				randallIns(col);
				break;
			}
			yield return new WaitForEndOfFrame();
		}
	}
	
	void OnTriggerExit(Collider col){
		if(col.gameObject == EncounterController.Instance.ThePlayerController.myHurtBox){
			inputSprite.SetActive(false);
			StopCoroutine("WaitForGrounded");
			StopCoroutine("checkEncounter");
			// teleport is not stopped here, so moving the player out of this trigger does not
			// interrupt the transfer.
			StopCoroutine("randallInside");
			randallIn = false;
		}
	}

	public bool Teleporting{
		get{ return teleporting; }
	}
	
	IEnumerator randallInside(Collider col){
		while(true){
			if(!randallIn){
				break;
			}
			// Requires that neither this door nor its target is mid-transfer.
			if(RandallInputManager.Instance.CharacterActions.Jab.WasPressed && !teleporting && !target.Teleporting){
				if(activo){
					// Set before the coroutine starts and cleared at its end; the break below ends
					// polling, so another press needs a fresh entry.
					teleporting = true;
					StartCoroutine("teleport");	
					inputSprite.SetActive(false);
					break;
				}else{
					// A successful unlockKey shows nothing here and the loop keeps polling. The
					// closed-door sprite and the item reminder only show on failure.
					if(GetComponent<LockController>().unlockKey()){
					}else{
						spriteCloosedDoor.SetActive(true);
						StartCoroutine(CloseDialog(spriteCloosedDoor));
						ItemReminder reminder = GetComponent<ItemReminder>();
						if(reminder != null){
							reminder.StartCoroutine(reminder.showDialog());
						}
					}
				}
			}
			yield return new WaitForFixedUpdate();
		}
	}
	
	public IEnumerator CloseDialog(GameObject sprite){
		// Hides the given sprite after timeDialogOn seconds.
		yield return new WaitForSeconds(timeDialogOn);
		sprite.SetActive(false);
	}
	
	/// <summary>
	/// Each light object may be null; only assigned ones switch to the locked look.
	/// </summary>
	public void bloquear(){
		activo = false;
		if(luzDesbloqueada.graficoLuz != null){
			luzDesbloqueada.graficoLuz.SetActive(false);
		}
		if(luzDesbloqueada.luz != null){
			luzDesbloqueada.luz.SetActive(false);
		}
		if(luzBloqueada.graficoLuz != null){
			luzBloqueada.graficoLuz.SetActive(true);
		}
		if(luzBloqueada.luz != null){
			luzBloqueada.luz.SetActive(true);
		}
	}

	public void desbloquear(bool comingFromTarget){
		activo = true;
		if(luzBloqueada.graficoLuz != null){
			luzBloqueada.graficoLuz.SetActive(false);
		}
		if(luzBloqueada.luz != null){
			luzBloqueada.luz.SetActive(false);
		}
		if(luzDesbloqueada.graficoLuz != null){
			luzDesbloqueada.graficoLuz.SetActive(true);
		}
		if(luzDesbloqueada.luz != null){
			luzDesbloqueada.luz.SetActive(true);
		}
		// spriteUnlockedDoor has no null check, so it must be assigned.
		spriteUnlockedDoor.SetActive(true);
		StartCoroutine(CloseDialog(spriteUnlockedDoor));
	}
	
	IEnumerator teleport(){
		//Detiene Control del jugador
		EncounterController.Instance.ThePlayerController.PLAYERCONTROLLED = false;
		EncounterController.Instance.ThePlayerController.IObj.GetInputFromDevice = false;
		EncounterController.Instance.ThePlayerController.IObj.ResetController();
		// The new music theme is requested only when the target has no encounter of its own and
		// ChangeBasicMood is set.
		if(target.StartEncounterTrigger == null && ChangeBasicMood){
			psai.net.PsaiCore.Instance.TriggerMusicTheme(themeId,themeIntensity);
		}
		//Hace fundido a negro
		float halfTime = fadeTime / 2;
		BlackScreenController.Instance.StartCoroutine("fadeToBlackScreen", halfTime);
		yield return new WaitForSeconds(halfTime+0.2f);
		
		// The target is kept inactive while the player arrives and is set active again at the end.
		target.activo = false;
		Vector3 newPos = target.TeleportPoint.position;
		// z is forced to 0 so the player stays on the play plane whatever the teleport point's
		// depth.
		newPos.z = 0;
		EncounterController.Instance.ThePlayerController.transform.position = newPos;
		Room newRoom = target.cuartoAdyacente.cuartoAdyacente;
		// The room change uses the side string from the target's adjacency data.
		newRoom.ChangeRoom(target.cuartoAdyacente.getAdyacentSide());

		//Moviendo Camara
		yield return new WaitForSeconds(1.5f);
		cam.SetPositionCameraToRandall();
		// Any encounter tied to this door is ended before the player is shown in the new room.
		if(StartEncounterTrigger != null){
			EncounterController.Instance.endEncounter(startEncounterTrigger.EncounterId, false, true);
		}
		if(target.StartEncounterTrigger == null && ChangeBasicMood){
			// Waits, checking every 0.1 s, until psai reports themeId as the current theme.
			while (true){
				psai.net.PsaiState psaiState = psai.net.PsaiCore.Instance.GetPsaiInfo().psaiState;
				int currentId = psai.net.PsaiCore.Instance.GetCurrentThemeId();
				if(currentId == themeId){break;}
				yield return new WaitForSeconds(0.1f);
			}
		}
		if(target.StartEncounterTrigger != null){
			// The target's encounter starts before the fade back in.
			EncounterController.Instance.startEncounter(target.StartEncounterTrigger.EncounterId);
		}
		BlackScreenController.Instance.StartCoroutine("cleanBlackScreen", halfTime);
		yield return new WaitForSeconds(halfTime + 0.2f);
		EncounterController.Instance.ThePlayerController.PLAYERCONTROLLED = true;
		EncounterController.Instance.ThePlayerController.IObj.GetInputFromDevice = true;
		EncounterController.Instance.ThePlayerController.IObj.ResetController();
		inputSprite.SetActive(false);
		target.activo = true;
		teleporting = false;

		// Also stops any coroutine still running on this door, including pending CloseDialog
		// timers.
		StopAllCoroutines();
		
	}
}

[System.Serializable]
public class CuartoAdyacenteAlTeleporter{
	public Room cuartoAdyacente;
	public LadoAdyacenteAlTeletransportador ladoAdyacenteAlTeletrasportador;
	public enum LadoAdyacenteAlTeletransportador{
		Izquierda,
		Derecha,
		Arriba,
		Abajo
	}
	
	/// <summary>
	/// Maps the side enum to the direction string passed to Room.ChangeRoom; an unlisted value
	/// returns an empty string.
	/// </summary>
	public string getAdyacentSide(){
		string side = string.Empty;
		switch(ladoAdyacenteAlTeletrasportador){
			case LadoAdyacenteAlTeletransportador.Izquierda:
				side = "left";
				break;
			case LadoAdyacenteAlTeletransportador.Arriba:
				side = "up";
				break;
			case LadoAdyacenteAlTeletransportador.Derecha:
				side = "right";
				break;
			case LadoAdyacenteAlTeletransportador.Abajo:
				side = "down";
				break;
		}
		return side;
	}
}
/// <summary>
/// Holds a door state's light graphic and light; bloquear and desbloquear null-check both.
/// </summary>
[System.Serializable]
public class LucesEstadoPuerta{
	public GameObject graficoLuz;
	public GameObject luz;
}
