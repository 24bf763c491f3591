// Stand-in for the InControl input library: PlayerActionSet (a named group of actions, updated once per frame).
using System.Collections.Generic;

namespace InControl
{
	public abstract class PlayerActionSet
	{
		readonly List<PlayerAction> actions = new List<PlayerAction>();

		/// <summary>The kind of binding that last pressed one of this set's actions (None until one does).</summary>
		public BindingSourceType LastInputType { get; internal set; }

		public InputDevice ActiveDevice
		{
			get { return InputManager.ActiveDevice; }
		}

		protected PlayerActionSet()
		{
			InputManager.AttachPlayerActionSet(this);
		}

		protected PlayerAction CreatePlayerAction(string name)
		{
			PlayerAction action = new PlayerAction(name, this);
			actions.Add(action);
			return action;
		}

		/// <summary>-1 when the negative action is held, +1 for the positive one.</summary>
		protected PlayerOneAxisAction CreateOneAxisPlayerAction(PlayerAction negativeAction, PlayerAction positiveAction)
		{
			return new PlayerOneAxisAction(negativeAction, positiveAction);
		}

		internal void Update(float deltaTime)
		{
			for (int i = 0; i < actions.Count; i++)
			{
				actions[i].Update(deltaTime);
			}
		}
	}
}
