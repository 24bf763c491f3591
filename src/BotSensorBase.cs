/*
 * Shared settings for bot sensors: the sensor type, the controller or controllers that receive its
 * messages, tag filters, and flags that decide when messages are sent and whether the sensor turns
 * itself off after one use.
 */
using UnityEngine;
using System.Collections.Generic;

public class BotSensorBase : MonoBehaviour {

    public sensorTypeEnumeration SensorType;
    public EnemyStateControllerBase stateController;
    public List<EnemyStateControllerBase> stateControllerCollection;

    public string colliderTag = string.Empty;
    public string colliderTagWhenPosessed = string.Empty;
    public bool DetectBotAtStart;
    public bool NeverEnabled;
    public bool EnabledOnStart;
    public bool OneTimeUse;
    public bool messageOnStay;
    public bool messageOnExit;

    public int _EnemyID;

    public int EnemyID
    {

        get
        {
            return _EnemyID;
        }
        set
        {
           
            _EnemyID= value;

          

        }
    }

}
