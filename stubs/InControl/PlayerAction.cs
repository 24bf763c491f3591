// Stand-in for the InControl input library: PlayerAction (bindings, value, pressed state and its per-frame edges).
using System.Collections.Generic;

namespace InControl
{
	public class PlayerAction
	{
		/// <summary>Seconds a press is held before the first repeat, then between repeats.</summary>
		public float FirstRepeatDelay = 0.8f;
		public float RepeatDelay = 0.1f;

		readonly List<BindingSource> bindings = new List<BindingSource>();
		bool state, lastState, wasRepeated, clearState;
		float repeatTimer;

		public string Name { get; private set; }
		public PlayerActionSet Owner { get; private set; }

		public PlayerAction(string name, PlayerActionSet owner)
		{
			Name = name;
			Owner = owner;
		}

		public float Value { get; private set; }
		public float RawValue { get; private set; }

		public bool IsPressed { get { return state; } }
		public bool WasPressed { get { return state && !lastState; } }
		public bool WasReleased { get { return !state && lastState; } }
		public bool WasRepeated { get { return wasRepeated; } }

		public void AddDefaultBinding(Key key)
		{
			AddDefaultBinding(new KeyBindingSource(key));
		}

		public void AddDefaultBinding(InputControlType control)
		{
			AddDefaultBinding(new DeviceBindingSource(control));
		}

		/// <summary>A binding the action already has is not added twice.</summary>
		public void AddDefaultBinding(BindingSource binding)
		{
			if (!bindings.Contains(binding))
			{
				bindings.Add(binding);
			}
		}

		/// <summary>
		/// Forgets the current state: no edge this frame, and a key still held does not count as a new press.
		/// </summary>
		public void ClearInputState()
		{
			state = lastState = wasRepeated = false;
			Value = RawValue = 0f;
			clearState = true;
		}

		internal void Update(float deltaTime)
		{
			float value = 0f;
			BindingSourceType source = BindingSourceType.None;
			for (int i = 0; i < bindings.Count; i++)
			{
				float v = bindings[i].GetValue(InputManager.ActiveDevice);
				if (v > value)
				{
					value = v;
					source = bindings[i].BindingSourceType;
				}
			}

			lastState = state;
			RawValue = Value = value;
			state = value > 0f;
			if (clearState)
			{
				lastState = state;
				clearState = false;
			}

			wasRepeated = false;
			if (state && !lastState)
			{
				repeatTimer = FirstRepeatDelay;
			}
			else if (state)
			{
				repeatTimer -= deltaTime;
				if (repeatTimer <= 0f)
				{
					wasRepeated = true;
					repeatTimer += RepeatDelay;
				}
			}

			if (state && source != BindingSourceType.None)
			{
				Owner.LastInputType = source;
			}
		}
	}
}
