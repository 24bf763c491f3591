/*
 * Trigger reacting only to the object named HitterCamera_Zooms: entering sets cameraFollowX on the
 * main camera's follow script, and leaving sets cameraFollowY.
 */
using UnityEngine;

public class ReactivadoresMoveCamY : MonoBehaviour {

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
            camClass.cameraFollowX = true;
        }

    }

    void OnTriggerExit(Collider other)
    {
        if (other.gameObject.name == "HitterCamera_Zooms")
        {
            camClass.cameraFollowY = true;
        }
    }
}
