/*
 * Holds one quest's data and drives it through Available, Started, WaitingToComplete and
 * Completed, granting credits, rewards and cinematics along the way. A RandallQuestManager calls
 * InitializeQuest first; this must happen before CompleteQuest, because completion notifies the
 * manager. After every state change, UpdateDialogQuestState writes the state name to a Dialoguer
 * global string so dialog can branch on it. Subclasses hook in through the virtual OnQuestStarted,
 * OnCompleteObjectives, OnQuestCompleted, OnExternalQuestEnd and GiveRewards.
 */
using System.Collections.Generic;
using UnityEngine;


public class RandallQuest : MonoBehaviour {
	
	[Header ("Quest Data")]
	[SerializeField] protected int			questID;
	[SerializeField] protected string		questName;
	[SerializeField] protected string		questDescription;
	[Header ("Quest Logic Data")]
	[SerializeField] protected RandallQuestType	questType;
	[SerializeField] protected RandallQuestResolution questResolution;	
	/// <summary>
	/// Not serialized; it is set by OnInitializeQuest or LoadQuestState.
	/// </summary>
	protected RandallQuestState	questState;
	[SerializeField] protected bool canBeCompletedWithoutBeingStarted;
	[Header ("Reward Data")]
	[SerializeField] protected List <RandallQuestReward> OnCompletedRewards = new List <RandallQuestReward> ();	
	[SerializeField] private int questOnCompletedCredits;
	[SerializeField] private int questOnStartedCredits;
	[Header ("Cinematic Data")]
	[SerializeField] bool showStartCinematic;
	[SerializeField] CinematicType onStartCinematic;
	[SerializeField] bool showCompletedCinematic;
	[SerializeField] CinematicType onCompletedCinematic;
	[Header ("Dialog Data")]
	[SerializeField] int questDialogID;
	[SerializeField] int questDialogStateID;

	private RandallQuestManager randallQuestManager;

	// Properties
	public RandallQuestManager QuestManager
	{
		get { return this.randallQuestManager; }
	}
	
	public int QuestID
	{
		get { return this.questID; }
	}

	public string QuestName
	{
		get { return this.questName; }
	}
	
	public RandallQuestState QuestState
	{
		get { return this.questState; }
	}
	public int QuestDialogID
	{
		get { return this.questDialogID; }
	}
	
	public void InitializeQuest(RandallQuestManager QuestManager)
	{
		this.randallQuestManager = QuestManager;
		
		OnInitializeQuest ();
		
		UpdateDialogQuestState ();
	}
	
	/// <summary>
	/// Restores a saved state without running hooks, credits, rewards or cinematics.
	/// </summary>
	public void LoadQuestState (RandallQuestState newState)
	{
		this.questState = newState;
		UpdateDialogQuestState ();
	}
		
	protected virtual void OnInitializeQuest()
	{
		// The default overwrites the serialized questType with MainQuest and resets the state to
		// Available.
		this.questType = RandallQuestType.MainQuest;
		this.questState = RandallQuestState.Available;
	}
	
	protected void UpdateDialogQuestState()
	{
		// States not matched below publish Blocked.
		string questStateString = "Blocked";
		
		switch (this.questState)
		{
		case RandallQuestState.Available:
			questStateString = "Available";
			break;
		case RandallQuestState.Started:
			questStateString = "Started";
			break;
		case RandallQuestState.WaitingToComplete:
			questStateString = "WaitingToComplete";
			break;
		case RandallQuestState.Completed:
			questStateString = "Completed";
			break;
		}
		
		// questDialogStateID selects which Dialoguer global string holds the state name.
		Dialoguer.SetGlobalString(this.questDialogStateID, questStateString);
	}
	
	public void StartQuest()
	{
		// Calls in any other state do nothing, so repeated starts grant the credits only once.
		if (this.questState == RandallQuestState.Available)
		{
			// The hook runs before the state changes, so it still sees Available.
			OnQuestStarted ();
			
			if (questOnStartedCredits > 0)
            {
                GiveCreditsToPlayer ( questOnStartedCredits );
			}
			
			this.questState = RandallQuestState.Started;

			UpdateDialogQuestState ();

			if (showStartCinematic) {
				CinematicFrame.Instance.PlayCinematic (this.onStartCinematic);
			}
		}
	}
	
	public void CompleteObjectives()
	{
		// With canBeCompletedWithoutBeingStarted, objectives can be met straight from Available,
		// which skips StartQuest and its credits.
		if  (this.questState == RandallQuestState.Started || (canBeCompletedWithoutBeingStarted && this.questState == RandallQuestState.Available))
		{
			OnCompleteObjectives ();
			
			this.questState = RandallQuestState.WaitingToComplete;
			
			UpdateDialogQuestState ();

			// Instant quests chain straight into CompleteQuest; others wait for an explicit call.
			if ( this.questResolution == RandallQuestResolution.Instant )
            {
				CompleteQuest ();
			}
		}
	}
	
	public void CompleteQuest()
	{
		// Only WaitingToComplete advances, so rewards are given once.
		if  (this.questState == RandallQuestState.WaitingToComplete)
		{
			OnQuestCompleted ();
			
			if ( this.questOnCompletedCredits > 0 )
            {
                GiveCreditsToPlayer(this.questOnCompletedCredits);
			}
			
			GiveRewards ();
			
			questState = RandallQuestState.Completed;
			
			UpdateDialogQuestState ();
			
			// Other quests are told only after this one is marked Completed.
			QuestManager.NotifyQuestCompleted (this);

			if (showCompletedCinematic) {
				CinematicFrame.Instance.PlayCinematic (this.onCompletedCinematic);
			}
		}
	}

	
	// Quest notifications
	
	public virtual void OnExternalQuestEnd(RandallQuest OtherQuest)
	{
		
	}
	
	// Quest call backs
	
	protected virtual void OnQuestStarted()
	{
		
	}
	
	protected virtual void OnQuestCompleted()
	{
		
	}
	
	protected virtual void OnCompleteObjectives()
	{
		
	}
	
	// Quest Rewards
	
	protected void GiveCreditsToPlayer(int Credits)
	{
        // Adds to the current balance rather than replacing it.
        EncounterController.Instance.remunerationManager.setCredits(EncounterController.Instance.remunerationManager.Credits + Credits);
	}
	
	protected virtual void GiveRewards()
	{
		foreach(RandallQuestReward reward in OnCompletedRewards)
		{
			GiveReward(reward);
		}
	}
	
	protected void GiveReward(RandallQuestReward reward)
	{
		switch(reward)
		{
		case RandallQuestReward.StrengthBoost:
            EncounterController.Instance.remunerationManager.setForceBoost();
		break;
		case RandallQuestReward.QuarterLife:
            // A quarter reward gives one piece and a full reward gives four.
            EncounterController.Instance.remunerationManager.setHeartPiece(1);
		break;
		case RandallQuestReward.FullLife:
            EncounterController.Instance.remunerationManager.setHeartPiece(4);
		break;
		case RandallQuestReward.QuarterEnergy:
            EncounterController.Instance.remunerationManager.setMentalEnergyPiece(1);
		break;
		case RandallQuestReward.FullEnergy:
            EncounterController.Instance.remunerationManager.setMentalEnergyPiece(4);
		break;
		case RandallQuestReward.MentalRegenBoost:			
            EncounterController.Instance.remunerationManager.addMentalRegenerationBoost();
		break;		
		default:
		break;
		}
	}
}
