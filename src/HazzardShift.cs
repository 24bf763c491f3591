/*
 * A show/hide hazard that passes showing or hiding on to every hazard in hazzardsToSwitch. The
 * timed versions switch them one by one, with timeToWait between each, and set isHidden after the
 * last one. The autoTurn versions switch them all at once.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class HazzardShift : ShowHideHazzard {

	public List<ShowHideHazzard> hazzardsToSwitch;
	public float timeToWait = 2;

	override public void ShowHazzard(){
		StartCoroutine (HazzardsShow ());
	}

	override public void ShowHazzard(bool autoTurn){

		if (autoTurn) {
			for (int i = 0; i < hazzardsToSwitch.Count; i++) {
				
				hazzardsToSwitch [i].ShowHazzard ();
			}
			isHidden = false;
		} else {
			ShowHazzard ();
		}
	}

	IEnumerator HazzardsShow(){
		for (int i = 0; i < hazzardsToSwitch.Count; i++) {

			hazzardsToSwitch [i].ShowHazzard ();
			// Breaks before waiting, so no pause follows the last hazard. For example, three
			// hazards with timeToWait 2 finish after 4 s.
			if (i == hazzardsToSwitch.Count - 1) {
				break;
			}
			yield return new WaitForSeconds (timeToWait);
		}
		isHidden = false;
	}


	override public void HideHazzard(){
		StartCoroutine (HazzardsHide ());
	}

	override public void HideHazzard(bool autoTurn){
		

		if (autoTurn) {
			for (int i = 0; i < hazzardsToSwitch.Count; i++) {
				
				hazzardsToSwitch [i].HideHazzard ();
			}
			isHidden = true;
		} else {
			HideHazzard ();
		}
	}

	IEnumerator HazzardsHide(){
		for (int i = 0; i < hazzardsToSwitch.Count; i++) {

			hazzardsToSwitch [i].HideHazzard ();
			if (i == hazzardsToSwitch.Count - 1) {
				break;
			}
			yield return new WaitForSeconds (timeToWait);
		}
		isHidden = true;
	}


}
