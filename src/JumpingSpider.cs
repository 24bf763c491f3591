/*
 * Makes a bouncing enemy jump toward each point in positionsToCover in turn, wrapping back to the
 * first point. While the spider is moving it waits one physics step; once the spider is idle it
 * waits timeBetweenJumps and launches it at the next point.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class JumpingSpider : MonoBehaviour {

	public BehaviorControlRebotanteEnemy spider;

	public Transform spiderPosition;

	public List<Transform> positionsToCover;

	public float timeBetweenJumps;

	public int	nextPosition;

	void Start () {
		StartRoom ();
	}

	public void StartRoom(){
		// Starts at index 1, so the first jump heads to the second point.
		nextPosition = 1;
		StartCoroutine ("MainUpdate");
	}

	IEnumerator MainUpdate () {
		while(true){
			if (spider.MovementController.DoingMovement) {
				yield return new WaitForFixedUpdate ();	
		
			} else {
				yield return new WaitForSeconds (timeBetweenJumps);

				float bounceAngle = Mathf.Atan2 ((positionsToCover [nextPosition].position.y - spiderPosition.position.y), 
											 	 (positionsToCover[nextPosition].position.x - spiderPosition.position.x));
				bounceAngle = (bounceAngle * 180f) / (Mathf.PI);
				// Converts the standard angle (0° pointing right, increasing counter-clockwise)
				// into one measured from up toward right. A target straight above gives 90 - 90 =
				// 0, and one straight to the right gives 90.
				bounceAngle = 90 - bounceAngle;

				spider.moveWithAngle (bounceAngle);

				nextPosition++;

				if (nextPosition >= positionsToCover.Count) {
					nextPosition = 0;
				}
			} 

		

		}
	}
}
