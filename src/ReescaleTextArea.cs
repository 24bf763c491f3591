/*
 * Sizes the grandparent RectTransform of this object's Text to the text's preferred size plus 50.
 * For example, 120×30 becomes 170×80.
 */
using UnityEngine;

using UnityEngine.UI;
public class ReescaleTextArea : MonoBehaviour {
	public Text textoCurrent;
	// Use this for initialization
	void Start () {
		ReescalaBG ();
	}
	
	public void ReescalaBG(){
		
		textoCurrent = GetComponent<Text> ();
		



		Vector2 newsize = Vector3.zero;

		
		newsize.x = textoCurrent.preferredWidth +50 ;
		newsize.y = textoCurrent.preferredHeight +50;
		
		textoCurrent.transform.parent.parent.GetComponent<RectTransform>().sizeDelta=newsize;


		
	}
}
