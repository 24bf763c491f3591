/*
 * Shows one mission message panel. Instance lets triggers reach it. Start hides the panel at scale
 * 0 and stores its starting position. ChangeText puts MsjeMision into a Text found under the panel
 * and resizes that text's background. It then lowers the panel by half its height and starts a
 * scale-in coroutine, which after 1.5 s chains a scale-out.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


using UnityEngine.UI;

public class MisionsManager : MonoBehaviour {
	public static MisionsManager Instance;

	public GameObject diologueBox;
	public GameObject dialogueMision;

	public Transform contentDialogue;
	public string MsjeMision;
	private easeEquations easeEqVar;

	Vector3 dialogueMisionPosOriginal;
	// Use this for initialization
	void Awake(){
		Instance = this;
	}

	void Start () {
		Instance = this;
		easeEqVar = gameObject.AddComponent<easeEquations>();

		if (dialogueMision) {
			dialogueMision.GetComponent<RectTransform> ().localScale = Vector3.zero;
			dialogueMisionPosOriginal = dialogueMision.GetComponent<RectTransform> ().position;
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Walks the hierarchy below content, and each child overwrites the result. A child that holds
	/// a Text is taken itself; otherwise its subtree is searched. The value returned therefore
	/// comes from the last child visited, and is null when content has no children.
	/// </summary>
	Transform SearchingChildText (Transform content)
	{
		Transform lostBro = null;
		
		foreach (Transform child in content) {
			
			if (child.GetComponent<Text> ()) {
				
				lostBro = child;
			} else {

				lostBro = SearchingChildText (child);
			}
		}
		

		return lostBro;
	}

	public void ChangeText(){
	Transform  _textCurrent = SearchingChildText( dialogueMision.transform);
	_textCurrent.GetComponent<Text>().text = MsjeMision;
	_textCurrent.GetComponent<ReescaleTextArea> ().ReescalaBG ();
	// Each call starts its own scale-in and scale-out chain, so calls closer together than about 2
	// s overlap and both write localScale.
	StartCoroutine (ScaleGUI(dialogueMision));

	Vector3 newPos = dialogueMisionPosOriginal;
	// The position is computed from the stored original, so repeated calls do not drift. For
	// example, original y 300 and panel height 100 give y 250.
	newPos.y = -dialogueMision.GetComponent<RectTransform>().sizeDelta.y / 2+dialogueMisionPosOriginal.y;
	dialogueMision.GetComponent<RectTransform>().position = newPos;
		Debug.Log ("posY: " + dialogueMision.GetComponent<RectTransform> ().position.y);
	
	}
	/// <summary>
	/// Reparents the panel under contentDialogue, fills it with MsjeMision, places it at world
	/// position (0, -80) and scales it in. Nothing happens when dialogueMision is unset.
	/// </summary>
	void CeateDialogueWaitPress(){		
		
		
		if (dialogueMision != null) {
			Debug.Log ("creando msj");

			dialogueMision.GetComponent<RectTransform> ().localScale = Vector3.zero;
			dialogueMision.transform.parent = contentDialogue;
			
			Transform _textCurrent = SearchingChildText (dialogueMision.transform);
			_textCurrent.GetComponent<Text> ().text = MsjeMision;
			
			_textCurrent.GetComponent<ReescaleTextArea> ().ReescalaBG ();
			
			
			Vector3 newPos = Vector3.zero;
			
			
			newPos.y = -80f;
			
			newPos.x=0f;			
			dialogueMision.GetComponent<RectTransform> ().position = newPos;
			
			
			StartCoroutine (ScaleGUI (dialogueMision));
			
		}
		
		
	}
	IEnumerator ScaleGUI(GameObject dialogueObject){
		Vector3 scaleInit = dialogueObject.GetComponent<RectTransform>().localScale;
		
		Vector3 scaleFin = new Vector3 (1f, 1f, 1f);
		
		
		
		
		Vector3 scaleCurrent = scaleInit;
		
		
		
		
		
		float scaleOn = 0.0f;
		float scaleEnd = 1.0f;
		float scaleCurrentXYZ = 0f;
		
		float tStart = 0.0f;
		float tFinal = .25f;


		
		// Scale follows easeEqVar.BackEaseOut with elapsed time, start 0, change 1 and duration
		// 0.25 s, one step per physics update. At a 0.02 s step the loop runs about 13 times.
		while (tStart<=tFinal) {
			
			
			float _time = tStart / tFinal;
			

			scaleCurrentXYZ=easeEqVar.BackEaseOut(tStart,scaleOn,scaleEnd,tFinal);
			scaleCurrent = new Vector3(scaleCurrentXYZ,scaleCurrentXYZ,scaleCurrentXYZ);
			
			
			dialogueObject.GetComponent<RectTransform> ().localScale = scaleCurrent;
			
			
			tStart += Time.fixedDeltaTime;
			
			yield return new WaitForFixedUpdate ();
			
			
		}

		// The panel stays at full size for 1.5 s. What shrinks afterwards is the dialogueMision
		// field, not the object passed in.
		yield return new WaitForSeconds (1.5f);
		StartCoroutine (ScaleGUIOut (dialogueMision));
	}
	IEnumerator ScaleGUIOut(GameObject dialogueObject){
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
			// Subtracting from 1 runs the scale-in curve in reverse, taking the scale down from
			// full size.
			scaleCurrentXYZ = 1-scaleCurrentXYZ;
			scaleCurrent = new Vector3(scaleCurrentXYZ,scaleCurrentXYZ,scaleCurrentXYZ);
			
			
			dialogueObject.GetComponent<RectTransform> ().localScale = scaleCurrent;
			
			
			
			tStart += Time.fixedDeltaTime;
			
			yield return new WaitForFixedUpdate ();
			
			
		}
	}
}
