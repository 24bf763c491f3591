/*
 * Lets the player talk to an NPC through a trigger volume. When the collider named RandallCC
 * enters and a dialog exists, the dialog prompt is shown; pressing Jump inside opens the dialog
 * and the talking animation, and leaving hides the prompt. The dialog comes from the linked quest
 * when it has one, otherwise from npcDialogID.
 */
using UnityEngine;

[RequireComponent(typeof(BoxCollider))]
public class NPCActor : MonoBehaviour
{
	// storyline
		[SerializeField] protected int npcDialogID = -1;
		[SerializeField] protected NPCAnimation animator;
		[SerializeField] private int npcQuestID = -1;
		[SerializeField] private string npcName;
	protected BoxCollider triggerCollider;

	private GameObject randallObject;
	private bool isShowingDialog;
	protected RandallQuest npcQuest;

	public bool IsInDialog {
		get {return isShowingDialog;}
	}

	public string NpcName {
		get {return npcName;}
	}

	protected void Awake()
	{
		triggerCollider = gameObject.GetComponent<BoxCollider>();
		// Forced to be a trigger, so the player passes through it and only the trigger callbacks
		// fire.
		triggerCollider.isTrigger = true;
		randallObject = null;
		isShowingDialog = false;
	}

	protected virtual void Start()
	{
		if (npcQuestID >= 0) {
			npcQuest = RandallQuestManager.Instance.GetQuest(npcQuestID);
		}
	}

	protected void OnTriggerEnter(Collider col)
	{
		int dialogID = GetDialogID();
		if (dialogID != -1 && randallObject == null && col.name == "RandallCC") {
			// start dialog
			randallObject = col.gameObject;
			RandallQuestDialogFrame.Instance.ToggleDialogInfo(true);
		}
	}

	protected void OnTriggerExit(Collider col)
	{
		if (col.name == "RandallCC") {
			// stop dialog
			randallObject = null;
			RandallQuestDialogFrame.Instance.ToggleDialogInfo(false);
		}
	}

	protected void Update()
	{
		// isShowingDialog blocks reopening while a dialog is shown; only StopNPCDialog clears it.
		if (randallObject != null
		    && RandallInputManager.Instance.CharacterActions.Jump.WasPressed
		    && !isShowingDialog) {

			StartNPCDialogue();
		}
	}

	private void StartNPCDialogue()
	{
		int dialogID = GetDialogID();
		if (dialogID != -1) {
			isShowingDialog = true;
			RandallQuestDialogFrame.Instance.ShowDialog(dialogID, this);
			animator.StartDialogue();
		}
	}

	public void StopNPCDialog()
	{
		isShowingDialog = false;
		animator.StopDialogue();
	}

	/// <summary>
	/// -1 means no dialog. The quest dialog wins, otherwise the default is used, and when both are
	/// -1 no prompt or dialog is shown.
	/// </summary>
	protected int GetDialogID()
	{
		int dialogID = -1;
		
		// During quests, override any other dialog
		if (npcQuest != null) {
			dialogID = npcQuest.QuestDialogID;
		}

		// Fall back to the default dialog
		if (dialogID == -1) {
			dialogID = npcDialogID;
		}

		return dialogID;
	}
	
	public RandallQuest GetNPCQuest() {
		return npcQuest;
	}
}
