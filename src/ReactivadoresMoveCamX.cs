/*
 * Trigger that turns horizontal camera following back on whenever RandallCC or HitterCamera_Zooms
 * enters or leaves it, undoing the cameraFollowX = false that LimiteHabitacionY sets.
 */
using UnityEngine;

public class ReactivadoresMoveCamX : MonoBehaviour {

    private GameObject camara;
    private CameraSmoothFollow2D camClass;

    void Start () {
        camara = GameObject.Find("Main Camera");
        camClass = camara.GetComponent<CameraSmoothFollow2D>();

    }

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.name == "RandallCC" || other.gameObject.name == "HitterCamera_Zooms")
        {
            camClass.cameraFollowX = true;
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.gameObject.name == "RandallCC" || other.gameObject.name == "HitterCamera_Zooms")
        {
            camClass.cameraFollowX = true;
        }
    }
}
