/*
 * Keeps one scene-persistent list of quests, initializes them, looks them up by ID and broadcasts
 * each completion to the others.
 */
using UnityEngine;
using System.Collections.Generic;

public class RandallQuestManager : MonoBehaviour
{
	private static RandallQuestManager smInstance = null;
	public static RandallQuestManager Instance
	{
		get { return smInstance; }
	}
	
	// Quest data
	
	[SerializeField] private List<RandallQuest> randallQuestList = new List<RandallQuest>();
	public List<RandallQuest> Quests
	{
		get { return randallQuestList; } 
	}
	
	
	
	// Initialization functions
	
	protected void Awake()
	{		
		// The first instance survives scene loads; later ones destroy their whole GameObject.
		if (smInstance == null)
		{
			smInstance = this;
			DontDestroyOnLoad(gameObject);
		}
		else
		{
			DestroyObject(gameObject);
		}
	}
	
	/// <summary>
	/// Must run before any quest completes, since completion reports back through this manager.
	/// </summary>
	public void InitializeQuests()
	{
		foreach(RandallQuest quest in this.randallQuestList)
		{
			quest.InitializeQuest(this);
		}
	}
		
	public void NotifyQuestCompleted(RandallQuest CompletedQuest)
	{
		foreach(RandallQuest quest in this.randallQuestList)
		{
			if (quest != CompletedQuest)
			{
				quest.OnExternalQuestEnd(CompletedQuest);
			}
		}
	}

	public RandallQuest GetQuest(int questID)
	{
		RandallQuest process = null;
		// A linear search that stops at the first matching ID and returns null when none matches.
		for (int i=0; i<this.randallQuestList.Count && process == null; ++i)
		{
			RandallQuest TestProcess = this.randallQuestList[i];
			if (TestProcess.QuestID == questID)
			{
				process = TestProcess;
			}
		}
		return process;
	}
}
