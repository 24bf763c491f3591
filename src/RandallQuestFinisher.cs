/*
 * Completes the objectives of this component's configured quest, if one was found.
 */
using UnityEngine;

public class RandallQuestFinisher : RandallQuestProcess {
	
	public virtual void CompleteQuestObjectives ()
	{
		RandallQuest process = GetQuest();
		if (process)
		{
			process.CompleteObjectives();
		}
	}
}
