/*
 * Defines respawn-related types: a serializable record pairing a death type with death and respawn
 * animations and their offsets, a spawn point that defaults its heading, and a checkpoint trigger.
 * When the player enters a RespawnObject, it stores position, room, facing, life and
 * encounter-restart data on GameController. It then picks one neighbouring room as the adjacent
 * respawn room.
 */
using System;
using UnityEngine;


[Serializable]
public class RandallDeathRespawnAnimObject
{
    public DeathType TipoMuerte;
    public GameObject DeathAnimation;
    public float deathAnim_XOffset;
    public float deathAnim_YOffset;

    public GameObject RespawnAnimation;
    public float respawnAnim_XOffset;
    public float respawnAnim_YOffset;
}


public class RandallSpawnPoint : MonoBehaviour
{
    public int SpawnPointID;
    public Room room;
    public HeadingState direccion;
    public ObjectStateController ActiveObjects;


    public HeadingState Direction
    {
        get
        {
            // HeadingZero means unset and is reported as facing right.
            if (this.direccion == HeadingState.HeadingZero)
            {
                return HeadingState.HeadingRight;
            }
            else
            {
               return this.direccion;                    
            }             
        }
    }
}
public class RespawnObject : MonoBehaviour
{
    public HeadingState respawnDir;
    public bool SaveRespawnPositionConstantly;
    public bool RestartEncounter = false;
    public InitEncounter StartEncounterTrigger = null;
    GameObject camera;
    // Use this for initialization
    void Start()
    {
        // Looked up by name once; the checkpoint later reads the current room from its
        // CameraSmoothFollow2D.
        camera = GameObject.Find("Main Camera");
    }

    void OnTriggerEnter(Collider col)
    {
        // Matches the player controller by object name.
        if (col.name == EncounterController.Instance.ThePlayerController.name)
        {
            GameController.Instance.SaveRespawnPositionConstantly = this.SaveRespawnPositionConstantly;
            
            // Saves the parent's position, not this trigger's own.
            GameController.Instance.LastRespawnPosition = this.transform.parent.position;
            GameController.Instance.LastActivationRoom = this.activationTrigger;
            // A life value of zero or less does not overwrite the stored hard-mode life.
            if (GameController.Instance.randallController.LifeGauge.CurrentValue>0 ) {
                GameController.Instance.HardModeCurrentLife = GameController.Instance.randallController.LifeGauge.CurrentValue;
            }
            if (this.respawnDir != HeadingState.HeadingZero)
            {
                GameController.Instance.LastRespawnDirection = this.respawnDir;
            }
            else
            {
                GameController.Instance.LastRespawnDirection = HeadingState.HeadingRight;

            }
            GameController.Instance.LastRespawnRoom = this.camera.GetComponent<CameraSmoothFollow2D>().RoomActual;
            // Must follow the LastRespawnRoom assignment, because setAdjacentRoom reads that
            // value.
            setAdjacentRoom();
            GameController.Instance.StartEncounterTrigger = this.StartEncounterTrigger;
            GameController.Instance.RestartEncounter = this.RestartEncounter; 
        }
    }

    public ObjectStateController activationTrigger;

    void setAdjacentRoom()
    {
        // Neighbours are tried in the order left, right, up, down, and the first found wins;
        // LadoRoom names the current room's side as seen from that neighbour, so a left neighbour
        // gives right.
        Room RoomActual = GameController.Instance.LastRespawnRoom;
        if (RoomActual != null)
        {
            if (RoomActual.RoomLeft != null)
            {
                GameController.Instance.LastRespawnAdjacentRoom = RoomActual.RoomLeft.GetComponent<Room>();
                GameController.Instance.LadoRoom = "right";
                return;
            }
            else if (RoomActual.RoomRight != null)
            { 
                GameController.Instance.LastRespawnAdjacentRoom = RoomActual.RoomRight.GetComponent<Room>();
                GameController.Instance.LadoRoom = "left";
                return;
            }
            else if (RoomActual.RoomUp != null)
            {
                GameController.Instance.LastRespawnAdjacentRoom = RoomActual.RoomUp.GetComponent<Room>();
                GameController.Instance.LadoRoom = "down";
                return;
            }
            else if (RoomActual.RoomDown != null)
            {
                GameController.Instance.LastRespawnAdjacentRoom = RoomActual.RoomDown.GetComponent<Room>();
                GameController.Instance.LadoRoom = "up";
                return;
            }
        }
        // With no room or no neighbour, both values are cleared.
        GameController.Instance.LastRespawnAdjacentRoom = null;
        GameController.Instance.LadoRoom = null;
    }
}
