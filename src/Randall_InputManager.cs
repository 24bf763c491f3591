/*
 * Lazily creates one input manager. On first access, Instance spawns a persistent GameObject
 * holding InControl's InControlManager, then builds a character action set and a UI action set
 * with default keyboard and controller bindings. Callers read the sets through CharacterActions
 * and UIActions, and the current controller through ActiveDevice, which forwards to InControl's
 * InputManager. MyUIActions creates its seven named actions in its constructor, before any
 * bindings are added. Several inputs feed more than one action in a set, such as Space for both
 * Accept and ToggleMap.
 */
using UnityEngine;
using System.Linq;
using InControl;
using System;


public class RandallInputManager
{
    /// <summary>
    /// Private, so construction only happens through Instance. DontDestroyOnLoad keeps the
    /// InControl GameObject across scene changes.
    /// </summary>
    private RandallInputManager()
    {
        GameObject go = new GameObject();
        go.name = "InControl Manager";
        GameObject.DontDestroyOnLoad(go);
        incontrolManager = go.AddComponent<InControlManager>();
    }


    #region Singleton
    private static RandallInputManager smInstance = null;
    public static RandallInputManager Instance
    {
        get
        {
            // The character actions and then the UI actions are configured right after
            // construction, so the first read of Instance returns a manager with both sets bound.
            if (smInstance == null)
            {
                smInstance = new RandallInputManager();
                smInstance.ConfigureCharacterActions();
                smInstance.ConfigureUIActions();
            }

            return smInstance;
        }
    }
    #endregion
    #region Actions
    #region Public Access
    public MyUIActions UIActions
    {
        get
        {
            return _uiActions;
        }
    }

    public MyCharacterActions CharacterActions
    {
        get
        {
            return _characterActions;
        }
    }
    #endregion

    private MyUIActions _uiActions;
    private MyCharacterActions _characterActions;

    #endregion
    #region Devices
    private InControlManager incontrolManager;

    /// <summary>
    /// Nothing is stored here; the value is whatever device InControl currently reports as active.
    /// </summary>
    public InputDevice ActiveDevice
    {
        get
        {
            return InputManager.ActiveDevice;
        }
    }
    #endregion
    #region UI
    /// <summary>
    /// Keys are parsed from their names with Enum.Parse, which throws for a name that isn't an
    /// InControl Key member. Return and PadEnter raise both Main and Accept, Options raises Main
    /// and Back, and Space raises Accept and ToggleMap.
    /// </summary>
    private void ConfigureUIActions()
    {
        _uiActions = new MyUIActions();

        _uiActions.Main.AddDefaultBinding((InControl.Key)Enum.Parse(typeof(Key), "Return"));
        _uiActions.Main.AddDefaultBinding((InControl.Key)Enum.Parse(typeof(Key), "PadEnter"));
        _uiActions.Main.AddDefaultBinding(InputControlType.Start);
        _uiActions.Main.AddDefaultBinding(InputControlType.Options);

        _uiActions.Accept.AddDefaultBinding((InControl.Key)Enum.Parse(typeof(Key), "Return"));
        _uiActions.Accept.AddDefaultBinding((InControl.Key)Enum.Parse(typeof(Key), "Space"));
        _uiActions.Accept.AddDefaultBinding((InControl.Key)Enum.Parse(typeof(Key), "PadEnter"));
        _uiActions.Accept.AddDefaultBinding(InputControlType.Action1);

        _uiActions.Back.AddDefaultBinding((InControl.Key)Enum.Parse(typeof(Key), "Escape"));
        _uiActions.Back.AddDefaultBinding((InControl.Key)Enum.Parse(typeof(Key), "Backspace"));
        _uiActions.Back.AddDefaultBinding(InputControlType.Action2);
        _uiActions.Back.AddDefaultBinding(InputControlType.Pause);
        _uiActions.Back.AddDefaultBinding(InputControlType.Options);

        _uiActions.ToggleMap.AddDefaultBinding((InControl.Key)Enum.Parse(typeof(Key), "Space"));
        _uiActions.ToggleMap.AddDefaultBinding(InputControlType.Action4);

        _uiActions.LeftTrigger.AddDefaultBinding((InControl.Key)Enum.Parse(typeof(Key), "Q"));
        _uiActions.LeftTrigger.AddDefaultBinding(InputControlType.LeftTrigger);

        _uiActions.RightTrigger.AddDefaultBinding((InControl.Key)Enum.Parse(typeof(Key), "E"));
        _uiActions.RightTrigger.AddDefaultBinding(InputControlType.RightTrigger);

        _uiActions.Cheats.AddDefaultBinding((InControl.Key)Enum.Parse(typeof(Key), "K"));
        _uiActions.Cheats.AddDefaultBinding(InputControlType.RightStickButton);
    }
    #endregion

    #region Character
    /// <summary>
    /// Wraps Enum.Parse for the arrow-key bindings; the match is case-sensitive, and an unknown
    /// name throws.
    /// </summary>
    static private Key keyByString(string keyName)
    {
        Key key = (Key)Enum.Parse(typeof(Key), keyName);
        return key;
    }

    /// <summary>
    /// Menu and movement actions share the arrow keys and D-pad, so one left press raises both
    /// LeftMenu and Left; only movement also listens to the left stick. Fire1 and Dash use the
    /// right and left triggers, the same controls bound to the UI set's RightTrigger and
    /// LeftTrigger. Escape, Pause, Options and Start all raise pauseAction.
    /// </summary>
    private void ConfigureCharacterActions()
    {
        _characterActions = new MyCharacterActions();

        _characterActions.LeftMenu.AddDefaultBinding(RandallInputManager.keyByString("LeftArrow"));
        _characterActions.LeftMenu.AddDefaultBinding(InputControlType.DPadLeft);
        _characterActions.RightMenu.AddDefaultBinding(RandallInputManager.keyByString("RightArrow"));
        _characterActions.RightMenu.AddDefaultBinding(InputControlType.DPadRight);
        _characterActions.DownMenu.AddDefaultBinding(RandallInputManager.keyByString("DownArrow"));
        _characterActions.DownMenu.AddDefaultBinding(InputControlType.DPadDown);
        _characterActions.UpMenu.AddDefaultBinding(RandallInputManager.keyByString("UpArrow"));
        _characterActions.UpMenu.AddDefaultBinding(InputControlType.DPadUp);

        _characterActions.Left.AddDefaultBinding(RandallInputManager.keyByString("LeftArrow"));
        _characterActions.Left.AddDefaultBinding(InputControlType.DPadLeft);
        _characterActions.Left.AddDefaultBinding(InputControlType.LeftStickLeft);
        _characterActions.Right.AddDefaultBinding(RandallInputManager.keyByString("RightArrow"));
        _characterActions.Right.AddDefaultBinding(InputControlType.DPadRight);
        _characterActions.Right.AddDefaultBinding(InputControlType.LeftStickRight);
        _characterActions.Down.AddDefaultBinding(RandallInputManager.keyByString("DownArrow"));
        _characterActions.Down.AddDefaultBinding(InputControlType.DPadDown);
        _characterActions.Down.AddDefaultBinding(InputControlType.LeftStickDown);
        _characterActions.Up.AddDefaultBinding(RandallInputManager.keyByString("UpArrow"));
        _characterActions.Up.AddDefaultBinding(InputControlType.DPadUp);
        _characterActions.Up.AddDefaultBinding(InputControlType.LeftStickUp);
               

        _characterActions.Fire1.AddDefaultBinding((InControl.Key)Enum.Parse(typeof(Key), "Z"));
        _characterActions.Fire1.AddDefaultBinding(InputControlType.RightTrigger);
        _characterActions.Dash.AddDefaultBinding((InControl.Key)Enum.Parse(typeof(Key), "X"));
		_characterActions.Dash.AddDefaultBinding(InputControlType.LeftTrigger);
		_characterActions.Jump.AddDefaultBinding((InControl.Key)Enum.Parse(typeof(Key), "Space"));
        _characterActions.Jump.AddDefaultBinding(InputControlType.Action1);
        _characterActions.Jab.AddDefaultBinding((InControl.Key)Enum.Parse(typeof(Key), "C"));
        _characterActions.Jab.AddDefaultBinding(InputControlType.Action3);
        _characterActions.super.AddDefaultBinding((InControl.Key)Enum.Parse(typeof(Key), "D"));
        _characterActions.super.AddDefaultBinding(InputControlType.Action2);
		_characterActions.Grab.AddDefaultBinding((InControl.Key)Enum.Parse(typeof(Key), "F"));
        _characterActions.Grab.AddDefaultBinding(InputControlType.Action4);
        _characterActions.posesion.AddDefaultBinding((InControl.Key)Enum.Parse(typeof(Key), "S"));
        _characterActions.posesion.AddDefaultBinding(InputControlType.RightBumper);

        _characterActions.pauseAction.AddDefaultBinding((InControl.Key)Enum.Parse(typeof(Key), "P"));
        _characterActions.pauseAction.AddDefaultBinding((InControl.Key)Enum.Parse(typeof(Key), "Escape"));
        _characterActions.pauseAction.AddDefaultBinding(InputControlType.Pause);
        _characterActions.pauseAction.AddDefaultBinding(InputControlType.Options);
        _characterActions.pauseAction.AddDefaultBinding(InputControlType.Start);
        
        // Opens the map from Tab, Select or a touch-pad tap; the UI set's ToggleMap uses Space and
        // Action4 instead.
        _characterActions.mapAction.AddDefaultBinding((InControl.Key)Enum.Parse(typeof(Key), "Tab"));
        _characterActions.mapAction.AddDefaultBinding(InputControlType.Select);
        _characterActions.mapAction.AddDefaultBinding(InputControlType.TouchPadTap);
    }

    #endregion
}


/// <summary>
/// Each action is created by display name through PlayerActionSet.CreatePlayerAction in the
/// constructor. The fields are null until then, and RandallInputManager adds the default bindings
/// afterwards.
/// </summary>
public class MyUIActions : PlayerActionSet
{
    public PlayerAction Main;
    public PlayerAction Accept;
    public PlayerAction Back;
    public PlayerAction ToggleMap;
    public PlayerAction LeftTrigger;
    public PlayerAction RightTrigger;
    public PlayerAction Cheats;

    public MyUIActions()
    {
        Main = CreatePlayerAction("Main");
        Accept = CreatePlayerAction("Accept");
        Back = CreatePlayerAction("Back");
        ToggleMap = CreatePlayerAction("Toggle Map");
        LeftTrigger = CreatePlayerAction("Left Trigger");
        RightTrigger = CreatePlayerAction("Right Trigger");
        Cheats = CreatePlayerAction("Cheats");
    }
}
