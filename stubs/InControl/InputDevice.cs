// Stand-in for the InControl input library: InputDevice (the null device "None" when no gamepad is attached, or a gamepad that the host attaches and moves).
using System.Collections.Generic;

namespace InControl
{
	public class InputDevice
	{
		readonly Dictionary<InputControlType, float> controls = new Dictionary<InputControlType, float>();

		public string Name { get; protected set; }

		public InputDevice(string name)
		{
			Name = name;
		}

		/// <summary>The host moves a control of this gamepad (0..1), as a player would.</summary>
		public void SetControl(InputControlType control, float value)
		{
			controls[control] = value;
		}

		internal float GetControl(InputControlType control)
		{
			float value;
			return controls.TryGetValue(control, out value) ? value : 0f;
		}
	}
}
