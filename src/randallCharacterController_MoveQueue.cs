/*
 * Starts the fighter's next move from the input queue. playNewAnimArray takes the newest entry in
 * keys and finds the move data with the same NAME. It clears the phase strings, sets animator
 * parameters, combo counters and jump fields for that move, then starts
 * _fightComponent.framesFight with the data. DashCancelTime holds a dash-link lockout and then
 * resumes the queue the same way. The same class also maps reaction enums to sounds, trims or
 * empties the key queue, resets phase state, and drives a pushed rigidbody and a timed rebound.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Linq.Expressions;
using System.Collections.Generic;
using DarkTonic.MasterAudio;

public partial class randallCharacterController : MonoBehaviour
{

	#region "Estructuras"
	/// <summary>
	/// Serializable record of a named reaction with an id and its startup and recovery frame
	/// counts.
	/// </summary>
	[System.Serializable]
	public class reaccionesFrames
	{
		public string name;
		public int id;
		public int frameStartup;
		public int frameRecovery;
	}

	/// <summary>
	/// Movement and combat states; fighting and reaction each have a separate air variant.
	/// </summary>
	public enum State
	{
		Stand,
		Run,
		Crouch,
		jump,
		Dash,
		Hop,
		Fighting,
		FightingAir,
		Reaction,
		ReactionAir
	};
	
	/// <summary>
	/// Strike phases in the same order as the STARTUP, ACTIVE and RECOVERY counts in AnimasFrames.
	/// </summary>
	public enum faseAnimaGolpe
	{
		startup,   
		active,    
		recovery   
		
	};

	#endregion

    #region "Coroutines"
	/// <summary>
	/// Keeps dash linking off for DashCancelTimePenal seconds, counted in physics steps. For
	/// example, a penalty of 0.1 at a fixedDeltaTime of 0.02 runs five iterations. The wait ends
	/// early if the fighter leaves the ground or a reaction starts.
	/// </summary>
	IEnumerator DashCancelTime()
	{
		float tStart = 0.0f;
		float tEnd = DashCancelTimePenal;
		anim.SetBool("DashCancelTraba",true);
		canLinkDash=false;
		while (tStart < tEnd && isGrounded && !reactionActive)
		{
			// Cleared again on every step, so anything that turns linking on during the lockout is
			// overwritten.
			canLinkDash=false;
			// Time advances by fixedDeltaTime because each iteration yields for exactly one
			// physics step.
			tStart += Time.fixedDeltaTime;
			yield return new WaitForFixedUpdate();
		}
		
		// The lock flag is cleared on every exit, including an early exit from leaving the ground
		// or a reaction.
		anim.SetBool("DashCancelTraba",false);
		// The queue only resumes when the lockout ran to the end while grounded and not reacting;
		// otherwise the queued key is left to other code.
		if (!reactionActive && isGrounded)
			playNewAnimArray();
	}
    #endregion




    /// <summary>
    /// Plays the move named by the last entry in keys. It scans peleaReaccion.GolpesObj for the
    /// first entry with that NAME, applies the per-move setup in the switch, and starts the frame
    /// coroutine. The scan stops after the first match; nothing happens if no entry matches.
    /// </summary>
    public void playNewAnimArray()
    {
		float currDirCheck = 90.0f;
		// With an empty queue the method does nothing, and changeAnima keeps its value.
		if (keys.Count>0)
		{
			changeAnima=false;
			//--- se ajustan los parametros para activar la canimación de cada input state
			for (int i=0;i<peleaReaccion.GolpesObj.Count;i++)
			{
				// Only the newest key is considered, and the match is skipped entirely while
				// doingDesplazaXinteraction is set.
				if (peleaReaccion.GolpesObj[i].NAME == keys[keys.Count-1] && !doingDesplazaXinteraction) //Para cualquier estado si el frame range lo ubica, es igual al nombre de la animacion que detecto
				{	//Verificar en este momento si se puede acceder a la animacion o este caso devuelve la animacion por llegar 
					// The three phase strings are blanked before setup so the frame coroutine
					// starts from no phase.
					FASE_CANCEL=string.Empty;  //Limpio la fase
					FASE=string.Empty;  //Limpio la fase
					ANIM=string.Empty;  //Limpio la fase
					// Defaults to false; the enders, specials, grabs, dashing jabs and unknown
					// names set it back to true below.
					animaPreventMultiple=false;
					switch (peleaReaccion.GolpesObj[i].NAME)
					{

	case "parry":
        // Parry pulls a shield effect from the pool, plays a sound, takes 1 from the mental gauge,
        // shakes the screen and turns on invincibility; nothing in this method turns that off.
        GameObject newFX = Singleton<PoolFXManager>.Instance.GetPooledObject("EfectoRandallParryShield");
							MasterAudio.PlaySound("Randall-PatadaEspecial-");
		                    // Scaling x by direction mirrors the shield to the side the fighter
		                    // faces.
		                    Vector3 localScale = new Vector3(direction, 1.0f, 1.0f);
		                    Vector3 behindDaPlayer = this.transform.position;
		                    // Raising y by 1.0 places the shield that far above the fighter's
		                    // origin.
		                    behindDaPlayer.y +=1.0f; //The parry shield is actually off the ground, relative to Randall
		                    newFX.transform.position = behindDaPlayer;
		                    newFX.transform.localScale = localScale;
		                    newFX.SetActive(true);
                        
							this.MentalGauge.RemoveFromCurrentValue(1.0f);
							EncounterController.Instance.DoTheShake(ShakeIntensity.Medium); //Guarantee some Screenshake
							resetCategoriasPeleaBasica();
							IsInvencible=true;
							
							// FightAltura is 1.0 for standing moves and 0.0 for the low and
							// dash-down variants in this switch; FightGolpeCount always receives
							// the move's CATEGORIA.
							anim.SetFloat("FightAltura",1.0f);
							anim.SetFloat("FightGolpeCount",peleaReaccion.GolpesObj[i].CATEGORIA);
							break;
						
	case "parryAir":
							resetCategoriasPeleaBasica();
							IsInvencible=true;
							
							anim.SetFloat("FightAltura",1.0f);
							anim.SetFloat("FightGolpeCount",peleaReaccion.GolpesObj[i].CATEGORIA);
							// Air moves set these three fields the same way to cut the rise of the
							// jump; fierceAirPound uses 0.08 instead of 0.05.
							minJump=0.05f;
							stopUpJump=true;
							endDown=true;
							break;
						
	// Charge stages only set the two animator floats; they leave combo categories and the
	// prevent-multiple flag untouched.
	case "chargePunchLoading":
							anim.SetFloat("FightAltura",1.0f);
							anim.SetFloat("FightGolpeCount",peleaReaccion.GolpesObj[i].CATEGORIA);
							break;
						//Esto esta preparado para subir la reaccion en la animacion hasta un maximo de 3:
			case "chargePunchLV1":
							anim.SetFloat("FightAltura",1.0f);
							anim.SetFloat("FightGolpeCount",peleaReaccion.GolpesObj[i].CATEGORIA);
							break;
						
			case "chargePunchLV2":
							anim.SetFloat("FightAltura",1.0f);
							anim.SetFloat("FightGolpeCount",peleaReaccion.GolpesObj[i].CATEGORIA);
							break;
						
			case "chargePunchLV3":
							anim.SetFloat("FightAltura",1.0f);
							anim.SetFloat("FightGolpeCount",peleaReaccion.GolpesObj[i].CATEGORIA);
							break;


	// Ground specials reset combo categories and block repeat presses before setting the animator.
	case "especialGround":
							resetCategoriasPeleaBasica();
							animaPreventMultiple=true;
							
							anim.SetFloat("FightAltura",1.0f);
							anim.SetFloat("FightGolpeCount",peleaReaccion.GolpesObj[i].CATEGORIA);
							break;
						
	case "especialFrontGround":
							resetCategoriasPeleaBasica();
							animaPreventMultiple=true;

							
							anim.SetFloat("FightAltura",1.0f);
							anim.SetFloat("FightGolpeCount",peleaReaccion.GolpesObj[i].CATEGORIA);
							break;
						
	case "especialUpGround":
							resetCategoriasPeleaBasica();
							animaPreventMultiple=true;

							
							anim.SetFloat("FightAltura",1.0f);
							anim.SetFloat("FightGolpeCount",peleaReaccion.GolpesObj[i].CATEGORIA);
							break;
						
	// Air specials do not write FightAltura, so the animator keeps whatever height was last set.
	case "especialAir":
							resetCategoriasPeleaBasica();
							animaPreventMultiple=true;

							
							anim.SetFloat("FightGolpeCount",peleaReaccion.GolpesObj[i].CATEGORIA);
							minJump=0.05f;
							stopUpJump=true;
							endDown=true;
							break;
						
	case "especialFrontAir":
							resetCategoriasPeleaBasica();
							animaPreventMultiple=true;

							
							anim.SetFloat("FightGolpeCount",peleaReaccion.GolpesObj[i].CATEGORIA);
							minJump=0.05f;
							stopUpJump=true;
							endDown=true;
							break;
						
	case "especialUpAir":
							resetCategoriasPeleaBasica();
							animaPreventMultiple=true;

							
							anim.SetFloat("FightGolpeCount",peleaReaccion.GolpesObj[i].CATEGORIA);
							minJump=0.05f;
							stopUpJump=true;
							endDown=true;
							break;
						
	case "especialOk":
							// CATEGORIA is copied into both jab counters so the high and low
							// chains stay at the same step.
							countJabs=peleaReaccion.GolpesObj[i].CATEGORIA;
							countJabsLow=countJabs;
							animaPreventMultiple=true;
							
							anim.SetFloat("FightAltura",1.0f);
							anim.SetFloat("FightGolpeCount",peleaReaccion.GolpesObj[i].CATEGORIA);
							break;
						
	// Jab steps keep countJabs and countJabsLow equal, so a chain can switch height mid-combo. For
	// example, a jab with CATEGORIA 1 followed by jabLowFollowup with CATEGORIA 2 leaves both
	// counters at 2.
	case "jab":
							countJabs=peleaReaccion.GolpesObj[i].CATEGORIA;
							countJabsLow = countJabs;
							anim.SetFloat("FightAltura",1.0f);
							anim.SetFloat("FightGolpeCount",peleaReaccion.GolpesObj[i].CATEGORIA);
							break;
						
	case "jabFollowup":
							countJabs=peleaReaccion.GolpesObj[i].CATEGORIA;
							countJabsLow = countJabs;
							anim.SetFloat("FightAltura",1.0f);
							anim.SetFloat("FightGolpeCount",peleaReaccion.GolpesObj[i].CATEGORIA);
							break;
						
	case "jabEnder":
							countJabs=peleaReaccion.GolpesObj[i].CATEGORIA;
							countJabsLow = countJabs;
							animaPreventMultiple=true;
							
							anim.SetFloat("FightAltura",1.0f);
							anim.SetFloat("FightGolpeCount",peleaReaccion.GolpesObj[i].CATEGORIA);
							break;
					
						
	// Air jabs track only countAirJabs and never set FightAltura.
	case "Airjab":
							countAirJabs=peleaReaccion.GolpesObj[i].CATEGORIA;
							anim.SetFloat("FightGolpeCount",peleaReaccion.GolpesObj[i].CATEGORIA);
							break;
						
	case "AirjabFollowUp":
							countAirJabs=peleaReaccion.GolpesObj[i].CATEGORIA;
							anim.SetFloat("FightGolpeCount",peleaReaccion.GolpesObj[i].CATEGORIA);
							break;
						
	case "AirjabEnder":
							countAirJabs=peleaReaccion.GolpesObj[i].CATEGORIA;
							anim.SetFloat("FightGolpeCount",peleaReaccion.GolpesObj[i].CATEGORIA);
							animaPreventMultiple=true;
							break;
						
	// Low jabs write the low counter first, then mirror it into countJabs.
	case "jabLow":
							countJabsLow=peleaReaccion.GolpesObj[i].CATEGORIA;
							countJabs=countJabsLow;
							anim.SetFloat("FightAltura",0.0f);
							anim.SetFloat("FightGolpeCount",peleaReaccion.GolpesObj[i].CATEGORIA);
							break;
						
	case "jabLowFollowup":
							countJabsLow=peleaReaccion.GolpesObj[i].CATEGORIA;
							countJabs=countJabsLow;
							anim.SetFloat("FightAltura",0.0f);
							anim.SetFloat("FightGolpeCount",peleaReaccion.GolpesObj[i].CATEGORIA);
							break;
						
	case "jabLowEnder":
							countJabsLow=peleaReaccion.GolpesObj[i].CATEGORIA;
							countJabs=countJabsLow;
							anim.SetFloat("FightAltura",0.0f);
							anim.SetFloat("FightGolpeCount",peleaReaccion.GolpesObj[i].CATEGORIA);
							animaPreventMultiple=true;
							break;
						
	// Fierce steps update only the two fierce counters; no animator parameters are set in this
	// switch for them.
	case "fierce":
							countFierce=peleaReaccion.GolpesObj[i].CATEGORIA;
							countFierceLow=countFierce;
							break;
						
	case "fierceFollowup":
							countFierce=peleaReaccion.GolpesObj[i].CATEGORIA;
							countFierceLow=countFierce;
							break;
						
	case "fierceEnder":
							countFierce=peleaReaccion.GolpesObj[i].CATEGORIA;
							countFierceLow=countFierce;
							animaPreventMultiple=true;
							break;
						
	case "fierceLow":
							countFierceLow=peleaReaccion.GolpesObj[i].CATEGORIA;
							countFierce=countFierceLow;
							break;
						
	case "fierceLowFollowup":
							countFierceLow=peleaReaccion.GolpesObj[i].CATEGORIA;
							countFierce=countFierceLow;
							break;
						
	case "fierceLowEnder":
							countFierceLow=peleaReaccion.GolpesObj[i].CATEGORIA;
							countFierce=countFierceLow;
							animaPreventMultiple=true;
							break;
						
	// Dashing jabs turn FightActiveDash on and reset combo categories so the dash move starts a
	// fresh chain.
	case "JabDash":
							resetCategoriasPeleaBasica();
							anim.SetBool("FightActiveDash",true);
							
							anim.SetFloat("FightAltura",1.0f);
							anim.SetFloat("FightGolpeCount",peleaReaccion.GolpesObj[i].CATEGORIA);
							animaPreventMultiple=true;
							break;
						
	case "JabLowDash":
							resetCategoriasPeleaBasica();
							anim.SetBool("FightActiveDash",true);
							
							anim.SetFloat("FightAltura",0.0f);
							anim.SetFloat("FightGolpeCount",peleaReaccion.GolpesObj[i].CATEGORIA);
							animaPreventMultiple=true;
							break;
						
	// Hop only raises hopActive and calls startHop; FightGolpeCount is not written.
	case "hop":
							anim.SetBool("hopActive",true);
							startHop ();
							break;
						
	// Categories are reset before dashAirIn runs, and the sprite is then flipped to getDirection.
	case "dashAir":
							anim.SetBool("FightActiveDash",true);
							anim.SetFloat("FightAltura",0.0f);
							anim.SetFloat("FightGolpeCount",peleaReaccion.GolpesObj[i].CATEGORIA);
							resetCategoriasPeleaBasica();
							dashAirIn();
							_randall.transform.localScale = new Vector3(getDirection(),_randall.transform.localScale.y,1.0f);

							break;
						
	// Horizontal speed and velocity are zeroed before noMoveDash starts, so the dash begins from a
	// stop. TypeDash is 0 here and 1 for dashDw.
	case "dash":
							anim.SetBool("DashActive",true);
							
							anim.SetFloat("TypeDash",0.0f);
							resetCategoriasPeleaBasica();
							SpeedX = 0;
							velocity.x=0;
							_randall.transform.localScale = new Vector3(getDirection(),_randall.transform.localScale.y,1.0f);
							StartCoroutine (noMoveDash ());
							break;
						
	case "dashDw":
							anim.SetBool("DashActive",true);
							anim.SetFloat("TypeDash",1.0f);
							resetCategoriasPeleaBasica();
							SpeedX = 0;
							velocity.x=0;
							_randall.transform.localScale = new Vector3(getDirection(),_randall.transform.localScale.y,1.0f);
							StartCoroutine (noMoveDashDw ());
							break;
						
	case "Uppercut":
							resetCategoriasPeleaBasica();
							animaPreventMultiple=true;
							anim.SetFloat("FightAltura",1.0f);
							anim.SetFloat("FightGolpeCount",peleaReaccion.GolpesObj[i].CATEGORIA);
							break;
						
	case "fierceAirPound":
							resetCategoriasPeleaBasica();
							animaPreventMultiple=true;
							anim.SetFloat("FightAltura",0);
							anim.SetFloat("FightGolpeCount",peleaReaccion.GolpesObj[i].CATEGORIA);
							minJump=0.08f;
							stopUpJump=true;
							endDown=true;
							break;
						
	// longRangeFierce and doubleJab only reset categories and set no animator values here.
	case "longRangeFierce":
							resetCategoriasPeleaBasica();
							break;
						
	// Every grab start clears hitGrab before the frames begin; GrabAirOk is the one grab case that
	// leaves it unchanged.
	case "GrabGround":
							animaPreventMultiple=true;
							hitGrab = false;
							anim.SetFloat("FightAltura",1.0f);
							anim.SetFloat("FightGolpeCount",peleaReaccion.GolpesObj[i].CATEGORIA);
							break;
						
	case "GrabGroundOk":
							animaPreventMultiple=true;
							hitGrab = false;
							anim.SetFloat("FightAltura",1.0f);
							anim.SetFloat("FightGolpeCount",peleaReaccion.GolpesObj[i].CATEGORIA);
							break;
						
	case "GrabAir":
							animaPreventMultiple=true;
							hitGrab = false;
							anim.SetFloat("FightAltura",1.0f);
							anim.SetFloat("FightGolpeCount",peleaReaccion.GolpesObj[i].CATEGORIA);
							break;
						
	case "GrabAirOk":
							resetCategoriasPeleaBasica();
							animaPreventMultiple=true;

							anim.SetFloat("FightGolpeCount",peleaReaccion.GolpesObj[i].CATEGORIA);
							minJump=0.05f;
							stopUpJump=true;
							endDown=true;
							break;
						
	case "GrabDash":
							animaPreventMultiple=true;
							hitGrab = false;
							anim.SetFloat("FightAltura",1.0f);
							anim.SetFloat("FightGolpeCount",peleaReaccion.GolpesObj[i].CATEGORIA);
							break;
						
	// GrabDashOk, unlike the other grab cases, leaves animaPreventMultiple at false.
	case "GrabDashOk":
							hitGrab = false;
							anim.SetFloat("FightAltura",1.0f);
							anim.SetFloat("FightGolpeCount",peleaReaccion.GolpesObj[i].CATEGORIA);
							break;
						
	case "doubleJab":
							resetCategoriasPeleaBasica();
							break;
						
	case "posesionAir":
							resetCategoriasPeleaBasica();
							animaPreventMultiple=true;
							anim.SetFloat("FightAltura",1.0f);
							anim.SetFloat("FightGolpeCount",peleaReaccion.GolpesObj[i].CATEGORIA);
							break;
						
	case "posesionGround":
							resetCategoriasPeleaBasica();
							animaPreventMultiple=true;
							anim.SetFloat("FightAltura",1.0f);
							anim.SetFloat("FightGolpeCount",peleaReaccion.GolpesObj[i].CATEGORIA);
							break;
						
	// Names without a case still block repeat presses and play at standing height.
	default:
							animaPreventMultiple=true;
							anim.SetFloat("FightAltura",1.0f);
							anim.SetFloat("FightGolpeCount",peleaReaccion.GolpesObj[i].CATEGORIA);
							break;
						 
					} //fin switch
					// The status flag passed to framesFight is false only for the two posesion
					// moves.
					bool status = true;
					if(peleaReaccion.GolpesObj[i].NAME == "posesionAir" || peleaReaccion.GolpesObj[i].NAME == "posesionGround")
					{
						status = false;//Quick fix para la duración del electra beam.
					}
					// Started after the switch for every matched move, with the matched frame
					// data; the following break ends the search.
					StartCoroutine(_fightComponent.framesFight(peleaReaccion.GolpesObj[i],0f, status)); //Ubicada por fuera del switch para tomar más rapidez en ajustar los valores de cada animacion
					break;
				} //fin if
			} //fin for
			
		} //fin if
	} //fin inputStates
	
	
	/// <summary>
	/// Plays the ground hit sound for a reaction name, passing true for the second playSound
	/// argument. Names not listed play nothing.
	/// </summary>
	void playAudioReactionGround(Reacciones.reaccionName name){

		switch (name) {
			
		case Reacciones.reaccionName.Overhead:
			audios.playSound(audios._audioOverhead.nameAudio,true);
			break;
			
		case Reacciones.reaccionName.Face1:
			audios.playSound(audios._audioFace1.nameAudio,true);
			break;
			
		case Reacciones.reaccionName.Face2:
			audios.playSound(audios._audioFace2.nameAudio,true);
			break;
			
		case Reacciones.reaccionName.Face3:
			audios.playSound(audios._audioFace3.nameAudio,true);
			break;
			
		case Reacciones.reaccionName.Torso1:
			audios.playSound(audios._audioTorso1.nameAudio,true);
			break;
			
		case Reacciones.reaccionName.Torso2:
			audios.playSound(audios._audioTorso2.nameAudio,true);
			break;
			
		case Reacciones.reaccionName.Torso3:
			audios.playSound(audios._audioTorso3.nameAudio,true);
			break;
			
		case Reacciones.reaccionName.Legs1:
			audios.playSound(audios._audioLegs1.nameAudio,true);
			break;
			
		case Reacciones.reaccionName.Legs2:
			audios.playSound(audios._audioLegs2.nameAudio,true);
			break;
			
		case Reacciones.reaccionName.Crouch1:
			audios.playSound(audios._audioCrouch1.nameAudio,true);
			break;
			
		case Reacciones.reaccionName.Crouch2:
			audios.playSound(audios._audioCrouch2.nameAudio,true);
			break;
			
		case Reacciones.reaccionName.Trip1:
			audios.playSound(audios._audioTrip1.nameAudio,true);
			break;

		case Reacciones.reaccionName.Trip2:
			audios.playSound(audios._audioTrip2.nameAudio,true);
			break;
			
		case Reacciones.reaccionName.Crumple:
			audios.playSound(audios._audioCrumple.nameAudio,true);
			break;
			
		case Reacciones.reaccionName.GrabDash:
			audios.playSound(audios._audioGrabDash.nameAudio,true);
			break;
			
		case Reacciones.reaccionName.GrabGround:
			audios.playSound(audios._audioGrabGround.nameAudio,true);
			break;
			
		case Reacciones.reaccionName.Mental:
			audios.playSound(audios._audioMental.nameAudio,true);
			break;
			
		}




	}
	
	/// <summary>
	/// Air reaction sounds; Air_Reset has a sound here but no entry in the rebound variant below.
	/// </summary>
	void playAudioReactionAir(PeleaReacciones.reactionObject.ReaacionType name){

		switch (name) {

		case PeleaReacciones.reactionObject.ReaacionType.AirGrab:
			audios.playSound(audios._audioAirGrab.nameAudio,true);
			break;
			
		case PeleaReacciones.reactionObject.ReaacionType.Hard_Knockdown:
			audios.playSound(audios._audioHard_Knockdown.nameAudio,true);
			break;
			
		case PeleaReacciones.reactionObject.ReaacionType.Hard_Knockdown2:
			audios.playSound(audios._audioHard_Knockdown2.nameAudio,true);
			break;
			
		case PeleaReacciones.reactionObject.ReaacionType.Hard_Trip:
			audios.playSound(audios._audioHard_Trip.nameAudio,true);
			break;
			
		case PeleaReacciones.reactionObject.ReaacionType.MentalAir:
			audios.playSound(audios._audioMentalAir.nameAudio,true);
			break;
			
		case PeleaReacciones.reactionObject.ReaacionType.Soft_Knockdown:
			audios.playSound(audios._audioSoft_Knockdown.nameAudio,true);
			break;
			
		case PeleaReacciones.reactionObject.ReaacionType.Soft_Trip:
			audios.playSound(audios._audioSoft_Trip.nameAudio,true);
			break;
			
		case PeleaReacciones.reactionObject.ReaacionType.UpperCut:
			audios.playSound(audios._audioUpperCut.nameAudio,true);
			break;

		case PeleaReacciones.reactionObject.ReaacionType.Air_Reset:
			audios.playSound(audios._audioAir_Reset.nameAudio,true);
			break;
			
		}




	}

	/// <summary>
	/// Rebound sounds for the same air reactions; Air_Reset and any unlisted value play nothing.
	/// </summary>
	void playAudioReactionAirRebote(PeleaReacciones.reactionObject.ReaacionType name){
		
		switch (name) {
			
		case PeleaReacciones.reactionObject.ReaacionType.AirGrab:
			audios.playSound(audios._audioAirGrabRebote.nameAudio,true);
			break;
			
		case PeleaReacciones.reactionObject.ReaacionType.Hard_Knockdown:
			audios.playSound(audios._audioHard_KnockdownRebote.nameAudio,true);
			break;
			
		case PeleaReacciones.reactionObject.ReaacionType.Hard_Knockdown2:
			audios.playSound(audios._audioHard_Knockdown2Rebote.nameAudio,true);
			break;
			
		case PeleaReacciones.reactionObject.ReaacionType.Hard_Trip:
			audios.playSound(audios._audioHard_TripRebote.nameAudio,true);
			break;
			
		case PeleaReacciones.reactionObject.ReaacionType.MentalAir:
			audios.playSound(audios._audioMentalAirRebote.nameAudio,true);
			break;
			
		case PeleaReacciones.reactionObject.ReaacionType.Soft_Knockdown:
			audios.playSound(audios._audioSoft_KnockdownRebote.nameAudio,true);
			break;
			
		case PeleaReacciones.reactionObject.ReaacionType.Soft_Trip:
			audios.playSound(audios._audioSoft_TripRebote.nameAudio,true);
			break;
			
		case PeleaReacciones.reactionObject.ReaacionType.UpperCut:
			audios.playSound(audios._audioUpperCutRebote.nameAudio,true);
			break;
			
		}
	}




	#region inputRemoveKey
	//Borra de la lista keys el comando indicado
	public void removeKey(string cual)
	{
		// Removes only the first entry equal to cual. The dash flags change only when a match is
		// found.
		for (int i=0;i<keys.Count;i++) //Busca cada uno de sus elementos
		{
			
			if(keys[i] as string == cual) //Cuando los detecta
			{
				// si la animacion es un dash, borremos la funcion de mover el dash
				if(ANIM == "dash")
				{
					// Removing a key while a dash plays asks the dash movement to stop.
					cancelCurrentDash=true;
				}

				//----- si reacciono con dashDw, desactiva el recovery del down dash
				if(ANIM=="dashDw")
					dashDwRecovery=false;
				
				// Removing inside the loop is safe because the loop breaks right after.
				keys.RemoveAt(i); //Remueve el elemento

				break; //Detiene la ejecucion del ciclo de busqueda
				
			}
			
		}
		
	}
	//Funcion que borra todo los elementos de la lista keys
	void removeAllKeys()
	{
		// Repeatedly removes index 0 until the queue is empty.
		while (keys.Count>0) {
			keys.RemoveAt(0);
		}
		
	}
	//Remueve los listados de golpes
	void removeGolpeSecuencia()
	{
		
		while (Golpes.Count>0) {
			Golpes.RemoveAt(0);
			break;
		}
		
	}
	
	/// <summary>
	/// Puts combo chain state back to its start values: priorities blank, both jab categories and
	/// cat at 1, catTemp at 0.
	/// </summary>
	void resetCategoriasPeleaBasica()
	{
		prioridadJabs = string.Empty;
		prioridadAirJab = string.Empty;
		cJabs = 1;
		cAirJab = 1;
		cat = 1; //----------Validar con la variable CAT para controlar el cancelado de animaciones
		catTemp=0; //define el tiempo de salida en la animacion
	}
	//Esta funcion resetea los valores de las fases de la animacion
	public void resetFasesAnima()
	{
		// Full return to neutral: clears the direction, phases, combo categories, grab hit,
		// prevent-multiple flag, queued keys, strike list and current strike. After this call,
		// playNewAnimArray has nothing to play until new keys arrive.
		dirTemp=0;
		FASE_CANCEL=string.Empty;
		FASE=string.Empty;
		ANIM=string.Empty;
		resetCategoriasPeleaBasica();
		hitGrab = false;
		animaPreventMultiple=false;
		removeAllKeys();
		removeGolpeSecuencia();
		currentGolpe=null;
	}
	#endregion
	
	
	void cancelPushOn()
	{
		// Without a linked rigidbody this does nothing.
		if(objPushOn != null)
			objPushOn.velocity= Vector3.zero;
	}
	
	void activePushOn()
	{
		// The push speed scales with the pushed body's mass and keeps its vertical velocity. For
		// example, directionRandy 1 and mass 2 give x = 2.
		objPushOn.velocity=new Vector3(directionRandy*objPushOn.mass, objPushOn.velocity.y, 0);
	}
	
	// activa el rebote de Randall durante el tiempo indicado.
	IEnumerator reboteRandall(float tiempo, Vector3 pos)
	{
		// Forces horizontal motion every physics step for tiempo seconds. SpeedX works out to
		// xSpeedDash*directionRandy and velocity.x to xSpeedDash*directionRandy squared. For
		// example, xSpeedDash 5 and directionRandy -1 give SpeedX -5 and velocity.x 5.
		var tStart = 0.0f;
		var tEnd = tiempo;
		var currvel = -xSpeedDash*-directionRandy;
		// A respawn ends the rebound early.
		while (tStart < tEnd && !respawnActive) {
			SpeedX = -xSpeedDash*-directionRandy;
			velocity.x =-SpeedX*-directionRandy;
			tStart += Time.fixedDeltaTime;
			yield return new WaitForFixedUpdate ();
			
		}
		
		// Runs on both exits, so motion and reboteX are always cleared when the coroutine ends.
		velocity.x =0;
		SpeedX = 0;
		reboteX=false;
	}
	
}
