// Stand-in for the InControl input library: PlayerOneAxisAction (-1..1 from a negative and a positive action).
namespace InControl
{
	public class PlayerOneAxisAction
	{
		readonly PlayerAction negativeAction;
		readonly PlayerAction positiveAction;

		internal PlayerOneAxisAction(PlayerAction negativeAction, PlayerAction positiveAction)
		{
			this.negativeAction = negativeAction;
			this.positiveAction = positiveAction;
		}

		public float Value
		{
			get { return positiveAction.Value - negativeAction.Value; }
		}

		public float RawValue
		{
			get { return positiveAction.RawValue - negativeAction.RawValue; }
		}

		public static implicit operator float(PlayerOneAxisAction action)
		{
			return action.Value;
		}
	}
}
