using UnityEngine;

public class RandyPosesionAnimaScript : MonoBehaviour 
{
    // Use this for initialization
    void Start () 
	{        
	}
	
	// Update is called once per frame
	void Update () 
	{
	}

    /// <summary>
    /// Animation event that passes the end of the possession animation on to the player controller.
    /// </summary>
    void endAnimaPosesion()
    {
        EncounterController.Instance.ThePlayerController.endAnimaPosesion();
    }
}
