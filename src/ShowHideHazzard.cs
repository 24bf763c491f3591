/*
 * A hazard that can be shown or hidden, switching isHidden and its main collider together. Start
 * applies startHidden through the autoTurn overloads, which HazzardShift overrides to switch all
 * of its hazards at once.
 */
using UnityEngine;

public class ShowHideHazzard : MonoBehaviour {

	public bool startHidden;

	public bool isHidden;

	public BoxCollider mainCollider;

	void Start () {
		if (startHidden) {
			HideHazzard (true);
		} else {
			ShowHazzard (true);
		}
	}

	public virtual void ShowHazzard(){
		isHidden = false;
		mainCollider.enabled = true;
	}

	public virtual void HideHazzard(){
		isHidden = true;
		mainCollider.enabled = false;
	}

	public virtual void ShowHazzard(bool autoTurn){
		isHidden = false;
		mainCollider.enabled = true;
	}

	public virtual void HideHazzard(bool autoTurn){
		isHidden = true;
		mainCollider.enabled = false;
	}
}
