/// <summary>
/// Five quest states, from Blocked (the default 0) to Completed (4).
/// </summary>
public enum RandallQuestState
{
	Blocked,
	Available,
	Started,
	WaitingToComplete,
	Completed
}
