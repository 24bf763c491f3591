/*
 * Each fixed step, rechecks whether this object's collider bounds overlap any collider tagged
 * ParedIgnoreSpider. Any overlap clears canJump, canDesmontada and canInteraccion together;
 * otherwise all three are true. It then shows the player's extra-action icon (only in spider form)
 * and hides the no-action icon, or hides the extra-action icon when every flag is off.
 */
using UnityEngine;

public class TopeRandallSpiderJump : MonoBehaviour {
	private GameObject oldPared;
	public Vector3 Position = Vector3.zero;
	public bool canJump = true;
	public bool canDesmontada = true;
	public bool canInteraccion = true;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void FixedUpdate(){
		
		wallNoCanJump("ParedIgnoreSpider");
		
		if(canJump || canDesmontada || canInteraccion){
			//Show Atras
			if(EncounterController.Instance.ThePlayerController.iconExAction != null && EncounterController.Instance.ThePlayerController.randyIsSpider ){
				EncounterController.Instance.ThePlayerController.iconExAction.SetActive(true);	
			}
			
			if(EncounterController.Instance.ThePlayerController.iconNoAction != null && !EncounterController.Instance.ThePlayerController.quitNoActionActive){
				// Alpha 0 makes the no-action icon fully transparent unless quitNoActionActive is
				// set.
				EncounterController.Instance.ThePlayerController.iconNoAction.GetComponent<SpriteRenderer>().color = new Color(255,255,255,0);
			}
		}else{
			if(EncounterController.Instance.ThePlayerController.iconExAction != null){
				EncounterController.Instance.ThePlayerController.iconExAction.SetActive(false);
			}
		}
	}
	
	public bool intersectObjects(GameObject objA, GameObject objB) {
		Bounds boundsA = objA.GetComponent<Collider>().bounds;
		Bounds boundsB = objB.GetComponent<Collider>().bounds;
		if (boundsA.Intersects(boundsB)){
			return true;
		}
		return false;
	}
	//--------------------
	private void wallNoCanJump(string name){
		// Flags are reset on every call, so they reflect only the overlaps found in this step.
		canJump = true;
		canDesmontada = true;
		canInteraccion = true;
		// Tag search runs every fixed step; tagged objects without a Collider are skipped.
		GameObject[] goSpecialCollider = GameObject.FindGameObjectsWithTag(name);
		foreach(GameObject go in goSpecialCollider){
			if(go.GetComponent<Collider>()){
				if(intersectObjects(go,this.gameObject)){
					canJump = false;
					canDesmontada = false;
					canInteraccion = false;
				}
			}
		}
	}
}
