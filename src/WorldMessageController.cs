/*
 * Gives static access to three message objects, one each for errors, successes and information.
 * Start stores them in a static list in enum order, and the static methods pick one by type and
 * show or hide it. There is one object per type, so a new message of a type replaces the one on
 * screen and restarts its timer.
 */
using UnityEngine;
using System.Collections.Generic;


public class WorldMessageController : MonoBehaviour 
{
    public enum MessageType { Error, Success, Info }

	public WorldMessage worldMessageError;
	public WorldMessage worldMessageSuccess;
	public WorldMessage worldMessageInfo;
	/// <summary>
	/// This list is shared across instances and filled only in Start, so calls made before then
	/// find it null.
	/// </summary>
	public static List<WorldMessage> worldMessagesStatic;

    void Start()
    {
        worldMessagesStatic = new List<WorldMessage>();
        worldMessagesStatic.Add(worldMessageError);
		worldMessagesStatic.Add(worldMessageSuccess);
		worldMessagesStatic.Add(worldMessageInfo);
    }

    public static void ShowMessage(Vector3 messagePosition, string messageText, MessageType messageType, float timeOnScreen)
    {
        switch (messageType)
        {
            case MessageType.Error:
                worldMessagesStatic[0].ShowMessage(messagePosition, messageText, timeOnScreen);
                break;
            case MessageType.Success:
                worldMessagesStatic[1].ShowMessage(messagePosition, messageText, timeOnScreen);
                break;
            case MessageType.Info:
                worldMessagesStatic[2].ShowMessage(messagePosition, messageText, timeOnScreen);
                break;
        }

    }

    public static void HideMessage(MessageType messageType)
    {
        switch (messageType)
        {
			case MessageType.Error:
                worldMessagesStatic[0].HideMessage();
                break;
            case MessageType.Success:
                worldMessagesStatic[1].HideMessage();
                break;
            case MessageType.Info:
                worldMessagesStatic[2].HideMessage();
                break;
        }
    }
}
