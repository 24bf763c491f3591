/*
 * Base class of empty virtual input handlers matching the calls UIInputManager makes on its Frame;
 * subclasses override only the events they react to, and the others do nothing.
 */
using UnityEngine;

public class UIInputHandler : MonoBehaviour
{
	public virtual void OnMainKey () {}
	public virtual void OnUpKey () {}
	public virtual void OnDownKey () {}
	public virtual void OnLeftKey () {}
	public virtual void OnRightKey () {}
	public virtual void OnContinuousUpKey () {}
	public virtual void OnContinuousDownKey () {}
	public virtual void OnContinuousLeftKey () {}
	public virtual void OnContinuousRightKey () {}
	public virtual void OnMoveDirection (Vector3 Direction) {}
	public virtual void OnAcceptKey () {}
	public virtual void OnBackKey () {}
    public virtual void OnPauseKey() { }
	public virtual void OnAnyKeyPressed () {}
	public virtual void OnMapKey () {}
	public virtual void OnToggleMapKey(){ }
	public virtual void OnContinuousLeftTrigger () {}
	public virtual void OnContinuousRightTrigger () {}
	public virtual void OnCheatsKey () {}
}
