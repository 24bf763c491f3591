/*
 * Defines a trigger zone that takes over the player while they stand inside it, unless they are in
 * spider form. On entry it fades the ambient light to red and starts RandallInside. RandallInside
 * polls every fixed step and starts countToControlRandall whenever the ReactionManager reports the
 * player free and no attempt is pending. That coroutine starts processAction, which blocks the
 * player, forces a stand-still or walk input, and blinks the two inhibitor lights until the player
 * is free again. Leaving the zone stops every coroutine, releases the player, turns the lights off
 * and fades back to the encounter's initial ambient color. In the editor, Update resizes the
 * collider and places the inhibitors.
 */
using UnityEngine;
using System.Collections;
using DarkTonic.MasterAudio;
using InControl;

/// <summary>
/// ExecuteInEditMode lets Update run outside play mode, which is when it resizes the collider and
/// moves the inhibitors.
/// </summary>
[ExecuteInEditMode]
public class MindControlZone : MonoBehaviour {

	public bool useOnce;
	public bool activeOnce;
	[Range(1,50)]
	public float width;
	[Range(4,50)]
	public float height;
	private BoxCollider collider;
	private bool randallInside = false;
	//control de control mental
	private bool tryingToControl = false;
	private ReactionManager reactionController;
	public float mindControlStartDelay;
	public float mindControlDelay;
	public AccionControlMental accion;
	public Inhibidor entrada;
	public Inhibidor salida;
	public string SoundName;
	[Range(0,1)]
	public float Intensity;
	Color currentColor;
	Color[] lightcolour;
	Color MindControlColor = Color.red;
	float colorFadeTime = 1;
	/// <summary>
	/// Starts true so the first RandallInside passes its wait at once. RandallInside sets it false,
	/// and only onTriggerExitActions sets it back.
	/// </summary>
	bool finishingRelease = true;
	/// <summary>
	/// Cleared at the end of SetNormalColor when useOnce is set; after that OnTriggerEnter ignores
	/// the player.
	/// </summary>
	bool active = true;
	bool firstTime = true;
	bool used = false;
	void Start () {
		collider = GetComponent<BoxCollider>();
		apagaInhibidores();
	}
	
	public IEnumerator SetMindControlColor(){
		// Both fades are started by name, so stopping by name halts the opposite fade and the two
		// never write ambientLight together.
		StopCoroutine("SetNormalColor");
		currentColor = RenderSettings.ambientLight;
		float time = 0f;
		while (time <= colorFadeTime){
			// With colorFadeTime 1 and a 0.02 s fixed step, time grows by 0.02 each step, so the
			// lerp reaches the target after about 50 steps.
			time += Time.fixedDeltaTime/colorFadeTime;
			RenderSettings.ambientLight = Color.Lerp( currentColor, MindControlColor, time );
			yield return new WaitForFixedUpdate();
		}
	}
	
	public IEnumerator SetNormalColor(){
		StopCoroutine("SetMindControlColor");
		currentColor = RenderSettings.ambientLight;
		float time = 0f;
		while (time <= colorFadeTime){
			time += Time.fixedDeltaTime/colorFadeTime;
			RenderSettings.ambientLight = Color.Lerp( currentColor, EncounterController.Instance.InitialAmbientColor, time );
			yield return new WaitForFixedUpdate();
		}
		RenderSettings.ambientLight = EncounterController.Instance.InitialAmbientColor;
		if(useOnce){
			active = false;
		}
	}

	public IEnumerator EnciendeInhibidores(){
		bool foco1 = true;
		Inhibidor[] inhibidores = new Inhibidor[2];
		inhibidores[0] = entrada;
		inhibidores[1] = salida;
		// Swaps which of each inhibitor's two lights is lit every 0.1 s, forever, until
		// apagaInhibidores stops it by name.
		while(true){
			IteraInhibidor(inhibidores, foco1);
			foco1 = !foco1;
			yield return new WaitForSeconds(0.1f);
		}
	}

	public void IteraInhibidor(Inhibidor[] inhibidor, bool foco1){
		if(foco1){
			for(int i=0; i<inhibidor.Length; i++){
				inhibidor[i].foco2.SetActive(false);
				inhibidor[i].foco1.SetActive(true);
			}
		}else{
			for(int i=0; i<inhibidor.Length; i++){
				inhibidor[i].foco1.SetActive(false);
				inhibidor[i].foco2.SetActive(true);
			}
		}
	}

	public void apagaInhibidores(){
		// The blink loop must stop first, or its next tick would relight one of the lights just
		// turned off.
		StopCoroutine("EnciendeInhibidores");
		entrada.shutDownInhibidor();
		salida.shutDownInhibidor();
	}

	void Update(){
		if(!Application.isPlaying){
			if(collider != null){
				Vector3 Size = new Vector3(width,height,collider.size.z);
				collider.size = Size;
			}
			if(entrada != null && !entrada.posLibre){
				// Example: width 10 and height 8 put entrada at (-5, -2, 0) and salida at (5, -2,
				// 0). An inhibitor with posLibre keeps its hand-placed position.
				Vector3 posEntrada = new Vector3(-(width/2),-(height/2)+2,0);
				entrada.inhibidor.transform.localPosition = posEntrada;
			}
			if(salida != null && !salida.posLibre){
				Vector3 posSalida = new Vector3(width/2,-(height/2)+2,0);
				salida.inhibidor.transform.localPosition = posSalida;
			}
		}
	}

	void OnTriggerEnter(Collider col){
		if(col.gameObject == EncounterController.Instance.ThePlayerController.myHurtBox && !EncounterController.Instance.ThePlayerController.randyIsSpider && active){
			// Cached only on a valid entry; onTriggerExitActions and the control coroutines read
			// it, and the randallInside guard in OnTriggerExit keeps the exit path from running
			// before it is set.
			reactionController = EncounterController.Instance.ThePlayerController.gameObject.GetComponent<ReactionManager>();
			MasterAudio.PlaySound3DAtTransform(SoundName,this.transform,Intensity);
			randallInside = true;
			StartCoroutine(RandallInside());
		}
	}
	
	void OnTriggerExit(Collider col){
		if(col.gameObject == EncounterController.Instance.ThePlayerController.myHurtBox && randallInside){
			onTriggerExitActions();
		}
	}

	void onTriggerExitActions(){
		randallInside = false;
		// Ends RandallInside, any pending countdown, processAction and the blink loop.
		// SetNormalColor is started after this line so it survives.
		StopAllCoroutines();
		if(!reactionController.isRandallFree()){
			reactionController.ReleaseRandall();
		}
		finishingRelease = true;
		tryingToControl = false;
		MasterAudio.StopAllSoundsOfTransform(this.transform);
		// Resetting firstTime makes the first attempt after the next entry wait only 0.1 s.
		firstTime = true;
		apagaInhibidores();
		StartCoroutine ("SetNormalColor");
	}
	
	IEnumerator RandallInside(){
		StartCoroutine("SetMindControlColor");

		yield return new WaitForSeconds(mindControlStartDelay);
		while(!finishingRelease){
			yield return new WaitForFixedUpdate();
		}
		finishingRelease = false;
		while(true){
			// tryingToControl keeps this per-step loop from stacking a new countdown while one is
			// already waiting.
			if(reactionController.isRandallFree() && !tryingToControl){
				StartCoroutine ("countToControlRandall");
			}
			yield return new WaitForFixedUpdate();
		}
	}


	IEnumerator countToControlRandall(){
		tryingToControl = true;
		float controlProbability = 0;
		// The first attempt after entry waits 0.1 s; later ones wait mindControlDelay.
		if(firstTime){
			
			yield return new WaitForSeconds(0.1f);
			firstTime = false;
		}else{
			yield return new WaitForSeconds(mindControlDelay);
		}
		// Starts processAction once and ends the countdown.
		while(true){
			StartCoroutine("processAction");
			break;
		}
	}

	public IEnumerator processAction(){
		StartCoroutine("EnciendeInhibidores");
		yield return new WaitForSeconds(0.1f);
		used = true;
		float xDir = 0;
		reactionController.BlockRandall(false);
		// Cleared right after blocking. RandallInside then starts a new countdown only when the
		// ReactionManager again reports the player free.
		tryingToControl = false;

		yield return new WaitForSeconds(0.5f);
		// Pararse shows the wonkie and leaves xDir at 0. CaminaDerecha gives 1 and CaminaIzquierda
		// gives -1, written to the player's horizontal axis below.
		switch(accion){
		case AccionControlMental.Pararse:
			EncounterController.Instance.ThePlayerController.showWonkie(-1,0, 1);
			break;
		case AccionControlMental.CaminaDerecha:
			xDir = 1;
			break;
		case AccionControlMental.CaminaIzquierda:
			xDir = -1;
			break;
		}
		EncounterController.Instance.ThePlayerController.IObj.HorizontalAxisValue = xDir;

		while(true){
			// Once the player is free, the lights go off and this coroutine ends, which lets
			// RandallInside schedule the next attempt.
			if(reactionController.isRandallFree()){
				apagaInhibidores();

				// activeOnce runs the full exit cleanup after the first release even while the
				// player is still inside. Its StopAllCoroutines also ends this coroutine.
				if(activeOnce){
					onTriggerExitActions();
				}
				break;
			}
			yield return new WaitForFixedUpdate();
		}
	}
}
