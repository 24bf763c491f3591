// Stand-in for the InControl input library: InputDevice (only the keyboard exists here; no gamepad is attached).
namespace InControl
{
	public class InputDevice
	{
		public string Name { get; protected set; }

		public InputDevice(string name)
		{
			Name = name;
		}
	}
}
