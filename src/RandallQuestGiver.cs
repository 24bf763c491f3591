/*
 * Starts this component's configured quest, if the manager found one.
 */
using UnityEngine;

public class RandallQuestGiver : RandallQuestProcess {
	
	public void StartQuest()
	{
		RandallQuest process = GetQuest();
		if (process)
		{
			process.StartQuest();
		}
	}
}
