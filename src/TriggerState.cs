/// <summary>
/// Trigger phases: entering, staying, and leaving, numbered 0 to 2.
/// </summary>
public enum TriggerState
{
	EnteringTrigger,
	StayingOnTrigger,
	LeavingTrigger
}
