// Stand-in for the InControl input library: binding sources (a keyboard key read from the engine's input, a gamepad control).
using UnityEngine;

namespace InControl
{
	public abstract class BindingSource
	{
		public abstract string Name { get; }

		public abstract BindingSourceType BindingSourceType { get; }

		/// <summary>0..1 for the device given.</summary>
		public abstract float GetValue(InputDevice device);

		public override bool Equals(object other)
		{
			BindingSource b = other as BindingSource;
			return b != null && b.BindingSourceType == BindingSourceType && b.Name == Name;
		}

		public override int GetHashCode()
		{
			return Name.GetHashCode() ^ (int)BindingSourceType;
		}
	}

	public class KeyBindingSource : BindingSource
	{
		public readonly Key Key;

		public KeyBindingSource(Key key)
		{
			Key = key;
		}

		public override string Name { get { return Key.ToString(); } }

		public override BindingSourceType BindingSourceType { get { return BindingSourceType.KeyBindingSource; } }

		public override float GetValue(InputDevice device)
		{
			return Input.GetKey(KeyMap.ToKeyCode(Key)) ? 1f : 0f;
		}
	}

	/// <summary>A gamepad control, read from the device given (the keyboard has none).</summary>
	public class DeviceBindingSource : BindingSource
	{
		public readonly InputControlType Control;

		public DeviceBindingSource(InputControlType control)
		{
			Control = control;
		}

		public override string Name { get { return Control.ToString(); } }

		public override BindingSourceType BindingSourceType { get { return BindingSourceType.DeviceBindingSource; } }

		public override float GetValue(InputDevice device)
		{
			return device.GetControl(Control);
		}
	}

	public class BindingListenOptions
	{
	}
}
