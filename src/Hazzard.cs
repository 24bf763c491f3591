/*
 * Base class for hazards, with empty virtual hooks for detectors and triggers to call. Subclasses
 * override only the events they react to.
 */
using UnityEngine;

public class Hazzard : MonoBehaviour {

	public virtual void Detected(){}
	public virtual void Detected(int detectionId){}

	public virtual void Exited(){}
	public virtual void Exited(int detectionId){}
	public virtual void Exited(bool reset){}	


	public virtual void EnteredTrigger(){}
	public virtual void PrepareHazzard(){}
	public virtual void StartHazzard(){}
}
