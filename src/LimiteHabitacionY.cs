/*
 * Room-boundary trigger for the camera's follow system: when the object named RandallCC leaves it,
 * horizontal following stops and the zoom and horizontal bounds may switch to the room above or
 * below. The vertical bounds are reset by whether the player is jumping or falling. Start caches
 * the camera's border children by name, and OnTriggerExit uses their local offsets to place
 * bounds, then snaps the camera straight to its new position.
 */
using UnityEngine;

public class LimiteHabitacionY : MonoBehaviour 
{
    private GameObject camara;
    private CameraSmoothFollow2D camClass;



    private Transform trigerActiveRigth;
    private Transform trigerActiveLeft;
    private Transform contentLimitsCam;

    private Transform bordeCamRight;
    private Transform bordeCamLeft;
    private Transform bordeCamUp;
    private Transform bordeCamDown;

    public bool setZoomsNewRoom;
    public Transform limiteUpRoomRight;
    public Transform limiteUpRoomLeft;
    public Transform limiteDownRoomRight;
    public Transform limiteDownRoomLeft;
    public float zoomUpRoom = 7f;
    public float zoomDownRoom = 7f;

    private float posicionBordeCamaraRigth;
    private float posicionBordeCamaraLeft;
    private float posicionBordeCamaraUp;
    private float posicionBordeCamaraDown;

    private randallCharacterController playerControl;

    public Transform paredUp;
    public Transform paredDown;
    void Start() 
    {
        camara = Camera.main.gameObject;
        camClass = camara.GetComponent<CameraSmoothFollow2D>();
        playerControl = EncounterController.Instance.ThePlayerController;
        
        // Children are matched by exact name and a missing one leaves its field null;
        // OnTriggerExit reads bordeCamUp on every exit, so the camera needs bordesMuestraOculta
        // with a bordeUp child.
        foreach (Transform child in camara.transform) {
           
            if (child.name == "bordesMuestraOculta") {
                contentLimitsCam = child;
            }
            if (child.name == "limiteDer") {
                trigerActiveRigth = child;
            }
            if (child.name == "limiteIzq") {
                trigerActiveLeft = child;
            }
        }
        if (contentLimitsCam != null) {
            foreach (Transform child in contentLimitsCam) {
                
                if (child.name == "bordeActiva") {
                    bordeCamRight = child;
                    posicionBordeCamaraRigth = bordeCamRight.localPosition.x;
                    
                }
                if (child.name == "bordeDesactiva") {
                    bordeCamLeft = child;
                    posicionBordeCamaraLeft = bordeCamLeft.localPosition.x;
                }
                if (child.name == "bordeUp") {
                    bordeCamUp = child;
                    posicionBordeCamaraUp = bordeCamUp.localPosition.y;
                }
                if (child.name == "bordeDown") {
                    bordeCamDown = child;
                    posicionBordeCamaraDown = bordeCamDown.localPosition.y;
                }
            }
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.gameObject.name=="RandallCC")
        {
            
            camClass.cameraFollowX = false;
            if (setZoomsNewRoom) 
            {
                // Which room's settings apply depends only on the sign of vertical velocity; zero
                // counts as going down.
                if (playerControl.velocity.y > 0)
                {
                    camClass.NewZoomWithoutEase(zoomUpRoom);

                    // Border offsets are re-read after the zoom call rather than taken from Start.
                    posicionBordeCamaraRigth = bordeCamRight.localPosition.x;
                    posicionBordeCamaraLeft = bordeCamLeft.localPosition.x;

                    // A missing limit leaves that side open at ±3000. The if/else blocks below
                    // assign MIN_X and MAX_X again and theirs are the values kept: left limit 10,
                    // right 50 and border offset 6 give MIN_X 16 and MAX_X 44.
                    camClass.MIN_X = limiteUpRoomLeft != null? limiteUpRoomLeft.position.x + posicionBordeCamaraRigth : -3000f;
                    camClass.MAX_X = limiteUpRoomRight != null? limiteUpRoomRight.position.x - posicionBordeCamaraRigth : 3000f;

                    if (limiteUpRoomLeft != null) {
                        camClass.MIN_X = limiteUpRoomLeft.position.x + posicionBordeCamaraRigth;
                    } else {
                        camClass.MIN_X = -3000f;
                    }

                    if (limiteUpRoomRight != null) {
                        camClass.MAX_X = limiteUpRoomRight.position.x - posicionBordeCamaraRigth;
                    } else {
                        camClass.MAX_X = 3000f;
                    }
                }
                else 
                {
                    camClass.NewZoomWithoutEase(zoomDownRoom);

                    posicionBordeCamaraRigth = bordeCamRight.localPosition.x;
                    posicionBordeCamaraLeft = bordeCamLeft.localPosition.x;


                    Debug.Log("x: " + bordeCamRight.localPosition.x + "  x: " + bordeCamLeft.localPosition.x);
                    // The later if/else decides here too, so MIN_X ends up inset by the right
                    // border offset, not the left one used on this line.
                    camClass.MIN_X = limiteDownRoomLeft != null? limiteDownRoomLeft.position.x + posicionBordeCamaraLeft : -3000f;
                    camClass.MAX_X = limiteDownRoomRight != null ? limiteDownRoomRight.position.x - posicionBordeCamaraRigth : 3000f;

                    if (limiteDownRoomLeft != null) {
                        camClass.MIN_X = limiteDownRoomLeft.position.x + posicionBordeCamaraRigth;
                    } else {
                        camClass.MIN_X = -3000f;
                    }

                    if (limiteDownRoomRight != null) {
                        camClass.MAX_X = limiteDownRoomRight.position.x - posicionBordeCamaraRigth;
                    } else {
                        camClass.MAX_X = 3000f;
                    }
                }
            }

            

            Vector3 targetPose = camara.transform.position;
            float offSetTarget = this.bordeCamUp.localPosition.y;

            // Vertical bounds and target height change only while airborne; when grounded or with
            // zero vertical speed the camera keeps its current y and Y bounds.
            if (!playerControl.isGrounded  &&  playerControl.velocity.y > 0) {

                if (paredUp!=null) {
                    // Rising: the lower bound goes to the trigger height plus the up-border
                    // offset, plus paredUp's local y when set, and the camera jumps there; trigger
                    // y 20 with offset 5 gives MIN_Y and camera y 25, and MAX_Y is opened.
                    camClass.MIN_Y = transform.position.y + this.bordeCamUp.localPosition.y + paredUp.localPosition.y;
               
                    targetPose.y = transform.position.y + offSetTarget + paredUp.localPosition.y;
                } else 
                {
                    camClass.MIN_Y = transform.position.y + this.bordeCamUp.localPosition.y;

                    targetPose.y = transform.position.y + offSetTarget;
                }




                camClass.MAX_Y = 30000f;
            } else if (!playerControl.isGrounded && playerControl.velocity.y < 0) {

                if (paredDown!=null) {
                    // Falling mirrors this below the trigger: with the same numbers MAX_Y and
                    // camera y become 15 and MIN_Y is opened.
                    targetPose.y = transform.position.y - offSetTarget + paredDown.localPosition.y;
                    camClass.MAX_Y = transform.position.y - this.bordeCamUp.localPosition.y + paredDown.localPosition.y;
                } else {
                    targetPose.y = transform.position.y - offSetTarget;
                    camClass.MAX_Y = transform.position.y - this.bordeCamUp.localPosition.y;
                }
                
                 camClass.MIN_Y = -3000f;
               
            }




            // x is the follow target's x clamped into the new horizontal bounds, z is kept, and
            // the position is set directly with no easing.
            targetPose.x = Mathf.Clamp(camClass.cameraTarget.transform.position.x, camClass.MIN_X, camClass.MAX_X);
            targetPose.z = camara.transform.position.z;

            camara.transform.position = targetPose;

            camClass.cameraFollowX = false;

        }
    }
}
