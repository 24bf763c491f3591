/*
 * Describes rooms for a 2D camera. In the editor, each Room sizes and places its four wall
 * transforms from W_Room and H_Room. At runtime, ChangeRoom moves the camera to a neighbouring
 * room: it sets the zoom, clamps the camera bounds to that room's walls, toggles the camera's side
 * triggers and places the camera. It also switches moving platforms on for the new room and off
 * for this one, and plays the new room's ambient and hazard sounds. The static cuartoActual and
 * salioDelCuartoAnterior are shared by every room and drive a two-step check on horizontal moves.
 * RoomSound pairs a sound name with the intensity it plays at.
 */
using System;
using UnityEngine;

[System.Serializable]
public class RoomSound
{
    public String name;
    [UnityEngine.Range(0.0f, 1.0f)]
    public float intensity;
}


/// <summary>
/// Makes Update run in the editor too, which is why Update is guarded by Application.isPlaying.
/// </summary>
[ExecuteInEditMode()]
public class Room : MonoBehaviour {
    public RoomSound[] roomSounds;
    public AudioHazzardController[] hazzardSounds;
    /// <summary>
    /// Wall positions set both the room's shape in the editor and the camera bounds when the room
    /// is entered.
    /// </summary>
    public Transform paredIzquierda, paredDerecha, Techo, Piso;
    /// <summary>
    /// zoomLibre makes the camera use zoomRoom instead of fitting its view to W_Room by H_Room.
    /// </summary>
    public bool zoomLibre = false, enabledRoom =  true;
    public float W_Room = 10;
    public float H_Room = 10;
    public float zoomRoom = 10;
    public Transform RoomRight;
    public Transform RoomLeft;
    public Transform RoomUp;
    public Transform RoomDown;

    private GameObject camara;
    private CameraSmoothFollow2D camClass;
    private RoomPared paredIzqCode, paredDerCode, techoCode, pisoCode;

    public int id;

    public int ID {
        get { return id; }
        set { id = value; }
    }

	// Use this for initialization
	void Start () {
	    camara = Camera.main.gameObject;
	    camClass = camara.GetComponent<CameraSmoothFollow2D>();

        // Every room's Start resets the shared cuartoActual, so the name comparison in ChangeRoom
        // never meets null.
        cuartoActual = string.Empty;
	}

    /// <summary>
    /// Static, so one value serves all rooms: the last room entered horizontally, and whether a
    /// move toward it has been seen since.
    /// </summary>
    private static bool salioDelCuartoAnterior;
    private static String cuartoActual;
    private bool playingSounds;
    private bool HasLevelStarted = false;

    /// <summary>
    /// Plays the starting room's sounds once, as soon as startup is done and the camera reports
    /// this room as current.
    /// </summary>
    void FixedUpdate()
    {
        if (!playingSounds && !HasLevelStarted && this == camClass.RoomActual)
        {
            PlayRoomSounds(this);
        }
    }

	void Update()
	{
        if (!Application.isPlaying)
	    {
            // The RoomPared references are fetched lazily and kept for later edit-mode updates.
            if (paredIzqCode == null && paredIzquierda != null)
                paredIzqCode = paredIzquierda.GetComponent<RoomPared>();
            if (paredDerCode == null && paredDerecha != null)
                paredDerCode = paredDerecha.GetComponent<RoomPared>();
            if (techoCode == null && Techo != null)
                techoCode = Techo.GetComponent<RoomPared>();
            if (pisoCode == null && Piso != null)
                pisoCode = Piso.GetComponent<RoomPared>();
	        // Walls are centred on the room. With W_Room 10 and H_Room 6, the side walls sit at x
	        // = -5 and 5 with height 6, and the ceiling and floor at y = 3 and -3 with width 10.
	        // Walls whose RoomPared disallows automatic resizing are left alone.
	        if (paredIzquierda != null && paredIzqCode.AllowAutomaticResize)
	        {
	            Vector3 newScale = paredIzquierda.localScale;
	            newScale.y = H_Room;
	            paredIzquierda.localScale = newScale;

                Vector3 newPosition = paredIzquierda.localPosition;
                newPosition.x = -W_Room / 2;
                paredIzquierda.localPosition = newPosition;
	        }
            if (paredDerecha != null && paredDerCode.AllowAutomaticResize)
            {
                Vector3 newScale = paredDerecha.localScale;
                newScale.y = H_Room;
                paredDerecha.localScale = newScale;

                Vector3 newPosition = paredDerecha.localPosition;
                newPosition.x = W_Room / 2;
                paredDerecha.localPosition = newPosition;
            }
            if (Techo != null && techoCode.AllowAutomaticResize)
            {
                Vector3 newScale = Techo.localScale;
                newScale.x = W_Room;
                Techo.localScale = newScale;

                Vector3 newPosition = Techo.localPosition;
                newPosition.y = H_Room / 2;
                Techo.localPosition = newPosition;
            }
            if (Piso != null && pisoCode.AllowAutomaticResize)
            {
                Vector3 newScale = Piso.localScale;
                newScale.x = W_Room;
                Piso.localScale = newScale;

                Vector3 newPosition = Piso.localPosition;
                newPosition.y = -H_Room/2;
                Piso.localPosition = newPosition;
            }
	    }
	}

    public void ChangeRoom(string lado_Cambio)
    {
        // Does nothing when the neighbour on that side is already the camera's room; otherwise it
        // changes rooms without the direction check.
        if (AreRoomsEquals(lado_Cambio))
        {
            return;
        }
        ChangeRoom(lado_Cambio, true, false);
    }

    public void ChangeRoom(string lado_Cambio, bool entroAlCuarto)
    {
        if (AreRoomsEquals(lado_Cambio))
        {
            return;
        }
        // Same as above, but with the direction check enabled, which applies only when
        // entroAlCuarto is false.
        ChangeRoom(lado_Cambio, entroAlCuarto, true);
    }

    public bool AreRoomsEquals(string lado)
    {
        // Returns false when there is no current room, when the side is unknown, or when that side
        // has no neighbour.
        if (Camera.main.GetComponent<CameraSmoothFollow2D>().RoomActual == null)
        {
            return false;
        }


        GameObject roomNext = null;
        switch (lado)
              {
                  case "left":
                      roomNext = RoomLeft != null ? RoomLeft.gameObject : null;
                      break;
                  case "right":
                      roomNext = RoomRight != null ? RoomRight.gameObject : null;
                      break;
                  case "up":
                      roomNext = RoomUp != null ? RoomUp.gameObject : null;
                      break;
                  case "down":
                      roomNext = RoomDown != null ? RoomDown.gameObject : null;
                      break;
              }
        if (roomNext != null)
        {
            return Camera.main.GetComponent<CameraSmoothFollow2D>().RoomActual.gameObject.Equals(roomNext);
        }
        return false;
    }

    public void ChangeRoom(string lado_Cambio, bool entroAlCuarto, bool revisarDirecciones)
    {
        Room roomNext = null;
        if (lado_Cambio == "right" || lado_Cambio == "left")
        {
            if (RoomRight == null && lado_Cambio == "right")
            {
                return;
            }
            if (RoomLeft == null && lado_Cambio == "left")
            {
                return;
            }

            roomNext = lado_Cambio == "right" ? RoomRight.GetComponent<Room>() : RoomLeft.GetComponent<Room>();

            // Two-step handshake: a call whose target is the room recorded in cuartoActual only
            // sets salioDelCuartoAnterior and stops. A later call toward any other room goes ahead
            // only if that flag is set, and clears it. Example: with cuartoActual B, a call toward
            // B sets the flag, then a call toward C changes rooms and records C.
            if (revisarDirecciones && !entroAlCuarto)
            {
                if (cuartoActual.Equals(roomNext.name))
                {
                    salioDelCuartoAnterior = true;
                    return;
                }
                if (salioDelCuartoAnterior)
                {
                    salioDelCuartoAnterior = false;
                }
                else
                {
                    return;
                }
            }
            salioDelCuartoAnterior = false;

            // Both side triggers are turned off first, and only the one on the side just crossed
            // is turned back on below.
            camClass.trigerActiveRigth.gameObject.SetActive(false);
            camClass.trigerActiveLeft.gameObject.SetActive(false);

            cuartoActual = roomNext.name;
            if (roomNext.zoomLibre)
            {
                camClass.NewZoomWithoutEase(roomNext.zoomRoom);
            }
            else
            {
                var PR_SIZE = new Vector2(roomNext.W_Room, roomNext.H_Room);
                camClass.encuadrandoLimitesSinEaseBuscaZoom(PR_SIZE);
            }

            // The bounds keep the camera's limit markers inside the walls. A left wall at x = -5
            // with limD at local x = 3 gives a MIN_X of -2, and a right wall at 5 gives a MAX_X of
            // 2. The Y bounds use limUp with the floor and ceiling in the same way.
            camClass.MIN_X = roomNext.paredIzquierda.position.x + camClass.limD.transform.localPosition.x;
            camClass.MAX_X = roomNext.paredDerecha.position.x - camClass.limD.transform.localPosition.x;

            camClass.MIN_Y = roomNext.Piso.position.y + camClass.limUp.transform.localPosition.y;
            camClass.MAX_Y = roomNext.Techo.position.y - camClass.limUp.transform.localPosition.y;

    
            if (lado_Cambio == "right")
            {
                camClass.trigerActiveRigth.gameObject.SetActive(true);
            }
            if (lado_Cambio == "left")
            {
                camClass.trigerActiveLeft.gameObject.SetActive(true);
            }

            camClass.SetPositionCameraToRandall();
        }
        else if (lado_Cambio == "up")
        {
            if (RoomUp == null)
            {
                return;
            }

            camClass.trigerActiveRigth.gameObject.SetActive(false);
            camClass.trigerActiveLeft.gameObject.SetActive(false);
            

            roomNext = RoomUp.GetComponent<Room>();
            if (roomNext.zoomLibre)
            {
                camClass.NewZoomWithoutEase(roomNext.zoomRoom);
            }
            else
            {
                var PR_SIZE = new Vector2(roomNext.W_Room, roomNext.H_Room);
                camClass.encuadrandoLimitesSinEaseBuscaZoom(PR_SIZE);
            }
            camClass.MIN_X = roomNext.paredIzquierda.position.x + camClass.limD.transform.localPosition.x;
            camClass.MAX_X = roomNext.paredDerecha.position.x - camClass.limD.transform.localPosition.x;

            camClass.MIN_Y = roomNext.Piso.position.y + camClass.limUp.transform.localPosition.y;
            camClass.MAX_Y = roomNext.Techo.position.y - camClass.limUp.transform.localPosition.y;


            // Vertical moves leave both side triggers on and hand the Y axis over to camera
            // following.
            camClass.trigerActiveRigth.gameObject.SetActive(true);
            camClass.trigerActiveLeft.gameObject.SetActive(true);

            camClass.SetPositionCameraToRandallX();
            camClass.cameraFollowY = true;
        }
        else if (lado_Cambio == "down")
        {
            if (RoomDown == null)
            {
                return;
            }

            camClass.trigerActiveRigth.gameObject.SetActive(false);
            camClass.trigerActiveLeft.gameObject.SetActive(false);

            roomNext = RoomDown.GetComponent<Room>();
            if (roomNext.zoomLibre)
            {
                camClass.NewZoomWithoutEase(roomNext.zoomRoom);
            }
            else
            {
                var PR_SIZE = new Vector2(roomNext.W_Room, roomNext.H_Room);
                camClass.encuadrandoLimitesSinEaseBuscaZoom(PR_SIZE);
            }
            camClass.MIN_X = roomNext.paredIzquierda.position.x + camClass.limD.transform.localPosition.x;
            camClass.MAX_X = roomNext.paredDerecha.position.x - camClass.limD.transform.localPosition.x;

            camClass.MIN_Y = roomNext.Piso.position.y + camClass.limUp.transform.localPosition.y;
            camClass.MAX_Y = roomNext.Techo.position.y - camClass.limUp.transform.localPosition.y;

            camClass.trigerActiveRigth.gameObject.SetActive(true);
            camClass.trigerActiveLeft.gameObject.SetActive(true);

            camClass.SetPositionCameraToRandallX();
            camClass.cameraFollowY = true;
        }

        // The next room's platforms are switched on before the camera moves, then this room's
        // platforms are switched off.
        if (roomNext != null)
        {
            BuscaPlatformasEnCuartos(roomNext, true);
        }
        
        camClass.SetNewRoom(roomNext);
        BuscaPlatformasEnCuartos(this, false);
        PlayRoomSounds(roomNext);
    }

    /// <summary>
    /// The playingSounds and HasLevelStarted flags are set on the instance that calls this method,
    /// not on roomNew. Before startup finishes, it returns without setting them.
    /// </summary>
    void PlayRoomSounds(Room roomNew)
    {
        if (!MainSceneController.HasFinishedStartup)
        {
            return;
        }
        HasLevelStarted = true;
        // Stopping the Ambient bus first keeps the previous room's ambience from overlapping the
        // new one's.
        DarkTonic.MasterAudio.MasterAudio.StopBus("Ambient");
        playingSounds = true;
        if (roomNew.roomSounds != null)
        {
            for (int i = 0; i < roomNew.roomSounds.Length; i++)
            {
                String n = roomNew.roomSounds[i].name;
                float init = roomNew.roomSounds[i].intensity;
                // Null, empty and single-space names are skipped.
                if (n != null && n != string.Empty && n != " ")
                {
                    DarkTonic.MasterAudio.MasterAudio.PlaySound(n, init);
                }
            }
        }
        if (roomNew.hazzardSounds != null)
        {
            for (int i = 0; i < roomNew.hazzardSounds.Length; i++)
            {
                // Hazard sounds play only for hazards that report themselves active at the moment
                // of entry.
                if (roomNew.hazzardSounds[i].IsHazzardActive())
                {
                    roomNew.hazzardSounds[i].PlaySound();
                }
            }
        }
    }

    void BuscaPlatformasEnCuartos(Room elRoom, bool encendido)
    {
        // Looks up the first entry in MovingPlatformController.Instance.rooms whose transform is
        // this room's, and sets encendido on each of its platforms. With no controller, a null
        // nombreX or no matching entry, nothing changes.
        Transform elCuartoTrnasf = elRoom.transform;

        Plataformas[] platsDelCuarto = null;

        if (MovingPlatformController.Instance == null)
        {
            return;
        }

        if (MovingPlatformController.Instance.nombreX == null)
            return;

        foreach (Rooms r in MovingPlatformController.Instance.rooms)
        {
            if (r.elRoomTrns == elCuartoTrnasf)
            {
                platsDelCuarto = r.plataformas;
                break;
            }
        }

        if (platsDelCuarto != null)
        {
            foreach (Plataformas p in platsDelCuarto)
            {
                p.movinPlatform.encendido = encendido;
            }
        }
    }
}
