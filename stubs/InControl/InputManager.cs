// Stand-in for the InControl input library: InputManager (active device, per-frame update of every action set) and InControlManager.
using System.Collections.Generic;
using UnityEngine;

namespace InControl
{
	public static class InputManager
	{
		static readonly InputDevice none = new InputDevice("None");
		static readonly List<PlayerActionSet> actionSets = new List<PlayerActionSet>();
		static InputDevice gamepad;

		/// <summary>The attached gamepad, else the null device ("None": keys are not a device).</summary>
		public static InputDevice ActiveDevice
		{
			get { return gamepad ?? none; }
		}

		/// <summary>The host plugs a gamepad in (null unplugs it).</summary>
		public static void AttachDevice(InputDevice device)
		{
			gamepad = device;
		}

		internal static void AttachPlayerActionSet(PlayerActionSet set)
		{
			if (!actionSets.Contains(set))
			{
				actionSets.Add(set);
			}
		}

		/// <summary>
		/// Reads every binding and computes the pressed/released edges. The host's frame loop calls this once
		/// at the start of every frame, before any Update runs.
		/// </summary>
		public static void Update()
		{
			float dt = Time.unscaledDeltaTime;
			for (int i = 0; i < actionSets.Count; i++)
			{
				actionSets[i].Update(dt);
			}
		}
	}

	/// <summary>
	/// The scene component the library lives on. Updating is done by InputManager.Update, which the host calls
	/// each frame, so this component does no work of its own.
	/// </summary>
	public class InControlManager : MonoBehaviour
	{
	}
}
