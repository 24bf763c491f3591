/*
 * Defines a switch that the player, unless in spider form, uses inside its trigger. It fires on a
 * Jab press, which can be made to require a key item, or at once when ApretarBoton is off.
 * empiezaAcciones turns the on light on. If the switch is not already on, it sets the listed traps
 * to the EncenderTrampas state, prepares every hazard and, unless tiempoIndefinido is set,
 * schedules DesactivaTrampaEn. That coroutine applies the opposite state after tiempoEncendidas,
 * starts the hazards, and one second later re-arms the switch and restores the lights and input
 * prompt. ActivaTrampas dispatches on tipoTrampas to a handler that looks up that type's component
 * on each trap object.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DarkTonic.MasterAudio;
using InControl;

public class SwitchTrampas : MonoBehaviour {

	public bool EncenderTrampas;
	public GameObject[] trampas;
	public TipoTrampa tipoTrampas;
	public Hazzard[] hazzards;
	public bool tiempoIndefinido;
	public float tiempoEncendidas;
	public bool ApretarBoton = true;
	public GameObject InputSprite;
	private bool encendido;
	public GameObject luzOn;
	public GameObject luzOff;
	public bool needKey = false;
	public RandallCharItems keyRequired;

	void Start () {
		if(InputSprite != null){
			InputSprite.SetActive(true);
		}
		if(luzOn != null){
			luzOn.SetActive(false);
		}
		if(luzOff != null){
			luzOff.SetActive(true);
		}
	}

	void OnTriggerEnter(Collider col){
		if(col.gameObject == EncounterController.Instance.ThePlayerController.myHurtBox && !EncounterController.Instance.ThePlayerController.randyIsSpider){
			// Started by name so OnTriggerExit can stop it by name.
			StartCoroutine("RandallInside");
		}
	}

	void OnTriggerExit(Collider col){
		if(col.gameObject == EncounterController.Instance.ThePlayerController.myHurtBox){
			StopCoroutine("RandallInside");
		}
	}

	IEnumerator RandallInside(){
		if(ApretarBoton)
		{
			// This loop never exits by itself; it ends only when OnTriggerExit stops the
			// coroutine. The call after it is reached only when ApretarBoton is false.
			while(true){
				if(RandallInputManager.Instance.CharacterActions.Jab.WasPressed){
					// With needKey set and the item missing, a press does nothing.
					if(needKey && RandallGame.Instance.CharData.HasItem(keyRequired))
					{
						empiezaAcciones();
					}
					else if(!needKey)
					{
						empiezaAcciones();
					}
				}
				yield return new WaitForFixedUpdate();
			}
		}
		empiezaAcciones();
	}
	
	public void empiezaAcciones()
	{
		if(InputSprite != null){
			InputSprite.SetActive(false);
		}
		if(luzOff != null){
			luzOff.SetActive(false);
		}
		if(luzOn != null){
			luzOn.SetActive(true);
		}
		
		// encendido makes repeat presses while the traps are running only refresh the lights. With
		// tiempoIndefinido it is never cleared, so the switch fires just once.
		if(!encendido){
			encendido = true;
			bool ActivatedRasers = EncenderTrampas?true : false;
			// The traps are switched here only when both light objects are assigned; hazards and
			// the timer run regardless.
			if(luzOn != null && luzOff != null){
				ActivaTrampas(ActivatedRasers);
			}
			for(int i=0;i<hazzards.Length;i++){
				hazzards[i].PrepareHazzard();
			}
			if(!tiempoIndefinido){
				StartCoroutine(DesactivaTrampaEn(ActivatedRasers,tiempoEncendidas));
			}
		}
	}

	public void CambiarDeLuz(){
		// luzOn is read without a null check, so this needs both lights assigned.
		if(luzOn.activeInHierarchy){
			luzOn.SetActive(false);
			GameObjectUtils.SafeSetActive(luzOff, true);
		}else{
			luzOff.SetActive(false);
			luzOn.SetActive(true);
		}
	}

	private IEnumerator DesactivaTrampaEn(bool activa, float secs){
		// Example: with EncenderTrampas true, the traps go on in empiezaAcciones and off here
		// after tiempoEncendidas seconds.
		bool InverseActiva = !activa;
		yield return new WaitForSeconds(secs);
		// Unlike empiezaAcciones, this call has no light check.
		ActivaTrampas(InverseActiva);
		for(int i=0;i<hazzards.Length;i++){
			hazzards[i].StartHazzard();
		}

		// One more second passes before the switch can fire again.
		yield return new WaitForSeconds(1);
		encendido = false;
		if(luzOn != null){
			luzOn.SetActive(false);
		}
		if(luzOff != null){
			luzOff.SetActive(true);
		}
		if(InputSprite != null){
			InputSprite.SetActive(true);
		}
	}
	
	public void ActivaTrampas(bool activa){
		// A tipoTrampas value not listed here leaves the traps unchanged.
		switch(tipoTrampas){
		case TipoTrampa.Gas:
			ActivaGas(activa);
			break;
		case TipoTrampa.Laser:
			ActivaeLasers(activa);
			break;
		case TipoTrampa.LaserOctagon:
			ActivaLaserOctagons(activa);
			break;
		case TipoTrampa.LaserDoors:
			ActivaPuertasLaser(activa);
			break;
		case TipoTrampa.LittleMovingSaws:
			ActivaMovingLittleSaws(activa);
			break;
		case TipoTrampa.Picos:
			ActivatePicos(activa);
			break;
		}
	}
	
	public void ActivaGas(bool activa){
		for(int i=0;i<trampas.Length;i++){
			// Gas is looked up among children; every other trap type looks on the trap object
			// itself.
			if(trampas[i].GetComponentInChildren<GasController>() != null){
				GasController currentTrampa = trampas[i].GetComponentInChildren<GasController>();
				if(activa){
					currentTrampa.InitGas();
				}else{
					currentTrampa.StopGas();
				}
			}
		}
	}
	
	public void ActivaeLasers(bool activa){
		for(int i=0;i<trampas.Length;i++){
			if(trampas[i].GetComponent<Rayo>() != null){
				Rayo currentTrampa = trampas[i].GetComponent<Rayo>();
				if(activa){
					currentTrampa.EnciendeLaser();
				}else{
					currentTrampa.ApagaLaser();
				}
			}
		}
	}

	public void ActivaPuertasLaser(bool activa){
		for(int i=0;i<trampas.Length;i++){
			// Trap objects with a door controller close when activating and open when
			// deactivating. Any other object in the list is just enabled or disabled.
			if(trampas[i].GetComponent<EncounterDoorController>()){
				EncounterDoorController currentTrampa = trampas[i].GetComponent<EncounterDoorController>();
				if(activa){
					currentTrampa.CloseDoor();
				}else{
					currentTrampa.OpenDoor();
				}
			}else{
				trampas[i].SetActive(activa);
			}
		}
	}

	public void ActivaMovingLittleSaws(bool activa){
		for(int i=0;i<trampas.Length;i++){
			if(trampas[i].GetComponent<EnterExitScreen>()){
				EnterExitScreen currentTrampa = trampas[i].GetComponent<EnterExitScreen>();
				if(activa){
					currentTrampa.StartMovement();
				}else{
					currentTrampa.SetToPosition(0);
				}
			}
		}
	}

	public void ActivaLaserOctagons(bool activa){
		for(int i=0;i<trampas.Length;i++){
			if(trampas[i].GetComponent<SpecialRoomOctagonController>()){
				SpecialRoomOctagonController currentTrampa = trampas[i].GetComponent<SpecialRoomOctagonController>();
				if(activa){
					// The Encendido check keeps a running room from being restarted, and keeps a
					// stopped one from being stopped twice.
					if(!currentTrampa.Encendido){
						currentTrampa.StartRoom();
					}
				}else{
					if(currentTrampa.Encendido){
						// The room's own coroutines are halted before StopWorking is started by
						// name on it.
						currentTrampa.StopAllCoroutines();
						currentTrampa.StartCoroutine("StopWorking");
					}
				}
			}
		}
	}

	public void ActivatePicos(bool activa){
		for(int i=0;i<trampas.Length;i++){
			if(trampas[i].GetComponent<MultipleMovingSpikes>()){
				MultipleMovingSpikes currentTrampa = trampas[i].GetComponent<MultipleMovingSpikes>();
				if(activa){
					// Only spikes with HideSpikesOnStart are initialized on activation, and only
					// those without it are hidden on deactivation.
					if(currentTrampa.HideSpikesOnStart){
						currentTrampa.InitializeSpikes();
					}
				}else{
					if(!currentTrampa.HideSpikesOnStart){
						currentTrampa.HideSpikes();
					}
				}
			}
		}
	}
}
/// <summary>
/// A serializable pair of blinking lights for one inhibitor in MindControlZone. posLibre exempts
/// the inhibitor from automatic placement in the editor.
/// </summary>
[System.Serializable]
public class Inhibidor{
	public GameObject inhibidor;
	public GameObject foco1;
	public GameObject foco2;
	public bool posLibre;

	public void shutDownInhibidor(){
		foco1.SetActive(false);
		foco2.SetActive(false);
	}
}
