// Stand-in for the InControl input library: InputControlType, the gamepad controls a binding names.
namespace InControl
{
	public enum InputControlType
	{
		None,
		LeftStickUp, LeftStickDown, LeftStickLeft, LeftStickRight,
		DPadUp, DPadDown, DPadLeft, DPadRight,
		Action1, Action2, Action3, Action4,
		LeftTrigger, RightTrigger, RightBumper, RightStickButton,
		Start, Select, Pause, Options, TouchPadTap
	}
}
