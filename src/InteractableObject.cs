/*
 * Base class for interactable objects, with empty virtual effect and collider hooks. Unless
 * overridden, ActivateEffect(int) falls back to ActivateEffect() and TerminateEffect(bool) falls
 * back to TerminateEffect(). isRunning and hasPlayerInteracted are public flags.
 */
using UnityEngine;

public class InteractableObject : MonoBehaviour {
	public bool isRunning;
	public bool hasPlayerInteracted;

	public virtual void ActivateEffect(){}
	public virtual void ActivateEffectOnEnd(){}
	public virtual void ActivateEffect(int effectValue){ActivateEffect ();}
	public virtual void ActivateEffect(bool effectValue){}
	public virtual void ActivateArraivalEffect(){}

	public virtual void TerminateEffect(){}
	public virtual void TerminateEffect(bool acceptInputs){TerminateEffect ();}

	public virtual void Entered(Collider other){}
	public virtual void Stayed(Collider other){}
	public virtual void Exited(Collider other){}
}
