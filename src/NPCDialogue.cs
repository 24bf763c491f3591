/*
 * Runs one Dialoguer conversation for an NPC. Start subscribes to Dialoguer events and starts
 * dialogue idPlatica. onTextPhase stores each phase's text, choices and speaker. When RandallCC
 * enters, the NPC becomes actor1 and the player actor2. Either a " X " prompt waits for Jump, or a
 * box opens right away. While a box is open, each Jump continues the dialogue and replaces the
 * box. onEnded closes it for good.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.EventSystems;
public class NPCDialogue : MonoBehaviour {
	easeEquations easeEqVar;
	public GameObject diologueBox;
	public GameObject diologueSelectable;
	public Transform contentDialogue;
	public bool requireButtonPress = true;
	GameObject dialogueWaitPress;
	GameObject dialogueGeneric;


	/// <summary>
	/// waitPress is true while the prompt waits for Jump. dialogueIsActive is true while a box is
	/// shown and Jump advances it.
	/// </summary>
	bool waitPress;
	bool dialogueIsActive;
	bool playerInZoneToActivate;

	private string tipoTexto = "texto";

	public int idPlatica;

	bool _showing;
	string _text;
	string[] _choices;
	float _actor;
	Transform actor1;
	Transform actor2;

	/// <summary>
	/// Only onEnded sets this. Afterwards, an entry with no button press returns early, and a Jump
	/// on the prompt only removes it.
	/// </summary>
	bool dialogueTerminado=false;
	bool modoPregunta=false;
	int respuestaSeleccionada=0;
	NPCDialogueSeleccionable npcDialogueSeleccionable;


	void Awake(){

	}
	// Use this for initialization
	void Start ()
	{ 
		easeEqVar = gameObject.AddComponent<easeEquations>();
		Dialoguer.events.onStarted += onStarted;
		Dialoguer.events.onEnded += onEnded;
		Dialoguer.events.onTextPhase += onTextPhase;
		
		Dialoguer.StartDialogue(idPlatica, dialoguerCallback);
		
	}

	void dialoguerCallback(){

	}

	// Update is called once per frame
	void Update ()
	{
		// Jump on the prompt removes it. Unless the dialogue has ended, it then opens a box and
		// switches off player control and device input.
		if (waitPress && RandallInputManager.Instance.CharacterActions.Jump.WasPressed) {
			
			RemoveDialogueWaitPress ();
			waitPress = false;

			if (dialogueTerminado) {


				return;
			}
			
			dialogueIsActive = true;
			CreateDialogueGeneric ();
			EncounterController.Instance.ThePlayerController.PLAYERCONTROLLED = false;
			EncounterController.Instance.ThePlayerController.IObj.GetInputFromDevice = false;
			EncounterController.Instance.ThePlayerController.IObj.ResetController();
		} else if (dialogueIsActive && RandallInputManager.Instance.CharacterActions.Jump.WasPressed) {

			// The else-if keeps the press that opens the dialogue from also advancing it. In
			// question mode the choice index is 1 when option2Obj is selected and 0 otherwise,
			// including when nothing has been selected.
			if(!modoPregunta){
				Dialoguer.ContinueDialogue();
			}else{
				Dialoguer.ContinueDialogue(npcDialogueSeleccionable.optionSelected == npcDialogueSeleccionable.option2Obj ? 1 : 0);
			}
			
			// The old box is destroyed and a new one is built from the stored phase. If
			// dialogueIsActive has already been cleared, CreateDialogueGeneric builds nothing.
			RemoveDialogueGeneric ();
			CreateDialogueGeneric ();
		}


		// Keeps the prompt over the NPC every frame, and stops once the prompt is destroyed, since
		// Unity's null check treats a destroyed object as null. The box moves up by its full
		// height and right by half its width. For example, screen point (400, 300) with a 200×100
		// box gives (500, 400).
		if (dialogueWaitPress != null) {
			Vector3 POSIT = Camera.main.WorldToScreenPoint (transform.position);
			POSIT.z = 0;
			POSIT.y = POSIT.y + dialogueWaitPress.GetComponent<RectTransform> ().sizeDelta.y;
			POSIT.x = POSIT.x + dialogueWaitPress.GetComponent<RectTransform> ().sizeDelta.x / 2;
			dialogueWaitPress.GetComponent<RectTransform> ().position = POSIT;
			
			
			
		}
	}

	/// <summary>
	/// A depth-first search that returns the first transform below content holding a Text, or null.
	/// </summary>
	Transform SearchingChildText (Transform content)
	{
		Transform lostBro = null;
		
		foreach (Transform child in content) {
			
			if (child.GetComponent<Text> ()) {
				
			    lostBro = child;
				break;
			} else {
				
				lostBro = SearchingChildText (child);
				if (lostBro != null) break;
			}
		}
		
		return lostBro;
	}

	/// <summary>
	/// Works like SearchingChildText but only accepts a Text whose parent is named _name.
	/// </summary>
	Transform SearchingChildBtTxt (Transform content, string _name)
	{
		Transform lostBro = null;
		
		foreach (Transform child in content) {
			
			Debug.Log("hijo: "+child.name+ "    papa: "+child.parent.transform.name+ "   nombre: "+_name);


			if (child.GetComponent<Text> () && child.parent.transform.name==_name) {

				Debug.Log ("*******mio**");
				lostBro = child;
				break;
			} else {
				
				lostBro = SearchingChildBtTxt (child,_name);
				if (lostBro != null) break;
			}
		}
		
		return lostBro;
	}

	Transform SearchingChildBt1 (Transform content, string _name)
	{
		Transform lostBro = null;
		
		foreach (Transform child in content) {
			
			if (child.name==_name) {
				
				lostBro = child;
				break;
			} else {
				
				lostBro = SearchingChildBt1 (child,_name);
				if (lostBro != null) break;
			}
		}
		
		return lostBro;
	}

	void CeateDialogueWaitPress(){		
		
		
		if (dialogueWaitPress == null) {
			dialogueWaitPress = GameObject.Instantiate (diologueBox);

			
			dialogueWaitPress.GetComponent<RectTransform> ().localScale = Vector3.zero;
			dialogueWaitPress.transform.parent = contentDialogue;
			
			Transform _textCurrent = SearchingChildText (dialogueWaitPress.transform);
			_textCurrent.GetComponent<Text> ().text = " X ";
			
			_textCurrent.GetComponent<ReescaleTextArea> ().ReescalaBG ();
			
			
			Vector3 POSIT = Camera.main.WorldToScreenPoint (transform.position);
			POSIT.z = 0;
			POSIT.y = POSIT.y + dialogueWaitPress.GetComponent<RectTransform> ().sizeDelta.y;
			POSIT.x = POSIT.x + dialogueWaitPress.GetComponent<RectTransform> ().sizeDelta.x / 2;
			dialogueWaitPress.GetComponent<RectTransform> ().position = POSIT;
			
			
			StartCoroutine (ScaleGUI (dialogueWaitPress));
			
		}
		
		
	}

	/// <summary>
	/// Picks the selectable prefab when choices exist and the plain box otherwise. _actor 1 places
	/// the box over actor1 and _actor 2 over actor2; any other value offsets from the screen
	/// origin.
	/// </summary>
	void CreateDialogueGeneric(){
		if (!dialogueIsActive) {
			return;
		}
		Debug.Log ("muetsra uno nuevo");
		if (_choices != null) {

			modoPregunta = true;

			tipoTexto ="pregunta";
			dialogueGeneric = GameObject.Instantiate (diologueSelectable);
		}else{
			modoPregunta = false;
			tipoTexto ="texto";
			dialogueGeneric = GameObject.Instantiate (diologueBox);
		}
		
		
		dialogueGeneric.GetComponent<RectTransform> ().localScale = Vector3.zero;
		dialogueGeneric.transform.parent = contentDialogue;
		
		Transform _textCurrent = SearchingChildText (dialogueGeneric.transform);
		_textCurrent.GetComponent<Text> ().text = _text;
		
		_textCurrent.GetComponent<ReescaleTextArea> ().ReescalaBG ();
		
		
		Vector3 POSIT = Vector3.zero;

		Debug.Log ("actor=====   *******  "+ _actor);
		
		if (_actor == 1) {
			POSIT = Camera.main.WorldToScreenPoint (actor1.position);
			Debug.Log("actor1******");
		}
		
		if (_actor == 2) {
			POSIT = Camera.main.WorldToScreenPoint (actor2.position);
			Debug.Log("actor2******");
		}
		POSIT.z = 0;
		POSIT.y = POSIT.y + dialogueGeneric.GetComponent<RectTransform> ().sizeDelta.y;
		POSIT.x = POSIT.x + dialogueGeneric.GetComponent<RectTransform> ().sizeDelta.x / 2;
		dialogueGeneric.GetComponent<RectTransform> ().position = POSIT;


		
		StartCoroutine (ScaleGUI (dialogueGeneric));

		// Selecting opt1 gives UI navigation a starting option. The labels read _choices[0] and
		// [1], so a question needs at least two choices.
		if (tipoTexto == "pregunta") {
			Transform bt1 = SearchingChildBt1 (dialogueGeneric.transform,"opt1");
			EventSystem.current.SetSelectedGameObject (bt1.gameObject);
			Transform b1 = SearchingChildBtTxt (dialogueGeneric.transform,"opt1");
			Debug.Log("hijo de : "+b1);
		
			npcDialogueSeleccionable = dialogueGeneric.transform.GetComponent<NPCDialogueSeleccionable> ();
			npcDialogueSeleccionable.option1Txt.text = _choices [0];
			npcDialogueSeleccionable.option2Txt.text = _choices [1];
		}
		
		
	}

	void RemoveDialogueGeneric(){
		Destroy (dialogueGeneric);
	}
	void RemoveDialogueWaitPress(){
		Destroy (dialogueWaitPress);
		
	}

	void OnTriggerEnter (Collider col)
	{
		
		if (col.name == "RandallCC") {


			// These roles match the _actor values 1 and 2 that CreateDialogueGeneric uses to place
			// boxes.
			actor1 = transform;
			actor2 = col.transform;

			if (requireButtonPress) {
				Debug.Log("poniendo ----------------++++++++++++******* poniendo");
				
				CeateDialogueWaitPress ();
				waitPress = true;
			} else {
				if (dialogueTerminado) {
					
					
					return;
				}
				
				dialogueIsActive = true;
				CreateDialogueGeneric ();
				EncounterController.Instance.ThePlayerController.PLAYERCONTROLLED = false;
				EncounterController.Instance.ThePlayerController.IObj.GetInputFromDevice = false;
				EncounterController.Instance.ThePlayerController.IObj.ResetController();
			}
			
		}
	}

	/// <summary>
	/// Leaving removes the prompt and clears both flags, so Jump no longer opens or advances
	/// anything.
	/// </summary>
	void OnTriggerExit (Collider col)
	{
		if (col.name == "RandallCC") {
			RemoveDialogueWaitPress();
			waitPress = false;
			dialogueIsActive = false;
		}
	}

	/// <summary>
	/// Grows the object from scale 0 to 1 with easeEqVar.BackEaseOut over 0.25 s of physics steps.
	/// Unlike the mission panel, it has no scale-out.
	/// </summary>
	IEnumerator ScaleGUI(GameObject dialogueObject){
		Vector3 scaleInit = dialogueObject.GetComponent<RectTransform>().localScale;
		
		Vector3 scaleFin = new Vector3 (1f, 1f, 1f);
		
		
		
		

		Vector3 scaleCurrent = scaleInit;
		
		
		
		

	    float scaleOn = 0.0f;
		float scaleEnd = 1.0f;
		float scaleCurrentXYZ = 0f;
		
		float tStart = 0.0f;
		float tFinal = .25f;

		while (tStart<=tFinal) {
			
			
			float _time = tStart / tFinal;
			

			scaleCurrentXYZ=easeEqVar.BackEaseOut(tStart,scaleOn,scaleEnd,tFinal);
			scaleCurrent = new Vector3(scaleCurrentXYZ,scaleCurrentXYZ,scaleCurrentXYZ);
			
			dialogueObject.GetComponent<RectTransform> ().localScale = scaleCurrent;
			
			
			tStart += Time.fixedDeltaTime;
			
			yield return new WaitForFixedUpdate ();
			
			
		}
	}

	void MantenPosDialogueWaitPress(){
	}
	void onStarted() {
	}
	
	/// <summary>
	/// Destroys the open box, sets dialogueTerminado to block any restart, and hides the
	/// GUISCollection display.
	/// </summary>
	void onEnded() {
		
		Debug.Log ("se termino el pedo");
		dialogueIsActive = false;
		RemoveDialogueGeneric ();
		dialogueTerminado=true;
		
		GUISCollection.Instance.HideDisplay();
	}
	
	/// <summary>
	/// _choices takes data.choices as it is, so it is null for a plain line. _actor comes from
	/// Dialoguer global float 0.
	/// </summary>
	void onTextPhase(DialoguerTextData data) {
		_text = data.text;
		_choices = new string[0];
		
		_choices = data.choices;
		
		_actor = Dialoguer.GetGlobalFloat (0);
		if (_choices != null) {
			Debug.Log ("longitud " + _choices.Length);
		}
	}
}
