/*
 * Dialog canvas that shows the speaker name and text, setting each label only when it is assigned;
 * accept advances the Dialoguer conversation.
 */
using UnityEngine;
using UnityEngine.UI;

public class RandallQuestDialogMenu : UICanvas {
	[SerializeField]
	private Text messageText;

    [SerializeField]
    private Text npcName;

    public void SetMessage(string name, string message) {
        if(npcName) {npcName.text = name;}
        if(messageText) {messageText.text = message;}
    }

    public override void OnAcceptKey () {
        Dialoguer.ContinueDialogue();
    }
}
