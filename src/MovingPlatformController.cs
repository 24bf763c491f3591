/*
 * Keeps a static reference to the last controller that woke, plus serializable room and platform
 * lists that are edited in the inspector.
 */
using UnityEngine;

public class MovingPlatformController : MonoBehaviour
{ 
    public static MovingPlatformController Instance;
    public string nombreX = "bla";

    public Rooms[] rooms;
      
	void Awake()
	{
		// Each Awake overwrites Instance. If there are several controllers, the last one to wake
		// is the one kept.
		Instance = this;
	}
    void Start()
    {
        
        
    }

    void Update()
    {
        
    }

    
}

[System.Serializable]
public class Plataformas
{
    public MovingPlatform movinPlatform;
    public bool encendido;
    public Transform plataformaTrns;
}
[System.Serializable]
public class Rooms
{
    public Plataformas[] plataformas;
    public Room roomClss;
    public Transform elRoomTrns;
}
