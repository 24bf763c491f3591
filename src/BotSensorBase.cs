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

    /// <summary>
    /// Reads come from stateController, which must be assigned; a written value is kept only in
    /// _EnemyID and the getter does not return it.
    /// </summary>
    public int EnemyID
    {

        get
        {
            return stateController.EnemyID;
        }
        set
        {
           
            _EnemyID= value;

          

        }
    }

}
