/*
 * Binding source kinds: none, device, key, mouse, or unknown device, numbered 0 to 4.
 */
namespace InControl
{
	public enum BindingSourceType
	{
		None,
		DeviceBindingSource,
		KeyBindingSource,
		MouseBindingSource,
		UnknownDeviceBindingSource
	}
}
