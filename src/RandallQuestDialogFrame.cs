/*
 * Shows NPC conversations driven by Dialoguer events. ShowDialog records the NPC and starts a
 * dialogue. The start event freezes the player, pushes this frame and the dialog canvas, and hides
 * the info canvas; text events fill in the speaker and line, and message events start or complete
 * the NPC's quest. The end event is handled a tenth of a second later and undoes all of this. The
 * first instance persists across scene loads as the singleton, and later copies destroy
 * themselves.
 */
using UnityEngine;

public class RandallQuestDialogFrame : UIFrame {
    #region Singleton
    private static RandallQuestDialogFrame smInstance = null;

    public static RandallQuestDialogFrame Instance
    {
        get
        {
            return smInstance;
        }
    }
    #endregion

    private RandallQuestDialogInfo infoDialog;

    private RandallQuestDialogMenu dialogCanvas;

    [SerializeField]
    private UICanvas backgroundCanvas;

    private int currentDialogID;

    private NPCActor currentDialogNPC;

    private bool currentInfoDialog;

    private bool isShowingDialog;

    private bool isClosingDialog;

	protected override void Awake () {
        // Only the surviving instance runs base.Awake and subscribes to the events, so each
        // Dialoguer event is handled once.
        if(smInstance == null) {
            smInstance = this;
            DontDestroyOnLoad(gameObject);

            base.Awake();
            Dialoguer.events.onStarted += onDialogueStartHandler;
            Dialoguer.events.onEnded += onDialogueEndHandler;
            Dialoguer.events.onMessageEvent += onDialogueMessageHandler;
            Dialoguer.events.onWaitComplete += onDialogueWaitCopmleteHandler;
            Dialoguer.events.onTextPhase += onDialogueTextPhaseHandler;

            infoDialog = FindObjectOfType<RandallQuestDialogInfo>();

            dialogCanvas = FindObjectOfType<RandallQuestDialogMenu>();

            ToggleBackground(false);
            currentDialogID = -1;
            currentDialogNPC = null;
            isShowingDialog = false;
        } else {
            DestroyObject(gameObject);
        }
	}

    private void ToggleBackground(bool flag) {
        if (backgroundCanvas) {
            if (flag) {
                backgroundCanvas.ShowCanvas();
            } else {
                backgroundCanvas.HideCanvas();
            }
        }
    }

    public void ToggleDialogInfo(bool flag) {
        if(infoDialog) {
            if(flag) {
                infoDialog.ShowCanvas();
            } else {
                infoDialog.HideCanvas();
            }
        }
    }

    public void ShowDialog(int dialogID, NPCActor dialogNPC) {
        // Requests made while a dialogue is showing are dropped. The flag is cleared only by the
        // delayed end handler, so requests in that 0.1 second gap are dropped too.
        if (!isShowingDialog) {
            currentDialogID = dialogID;
            currentDialogNPC = dialogNPC;
            Dialoguer.StartDialogue(dialogID);
            isShowingDialog = true;
        }
    }

    #region DIALOGUE CALLBACKS
    private void onDialogueStartHandler() {
        EncounterController.Instance.SetPlayerStatus(false);
        UIFrameManager.Instance.PushFrame(this);

        ToggleBackground(true);
        if(infoDialog != null) {
            // Remembers whether the info canvas was visible so the end handler can restore that
            // state rather than always showing it.
            currentInfoDialog = infoDialog.IsShowingCanvas;
        } else {
            currentInfoDialog = false;
        }
        ToggleDialogInfo(false);

        if (dialogCanvas) {
            PushCanvas(dialogCanvas);
        }
    }

    private void onDialogueEndHandler() {
        // Repeated end events that arrive before the delayed call runs schedule it only once.
        if (!isClosingDialog) {
            isClosingDialog = true;
            // Invoke looks the method up by this string, so renaming onDialogueEndHandlerInternal
            // breaks closing.
            Invoke("onDialogueEndHandlerInternal", 0.1f);
        }
    }

    private void onDialogueEndHandlerInternal() {
        EncounterController.Instance.SetPlayerStatus(true);
        UIFrameManager.Instance.PopFrame(this);

        if (currentDialogNPC != null) {
            currentDialogNPC.StopNPCDialog();
        }
        currentDialogID = -1;
        currentDialogNPC = null;

        ToggleBackground(false);
        ToggleDialogInfo(currentInfoDialog);
        ClearFrame();
        isShowingDialog = false;
        isClosingDialog = false;
    }

    private void onDialogueWaitCopmleteHandler() {}

    private void onDialogueTextPhaseHandler(DialoguerTextData data)
    {
        if (dialogCanvas) {
            // With no NPC recorded, the name label is set to empty.
            string npcName = (currentDialogNPC != null) ? 
                currentDialogNPC.NpcName : string.Empty;
            dialogCanvas.SetMessage(npcName, data.text);
        }
    }

    private void onDialogueMessageHandler(string message, string metadata) {
        if(currentDialogNPC != null) {
            RandallQuest quest = currentDialogNPC.GetNPCQuest();
            if(quest) {
                // Only these two message strings act; other strings are ignored, as are all
                // messages when the NPC has no quest.
                if(message == "quest_start") {
                    quest.StartQuest();
                } else if(message == "quest_complete") {
                    quest.CompleteQuest();
                }
            }
        }
    }
    #endregion
}
