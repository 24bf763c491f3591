/*
 * Moves this object through Transform waypoints with iTween: forward along positionsToCover,
 * backward along inversePositionsToCover, or round the waypoints in a repeating loop. Each
 * movement runs in a coroutine that starts a tween, polls until the iTween component is gone, then
 * snaps to the last waypoint. The isRunning and isRunningInReverse flags record which direction is
 * under way, and isRunning keeps StartMovement from starting a second forward run. The position
 * recorded in Start is restored on disable and by RestartMovement.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EnterExitScreen : MonoBehaviour 
{
	public float speed1;
	public bool useTime;
	public float moveTime;
	public Transform[] positionsToCover;
    public Transform[] inversePositionsToCover;
    public bool isRunning;
    public bool isRunningInReverse;
    public bool startMoving;
    public bool loopMovement;

    private Vector3 originalPosition;

    void Start ()
    {
        originalPosition = gameObject.transform.position;
    }
    void OnEnable()
    {
        // With startMoving set, the object begins moving every time it is enabled.
        if (startMoving)
        {
            StartMovement();
        }
    }
    void OnDisable()
    {
        StopMovement();
        gameObject.transform.position = originalPosition;
    }

    public void StopMovement()
    {
        // Passing this object to iTween.Stop stops only this object's tweens.
        iTween.Stop(gameObject);
        StopCoroutine("MoveObject");
        StopCoroutine("MoveObjectInReverse");
        StopCoroutine("MoveStraightInLoop");

        // Clearing isRunning also ends the loop in MoveStraightInLoop at its next check, once the
        // stopped tween's component is gone.
        isRunning = false;
        isRunningInReverse = false;
    }
    public void RestartMovement()
    {
        // Only the position is reset; any tween or coroutine that is running keeps going.
        gameObject.transform.position = originalPosition;
    }
    public void RestartHeight()
    {
        Vector3 finalPosition = gameObject.transform.position;
        finalPosition.y = originalPosition.y;
        gameObject.transform.position = finalPosition;
        // Removing the tween component ends the current tween, so a coroutine polling for it moves
        // on to its final snap.
        if (GetComponent<iTween>() != null)
        {
            Destroy(GetComponent<iTween>());
        }
    }
    public void StartMovement()
    {
        if (!isRunning)
        {
            if (loopMovement)
               StartCoroutine(MoveStraightInLoop());
            else
                StartCoroutine("MoveObject");
        }
    }
    IEnumerator MoveObject()
    {
        isRunning = true;
        isRunningInReverse = false;

        // Two or more waypoints are followed as one path; a single waypoint is a plain move to it
        // at speed1, and useTime is then ignored.
        if (positionsToCover.Length > 1)
        {
            if (loopMovement)
                iTween.MoveTo(gameObject, iTween.Hash("path", positionsToCover, "speed", speed1, "easeType", "linear", "loopType", "loop","delay",0));
            else
            {
                if (useTime)
                    iTween.MoveTo(gameObject, iTween.Hash("path", positionsToCover, "time", moveTime, "easeType", "easeInExpo"));
                else
                    iTween.MoveTo(gameObject, iTween.Hash("path", positionsToCover, "speed", speed1, "easeType", "easeInExpo"));
            }
        }
        else
        {
            iTween.MoveTo(gameObject, iTween.Hash("position", positionsToCover[0], "speed", speed1, "easeType", "easeInExpo"));
        }            
        // iTween removes its component when a tween ends, so this polls every 0.1 seconds until
        // the move is done.
        while (GetComponent<iTween>() != null)
        {
            yield return new WaitForSeconds(0.1F);
        }

        // Snapping to the last waypoint settles any remaining offset; clearing isRunning lets
        // StartMovement run again.
        gameObject.transform.position = positionsToCover[positionsToCover.Length-1].position;
        isRunning = false;
    }
    IEnumerator MoveStraightInLoop()
    {

        isRunning = true;
        int currentPosition = 0;
        while (isRunning)
        {
            if (useTime)
                iTween.MoveTo(gameObject, iTween.Hash("position", positionsToCover[currentPosition], "time", moveTime, "easeType", "linear"));
            else
                iTween.MoveTo(gameObject, iTween.Hash("position", positionsToCover[currentPosition], "speed", speed1, "easeType", "linear"));
            while (GetComponent<iTween>() != null)
            {
                yield return new WaitForSeconds(Time.fixedDeltaTime);
            }
            // The index wraps, so with three waypoints the legs go to 0, 1, 2, 0 and so on.
            currentPosition += 1;

            if(currentPosition >= positionsToCover.Length)
            {
                currentPosition = 0;
            }
        }
     
            
    }

    public void StartMovementInReverse()
    {
        // Coroutines can't be started on an inactive object, hence the hierarchy check.
        if (!isRunningInReverse && gameObject.activeInHierarchy)
        {
            StopCoroutine("MoveObject");
            StartCoroutine("MoveObjectInReverse");
        }
    }
    IEnumerator MoveObjectInReverse()
    {
        // Clearing isRunning lets a later StartMovement begin a new forward run.
        isRunning = false;
        isRunningInReverse = true;

        if (inversePositionsToCover.Length > 1)
        {
            if (useTime)
                iTween.MoveTo(gameObject, iTween.Hash("path", inversePositionsToCover, "time", moveTime, "easeType", "easeInExpo"));
            else
                iTween.MoveTo(gameObject, iTween.Hash("path", inversePositionsToCover, "speed", speed1, "easeType", "easeInExpo"));
        }
        else
        {
            iTween.MoveTo(gameObject, iTween.Hash("position", inversePositionsToCover[0], "speed", speed1, "easeType", "easeInExpo"));
        }
        while (GetComponent<iTween>() != null)
        {
            yield return new WaitForSeconds(0.1F);
        }
        gameObject.transform.position = inversePositionsToCover[inversePositionsToCover.Length-1].position;
        isRunningInReverse = false;
    }
    
    public void SwitchMovement()
    {
        Transform[] aux = new Transform[positionsToCover.Length];
        int lastPosition = positionsToCover.Length - 1;
        // Example: A, B, C becomes C, B, A, and the new array replaces the field.
        for (int i = lastPosition; i >= 0; i--)
        {
            aux[i] = positionsToCover[(lastPosition - i)];
        }
        positionsToCover = aux;
    }
    public void SwitchMovementInReverse()
    {
         Transform[] aux = new Transform[inversePositionsToCover.Length];
        int lastPosition = inversePositionsToCover.Length - 1;
        for (int i = lastPosition; i >= 0; i--)
        {
            aux[i] = inversePositionsToCover[(lastPosition - i)];
        }
        inversePositionsToCover = aux;
    } 

    public void SetToPosition(int positionToSetTo)
    {
        // A value of 0 places the object on the first waypoint; any other value places it on the
        // last.
        if (positionToSetTo == 0)
            transform.position = positionsToCover[0].position;
        else
            transform.position = positionsToCover[positionsToCover.Length - 1].position;
    } 
}
