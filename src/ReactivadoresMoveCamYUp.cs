/*
 * Trigger that sets upCamaraObligado when HitterCamera_Zooms enters, and after it leaves keeps
 * checking below the player until this trigger's own collider is found again.
 */
using UnityEngine;
using System.Collections;

public class ReactivadoresMoveCamYUp : MonoBehaviour 
{

    private GameObject camara;
    private CameraSmoothFollow2D camClass;

    void Start () {
        camara = Camera.main.gameObject;
        camClass = camara.GetComponent<CameraSmoothFollow2D>();

    }

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.name == "HitterCamera_Zooms")
        {
            // Stops any check started by an earlier exit before setting the flag directly.
            StopAllCoroutines();
            camClass.upCamaraObligado = true;
        }


    }

    void OnTriggerExit(Collider other)
    {
        if (other.gameObject.name == "HitterCamera_Zooms")
        {
            StartCoroutine(DetectAboveExit());
        }
    }

    public IEnumerator DetectAboveExit()
    {
        Vector3 startPos = Vector3.zero;
        Vector3 direction = Vector3.down;
        // Each fixed step casts 5 units straight down from the player at this trigger's z against
        // the "Oculto" layer only; a hit on a collider sharing this object's name sets the flag
        // and ends the loop, otherwise it runs until the next enter stops it.
        int layermask = LayerMask.GetMask("Oculto");

        while (true)
        {
            startPos = EncounterController.Instance.ThePlayerController.transform.position;
            startPos.z = transform.position.z;
            RaycastHit rayInfo;

            if (Physics.Raycast(startPos, direction, out rayInfo, 5f, layermask))
            {
                if (rayInfo.collider.name.Equals(gameObject.name))
                {
                    camClass.upCamaraObligado = true;
                    break;
                }
            }
            yield return new WaitForFixedUpdate();
        }
    }
    
}
