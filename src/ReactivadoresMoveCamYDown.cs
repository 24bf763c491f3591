/*
 * Trigger that sets upCamaraObligado on the main camera's follow script when HitterCamera_Zooms
 * enters; this script never clears the flag.
 */
using UnityEngine;

public class ReactivadoresMoveCamYDown : MonoBehaviour {

    private GameObject camara;
    private CameraSmoothFollow2D camClass;


    void Start () {
        camara = GameObject.Find("Main Camera");
        camClass = camara.GetComponent<CameraSmoothFollow2D>();

    }

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.name == "HitterCamera_Zooms")
        {
            camClass.upCamaraObligado = true;
        }

        
    }
}
