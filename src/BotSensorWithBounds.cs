/*
 * Detects overlap by polling EncounterController on each physics step instead of using trigger
 * callbacks. While the own controller is under mind control, it looks for an enemy body
 * overlapping the sensor and keeps the first one found. It then tells every controller in
 * stateControllerCollection when that body enters or leaves, with a left or right heading.
 * Otherwise it checks overlap with the player and reports to the single controller.
 */
using UnityEngine;
using System.Collections.Generic;

public class BotSensorWithBounds : BotSensorBase {

    bool ExitMessageSent;
	List<GameObject> DetectedObjects;

	GameObject DetectedEnemyObject;
	

	void OnEnable()
	{
		DetectedEnemyObject = null;
		DetectedObjects = new List<GameObject> ();

		
			EnemyID = stateController.EnemyID;
		if (DetectBotAtStart) {
			// Registers the controller found three parents up, so the sensor must sit at that
			// depth. Each enable adds it again.
			stateControllerCollection.Add (transform.parent.parent.parent.GetComponent<EnemyStateControllerBase> ());
		}
		
		
	}
	



	void FixedUpdate(){

		if (stateController.EnemyUnderMindControl) {

			if (DetectedEnemyObject != null) {

				if (!EncounterController.Instance.ObjectsColliding (this.gameObject, DetectedEnemyObject)) {

					DetectedEnemyObject = null;

					for (int i = 0; i < stateControllerCollection.Count; i++) {
						stateControllerCollection [i].SensorResponse (SensorType, TriggerState.LeavingTrigger, HeadingState.HeadingZero);
					}

				}
			} else {

				List<GameObject> EncounterTempCollection = EncounterController.Instance.enemyCollection;
						for (int i=0;i<EncounterTempCollection.Count;i++){
								
							GameObject TempEnemyBody = EncounterTempCollection [i].GetComponent<EnemyStateControllerBase> ().body;
								if (EncounterController.Instance.ObjectsColliding(this.gameObject, TempEnemyBody)) {

									DetectedEnemyObject = TempEnemyBody;

									HeadingState DoubleSensorHeading = HeadingState.HeadingRight;

									// The heading is Right unless the enemy is to the left on x.
									// For example, an enemy body at x 2 and the own body at x 5
									// gives HeadingLeft.
									if (TempEnemyBody.transform.position.x < stateController.body.transform.position.x)
									{
										DoubleSensorHeading = HeadingState.HeadingLeft;
									}

									for (int j = 0; j < stateControllerCollection.Count; j++) {
										stateControllerCollection [j].SensorResponse (SensorType, TriggerState.EnteringTrigger, DoubleSensorHeading);
									}

									return;
								}

						}

				// Reached only when no enemy body overlaps. This message goes only to the own
				// controller and repeats on every step.
				stateController.SensorResponse (SensorType, TriggerState.LeavingTrigger, HeadingState.HeadingZero);


			}

		} else {
			

			if (EncounterController.Instance.ObjectsColliding (this.gameObject, EncounterController.Instance.ThePlayerController.gameObject)) {

				stateController.SensorResponse (SensorType, TriggerState.EnteringTrigger, HeadingState.HeadingZero);
				ExitMessageSent = false;

				if (OneTimeUse) {
					NeverEnabled = true;
					gameObject.SetActive (false);
				}
			
			
		
				
			} else {
				// Limits the leaving message to once per exit, while the entering message repeats
				// on every step the player overlaps.
				if (!ExitMessageSent) {
					ExitMessageSent = true;
					stateController.SensorResponse (SensorType, TriggerState.LeavingTrigger, HeadingState.HeadingZero);
				}
			}


		}

	}


    

}
