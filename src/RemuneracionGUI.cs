/*
 * Holds a reward panel's texts and hides the panel at start by scaling it to zero.
 */
using UnityEngine;
using UnityEngine.UI;

public class RemuneracionGUI : MonoBehaviour {

	public RectTransform thisObj;
	public Text puntosTxt;
	public Text tituloTxt;

	void Start () {
		if (thisObj != null) {
			thisObj.localScale = Vector3.zero;
		}
	}
}
