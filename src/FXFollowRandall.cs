using UnityEngine;

public class FXFollowRandall : MonoBehaviour {

	// Use this for initialization
	void Start () {
        
	}
	
	// Update is called once per frame
	void Update () {
        // Keeps the effect 2.5 units above the player, at a fixed depth of -1, every frame.
        Vector3 aux = EncounterController.Instance.ThePlayerController.transform.position;
        aux.z = -1f;
        aux.y += 2.5f;
        transform.position = aux;
	}
}
