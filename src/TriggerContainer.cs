/*
 * Holds a side container and its entrance and exit trigger objects, so that all three can be
 * switched together, triggers first and then the container.
 */
using UnityEngine;

[System.Serializable]
public class TriggerContainer  {
	public GameObject container;
	public GameObject entranceTrigger;
	public GameObject exitTrigger;

	public TriggerContainer(GameObject container, GameObject entranceTrigger, GameObject exitTrigger) {
		this.container = container;
		this.entranceTrigger = entranceTrigger;
		this.exitTrigger = exitTrigger;
	}	

	public void setActive(bool active) {
		exitTrigger.SetActive(active);
		entranceTrigger.SetActive(active); 
		container.SetActive(active);
	}
}
