/*
 * Base for components that answer one parameterless Switch call, which each subclass implements.
 */
using UnityEngine;

public abstract class SwitchableBase : MonoBehaviour {

	public abstract void Switch();
}
