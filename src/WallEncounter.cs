/*
 * Registers this wall with EncounterController and moves it between the Especial layer, which is
 * set to ignore collisions with layer 26, and layer 8, which SolidWallsForAll selects.
 */
using UnityEngine;

public class WallEncounter : MonoBehaviour {

	// Use this for initialization
	void Start () {
		EncounterController.Instance.InvisibleWallCollection.Add(this.gameObject);
		this.gameObject.layer = LayerMask.NameToLayer("Especial");
		UnityEngine.Physics.IgnoreLayerCollision(gameObject.layer,26);
		
	}
	
	public void SolidWallsForAll(){
		this.gameObject.layer = 8;
	}
	
	public void SetWallsToDefault(){
		this.gameObject.layer = LayerMask.NameToLayer("Especial");
	}
}
