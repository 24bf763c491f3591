/*
 * Binds a component to a quest by serialized ID, resolved from the manager singleton in Start.
 */
using UnityEngine;

public class RandallQuestProcess : MonoBehaviour {

	//Properties
	[SerializeField] private int questID;	
	private RandallQuest processQuest;

	//Process Access
	public string QuestName
	{
		get {
			if (this.processQuest != null)
			{
				return this.processQuest.QuestName;
			}
			else
			{
				return "Undefined Quest";
			}
		}
	}

	// MonoBehaviours Methods
	protected virtual void Start ()
	{
		// Needs the manager's Awake to have run first; an unknown ID leaves the quest null.
		this.processQuest = RandallQuestManager.Instance.GetQuest(questID);
	}

    public RandallQuest GetQuest()
    {
        return this.processQuest;
    }
}
