using UnityEngine;

/// <summary>
/// Public hooks called by the death and respawn animations.
/// </summary>
public class RespawnAnimatorControl : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	//SECCION DE MUERTE
	public void EndAnimation(){
		//Funcion que finaliza la animacion y destruye al objeto
		GameController.Instance.DoingRespawnAnimation = false;
		// Clears the flag before destroying so the respawn flow can continue.
		Destroy(this.gameObject);
	}

    public void ContinueRespawn()
    {
        //Funcion que finaliza la animacion y destruye al objeto
        GameController.Instance.DoingRespawnAnimation = false;
        Destroy(this.gameObject);
    }

    /// <summary>
    /// Destroys the object without touching DoingRespawnAnimation.
    /// </summary>
    public void DestroyAnim()
    {
        Destroy(this.gameObject);
    }
	public void hideRandall(){
		GameController.Instance.HideRandall ();
	}
	public void showRandall(){
		GameController.Instance.ShowRandall ();
	}
}
