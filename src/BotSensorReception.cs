/*
 * Forwards Unity trigger events to the single state controller, but only for colliders whose tag
 * equals colliderTag, and always with HeadingZero. Enter messages are always sent; stay and exit
 * messages are sent only when their flags are set.
 */
using UnityEngine;


public class BotSensorReception : BotSensorBase
{
    string colliderTagToCompare = string.Empty;

    HeadingState currentHeading;

    BoxCollider box;


    void OnEnable()
    {
        // Copies the controller's ID each time the object is enabled, so stateController must
        // already be assigned.
        EnemyID = stateController.EnemyID;
    }

    void OnTriggerEnter(Collider col)
    {
        if (col.tag == colliderTag)
        {
            stateController.SensorResponse(SensorType, TriggerState.EnteringTrigger, HeadingState.HeadingZero);

            if (OneTimeUse)
            {
                // Marks the sensor as spent before deactivating it.
                NeverEnabled = true;
                gameObject.SetActive(false);
            }
        }
    }

    void OnTriggerStay(Collider col)
    {
        if (messageOnStay && col.tag == colliderTag)
        {
            stateController.SensorResponse(SensorType, TriggerState.StayingOnTrigger, HeadingState.HeadingZero);
        }
    }

    void OnTriggerExit(Collider col)
    {
        if (messageOnExit)
        {
            if (col.tag == colliderTag)
                stateController.SensorResponse(SensorType, TriggerState.LeavingTrigger, HeadingState.HeadingZero);
        }
    }


}
