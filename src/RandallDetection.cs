/*
 * A trigger that tells hazards when the player's hurt box, identified by the hurtBoxRandall tag,
 * enters or leaves. It notifies one hazard and a list of hazards. With sendId set, detectorId is
 * passed along so a hazard can tell its detectors apart. With UseToReset set, entering calls
 * Exited(true) on the listed hazards instead of Detected, while the single hazard is still
 * notified as usual.
 */
using UnityEngine;
using System.Collections.Generic;

public class RandallDetection : MonoBehaviour {

	public Hazzard hazzard;

	public List<Hazzard> hazzardsList;

	public bool sendId;

	public int detectorId;

	public bool UseToReset;

	void OnTriggerEnter(Collider other){
		if (other.gameObject.tag.Equals ("hurtBoxRandall")) {

			if (hazzard != null) {
				if (sendId) {
					hazzard.Detected (detectorId);
				} else {
					hazzard.Detected ();			
				}		
			}

			for (int i = 0; i < hazzardsList.Count; i++) {
				if (UseToReset) {
					hazzardsList [i].Exited (true);
				} else {
					if (sendId) {
						hazzardsList [i].Detected (detectorId);
					} else {
						hazzardsList [i].Detected ();
					}
				}
			}
		}
	}

	void OnTriggerExit(Collider other){
		if (other.gameObject.tag.Equals ("hurtBoxRandall")) {

			if (hazzard != null) {
				if (sendId) {
					hazzard.Exited (detectorId);
				} else {
					hazzard.Exited ();
				}
			}				

			for (int i = 0; i < hazzardsList.Count; i++) {
				if (sendId) {
					hazzardsList [i].Exited (detectorId);
				} else {
					hazzardsList [i].Exited ();
				}
			}
		}
	}

}
