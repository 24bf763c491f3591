/*
 * Scripted effects for a sequence: an Animator flag set together with a music bus fade, a one-shot
 * sound followed by a playlist fade, camera shakes on frames above 1, and a delayed fade to black
 * on two scene faders.
 */
using UnityEngine;
using System.Collections;

public class RecolectorVertical : MonoBehaviour {

    public SceneFadeInOut miSceneFadeInOut;
    public SceneFadeInOutLogo miSceneFadeInOutLogo;
    private GameObject camara;
    public GameObject fx;
	/// <summary>
	/// Seconds EndDemoAnegro waits before fading, 1.5 by default.
	/// </summary>
	public float tiempoEspera=1.5f;
	public float shake_decay = 0.009f;
	public float coef_shake_intensity = 0.15f;

	// Use this for initialization
	void Start () {
	}

	// Update is called once per frame
	void Update () {
	}

    private void InitiWalkRecol()
    {
        // When fx is unassigned, the bus fade is skipped as well.
        if (fx != null)
        {
            fx.GetComponent<Animator>().SetBool("Start", true);
            DarkTonic.MasterAudio.MasterAudio.FadeBusToVolume("PlaylistControllerMusica", 0.1f, 0.5f, null);
        }
    }

    private void InitSounds()
    {
        DarkTonic.MasterAudio.MasterAudio.PlaySound("Recolector_Complete_",1f,null,0,null);
        StartCoroutine(DetenAudios());
    }

    private IEnumerator DetenAudios()
    {
        // Yielding hands control back, so the playlist fade runs after InitSounds has returned.
        yield return new WaitForSeconds(0);
        DarkTonic.MasterAudio.MasterAudio.FadePlaylistToVolume("PlaylistControllerMusica", 0.1f, 0.5f);
    }

    public void Anima(int frame) {
        Debug.Log("Frame Recolector "+frame);
        // Frame 1 only logs; frame 2 and above also shake the camera using shake_decay and
        // coef_shake_intensity.
        if (frame > 1)
        {
            EncounterController.Instance.CameraShakeController.Shake(shake_decay, coef_shake_intensity);
        }
    }

    public void StartSounds()
    {
        Debug.Log("iniciarSonido");
    }

    public void EndDemo()
    {
        Debug.Log("Fin");
       StartCoroutine(EndDemoAnegro());
    }

    private IEnumerator EndDemoAnegro()
    {
        yield return new WaitForSeconds(tiempoEspera);
        miSceneFadeInOut.fadeSpeed = 0.05f;
        miSceneFadeInOut.FadeToBlack();
        miSceneFadeInOutLogo.FadeToBlack();
    }
}
