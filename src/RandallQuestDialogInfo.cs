/*
 * Canvas that the quest dialog frame finds, hides and restores.
 */
using UnityEngine;

public class RandallQuestDialogInfo : UICanvas {
}
