using UnityEngine;
using System.Collections.Generic;


public class StopPlatformOnPosition : MonoBehaviour {

    public List<Transform> stopPositions;
    public List<bool> positionActive;

    public bool stopNow;
    public bool continueMoving;

    private Transform thisTransform;
    private MovingPlatform movingPlatform;
    private bool leavingStop;

	// Use this for initialization
	void Start () 
    {
        thisTransform = this.transform;
        movingPlatform = this.GetComponent<MovingPlatform>();
	}
	
	// Update is called once per frame
	void Update ()
    {
        // Both inspector flags are one-shot triggers, cleared on the frame they are acted on.
        if (stopNow)
        {
            stopNow = false;
            movingPlatform.RestartPlatform();
        }
        if (continueMoving)
        {
            continueMoving = false;
            leavingStop = true;
            movingPlatform.encendido = true;
        }

        // This runs after continueMoving in the same frame; a stop the platform is leaving is
        // ignored until it has moved beyond 0.1 of every active stop.
        CheckPositions();

	}

    private void CheckPositions()
    {
        // positionActive drives the loop and indexes stopPositions, so stopPositions needs at
        // least as many entries.
        bool nearStop = false;
        for(int i = 0; i < positionActive.Count; i++)
        {
            if(positionActive[i])
            {
                if((thisTransform.position-stopPositions[i].position).magnitude<0.1f)
                {
                    nearStop = true;
                    if (leavingStop)
                        continue;
                    movingPlatform.encendido = false;
					break;
                }
            }
        }
        if (!nearStop)
            leavingStop = false;
    }
}
