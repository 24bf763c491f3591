/*
 * Listener contract with Reset, and Listen, which returns a BindingSource for the given options
 * and device.
 */
using UnityEngine;

namespace InControl
{
	public interface BindingSourceListener
	{
		void Reset();

		BindingSource Listen(BindingListenOptions listenOptions, InputDevice device);
	}
}
