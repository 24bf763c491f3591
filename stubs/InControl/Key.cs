// Stand-in for the InControl input library: Key, the keyboard keys a binding names, and their engine KeyCode.
using UnityEngine;

namespace InControl
{
	public enum Key
	{
		None,
		A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		Return, PadEnter, Space, Escape, Backspace, Tab,
		LeftArrow, RightArrow, UpArrow, DownArrow
	}

	internal static class KeyMap
	{
		public static KeyCode ToKeyCode(Key key)
		{
			switch (key)
			{
				case Key.Return: return KeyCode.Return;
				case Key.PadEnter: return KeyCode.KeypadEnter;
				case Key.Space: return KeyCode.Space;
				case Key.Escape: return KeyCode.Escape;
				case Key.Backspace: return KeyCode.Backspace;
				case Key.Tab: return KeyCode.Tab;
				case Key.LeftArrow: return KeyCode.LeftArrow;
				case Key.RightArrow: return KeyCode.RightArrow;
				case Key.UpArrow: return KeyCode.UpArrow;
				case Key.DownArrow: return KeyCode.DownArrow;
				case Key.None: return KeyCode.None;
			}
			// Letters have the same name in both.
			return (KeyCode)System.Enum.Parse(typeof(KeyCode), key.ToString());
		}
	}
}
