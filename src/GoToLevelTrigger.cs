/*
 * Exit point that, once the player stands in it and presses Jab, fades the screen, saves, waits
 * for the music to settle and then loads another level or the main menu. Entering starts
 * waitForInput, which shows the prompt and polls the button every fixed update. processAction
 * checks the destination and hands off to timeFadeToBlack. A door that needs a key stays inactive
 * until the key is owned, and _processingAction keeps a second press or leaving the trigger from
 * interrupting a transition already running.
 */
using UnityEngine;
using System.Collections;

public class GoToLevelTrigger : ConversationBase
{
	public const string DIALOG_KEY		= "A key is required.";
	public const string DIALOG_UNLOCK	= "Door unlocked.";

    public bool CargarMenuPrincipal;
	public DialogProperties DialogError;
	public DialogProperties DialogSuccess;
	public DialogProperties DialogInfo;

	public DialogController dialogError;
	public DialogController dialogSuccess;
	public DialogController dialogInfo;

	public float timeOnScreen = 4f;
	public string levelInfo = string.Empty;

	public Transform dialogPos;

	public bool needKey;
	public RandallCharItems keyRequired;
    public bool activo = true;

    public GameObject InputSprite;

    public int levelId = -1;
    public int spawnPointId = -1;
    public int roomId;

    public float secondsFade;

    private bool randallInside;
    private bool _processingAction;

    // Use this for initialization
    void Start()
    {
		// The door is locked at load time when the key isn't owned yet; a later Jab press can
		// unlock it.
		if (needKey && !RandallGame.Instance.CharData.HasItem(keyRequired))
        {
            activo = false;
        }
    }

	protected void OnTriggerEnter(Collider other)
	{
		// Only non-enemy characters react; enemies passing through are ignored.
		randallCharacterController aux = other.gameObject.GetComponentInChildren<randallCharacterController>();
		if (aux != null)
		{
			if (!aux.ThisIsAnEnemy)
			{
				// Hides any error or success message before showing this exit's info text.
				closeOtherDialogs(WorldMessageController.MessageType.Info);
				WorldMessageController.ShowMessage(dialogPos.position, levelInfo, WorldMessageController.MessageType.Info, timeOnScreen);
                randallInside = true;
                StartCoroutine(waitForInput(other));
			}
		}
	}

    void OnTriggerExit(Collider other)
    {
		// Once a transition has started, leaving the trigger must not stop the fade coroutine.
		if (_processingAction) { return; }

        randallCharacterController aux = other.gameObject.GetComponentInChildren<randallCharacterController>();
        if (aux != null)
        {
            if (!aux.ThisIsAnEnemy)
            {
                randallInside = false;
                if (InputSprite.activeInHierarchy)
                {
                    InputSprite.SetActive(false);
                }
                // Stops waitForInput, along with any other coroutine on this component, when the
                // player leaves.
                StopAllCoroutines();
            }
        }
    }

    public IEnumerator waitForInput(Collider other)
    {
        InputSprite.SetActive(true);
        while (true)
        {
            if (RandallInputManager.Instance.CharacterActions.Jab.WasPressed)
			{
				// On an active door the transition starts only once; the flag is cleared by
				// processAction on failure or by timeFadeToBlack at the end.
				if (activo && !_processingAction)
				{
					_processingAction = true;
					processAction(other);
				}
				else if(needKey)
				{
					// On an inactive door that needs a key, owning the key now unlocks it so the
					// next press goes through; otherwise the key message is shown.
					if(RandallGame.Instance.CharData.HasItem(keyRequired))
					{
						activo = true;
						WorldMessageController.ShowMessage(dialogPos.position, DIALOG_UNLOCK, WorldMessageController.MessageType.Success, 2f);
						closeOtherDialogs(WorldMessageController.MessageType.Success);
					}
					else
					{
						WorldMessageController.ShowMessage(dialogPos.position, DIALOG_KEY, WorldMessageController.MessageType.Error, timeOnScreen);
						closeOtherDialogs(WorldMessageController.MessageType.Error);
					}
				}
            }

            // Set false by OnTriggerExit; this ends the loop and hides the prompt.
            if (randallInside == false)
            {
                InputSprite.SetActive(false);
                break;
            }
            yield return new WaitForFixedUpdate();
        }
    }

	private void closeOtherDialogs(WorldMessageController.MessageType messageType)
	{
		// Hides every message type except the one passed in.
		if(messageType != WorldMessageController.MessageType.Error)
		{
			WorldMessageController.HideMessage(WorldMessageController.MessageType.Error);
		}
		if(messageType != WorldMessageController.MessageType.Success)
		{
			WorldMessageController.HideMessage(WorldMessageController.MessageType.Success);
		}
		if(messageType != WorldMessageController.MessageType.Info)
		{
			WorldMessageController.HideMessage(WorldMessageController.MessageType.Info);
		}
	}
	
    public void processAction(Collider other)
    {
        // -1 is the unset default for both ids; the flag is cleared so the player can try again.
        if (levelId == -1 || spawnPointId == -1)
        {
			_processingAction = false;
            return;
        }

        if (RandallGame.Instance == null)
        {
			_processingAction = false;
            return;
        }

        randallCharacterController aux = other.gameObject.GetComponentInChildren<randallCharacterController>();
        if (aux != null)
        {
            if (!aux.ThisIsAnEnemy)
            {
                psai.net.PsaiCore.Instance.StopMusic(false);
                // Takes input away from the player for the rest of the transition.
                aux.PLAYERCONTROLLED = false;
                aux.IObj.GetInputFromDevice = false;
                aux.IObj.ResetController();

                StartCoroutine("timeFadeToBlack");                
            }
            else
                _processingAction = false;
        }
    }

    IEnumerator timeFadeToBlack()
    {
        // Zeroes horizontal input so the character does not keep walking during the fade.
        EncounterController.Instance.ThePlayerController.IObj.HorizontalAxisValue = 0.0f;
        EncounterController.Instance.ThePlayerController.IObj.ResetController();

        BlackScreenController.Instance.StartCoroutine("fadeToBlackScreen", secondsFade);
        float seconds = 0;
        while (true)
        {
            if (seconds >= secondsFade)
                break;

            // The wait lasts secondsFade but never more than 5 seconds: with secondsFade 8 the
            // code moves on at 5.
            if (seconds >= 5f)
                break;

            yield return new WaitForFixedUpdate();
            seconds += Time.fixedDeltaTime;
        }

        RandallGame.Instance.SaveGame(levelId, spawnPointId, roomId);


        // Polls every 0.1 s until RandallGame reports that the save has finished.
        while (RandallGame.Instance.IsSaving)
        {
            yield return new WaitForSeconds(0.1f);
        }

        yield return new WaitForSeconds(0.5f);


        seconds = 0;
        while (true)
        {
            psai.net.PsaiState currentState = psai.net.PsaiCore.Instance.GetPsaiInfo().psaiState;
            float currentIntensity = psai.net.PsaiCore.Instance.GetSegmentInfo(psai.net.PsaiCore.Instance.GetCurrentSegmentId()).intensity;
            
            // Continues once the current music segment's intensity reaches 0 or after about 2
            // seconds, whichever comes first.
            if (currentIntensity == 0 || seconds >= 2)
            { 
                break;
            }

            yield return new WaitForFixedUpdate();
            seconds += Time.fixedDeltaTime;
        }

        if(CargarMenuPrincipal)
            RandallGame.Instance.GoToMainMenu();
        else
            RandallGame.Instance.TravelToLevel(levelId, spawnPointId, roomId);

        _processingAction = false;
    }
}
