/*
 * Single, scene-persistent frame that shows one tutorial canvas at a time. Awake keeps the first
 * instance, collects the TutorialMenu canvases present at that point, and destroys any later copy.
 * ShowTutorial pushes this frame onto UIFrameManager and the matching canvas onto itself, and
 * HideTutorial, reached through the accept key, pops both; isShowingTutorial keeps these calls
 * paired. getSprite maps a device name and a button to the sprite from the matching control
 * scheme.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TutorialFrame : UIFrame {

    private const string xbox = "XBox 360 Controller";
    private const string ps4 = "PlayStation 4 Controller";
    private const string pc = "Keyboard";

    private List<TutorialMenu> TutorialList;
    private bool isShowingTutorial;
    private float disableInputTime;

    public controlSchemeObject PS_graphics;
    public controlSchemeObject XBox_graphics;
    public controlSchemeObject Keyboard_graphics;

    private static TutorialFrame smInstance = null;
    /// <summary>
    /// Set by the first Awake; null before that.
    /// </summary>
    public static TutorialFrame Instance {
        get {
            return smInstance;
        }
    }

    public bool IsShowingTutorial {
        get { return isShowingTutorial; }
    }

    protected override void Awake() {
        if (smInstance == null) {
            smInstance = this;
            // Kept across scene loads; a copy in a later scene reaches the else branch and
            // destroys itself.
            DontDestroyOnLoad(gameObject);
            base.Awake();

            // Only tutorials present at this moment are listed; FindObjectsOfType skips inactive
            // objects, so FindTutorial will not find those later.
            TutorialMenu[] currentTutorials = FindObjectsOfType(typeof(TutorialMenu)) as TutorialMenu[];

            TutorialList = new List<TutorialMenu>();
            foreach (TutorialMenu tutorial in currentTutorials) {
                TutorialList.Add(tutorial);
            }
        }
        else {
            DestroyObject(gameObject);
        }
    }

    /// <summary>
    /// Shows the tutorial based on the tutorial type
    /// </summary>
    public void ShowTutorial(TutorialType type, bool forMap = false, float xPos = 0, float yPos = 0) {
        // A call while a tutorial is open is ignored, so tutorials never stack.
        if (isShowingTutorial == false) {
            UIFrameManager.Instance.PushFrame(this);

            TutorialMenu tutorial = FindTutorial(type);
            // The frame is pushed and marked as showing even when no canvas matches the type, so
            // an accept key is still needed to pop it.
            if (forMap && tutorial) {
                tutorial.SetYouAreHereImage(xPos, yPos);
            }
            if (tutorial) {
                PushCanvas(tutorial);
            }
            _CanHandleInputs = true;
            isShowingTutorial = true;

            // One second, counted down in Update only while a tutorial is showing.
            disableInputTime = 1;
        }
    }

    public void HideTutorial() {
        if (isShowingTutorial == true) {
            UIFrameManager.Instance.PopFrame(this);
            PopCanvas();
            _CanHandleInputs = false;
            isShowingTutorial = false;
        }
    }

    protected override void Update() {
        base.Update();
        // Holding M asks for the dash tutorial every frame; the showing guard makes only the first
        // call count.
        if (Input.GetKey(KeyCode.M)) {
            // PERMANENTE, MOSTRAR CONTROLE DEL DASH
            Instance.ShowTutorial(TutorialType.Tutorial_Dash);
        }
        if (isShowingTutorial && disableInputTime > 0f) {
            disableInputTime -= Time.deltaTime;
        }
    }

    public override void OnAcceptKey() {
        // Any accept press closes the open tutorial.
        HideTutorial();
    }

    private TutorialMenu FindTutorial(TutorialType Type) {
        TutorialMenu result = null;

        // The result check in the loop condition stops at the first canvas of that type.
        for (int i = 0; i < TutorialList.Count && result == null; i++) {
            TutorialMenu tutorial = TutorialList[i];
            if (tutorial.Type == Type) {
                result = tutorial;
            }
        }

        return result;
    }

    public Sprite getSprite(string source, buttonType graphicToSet) {
        // default
        controlSchemeObject selectedControlScheme = Keyboard_graphics;

        // Xbox and any unrecognised device name use the Xbox graphics; "None" keeps the keyboard
        // default.
        switch (source) {
            case xbox:
            default:
                selectedControlScheme = XBox_graphics;
                break;
            case ps4:
                selectedControlScheme = PS_graphics;
                break;
            case pc:
                selectedControlScheme = Keyboard_graphics;
                break;
            case "None":
                break;
        }

        // Button types without a case below get the special button sprite.
        Sprite graphicResult = selectedControlScheme.specialButton;

        // now set required graphic
        switch (graphicToSet) {
            case buttonType.attack_button:
                graphicResult = selectedControlScheme.attackButton;
                break;
            case buttonType.jump_button:
                graphicResult = selectedControlScheme.jumpButton;
                break;
            case buttonType.grab_button:
                graphicResult = selectedControlScheme.grabButton;
                break;
            case buttonType.special_button:
                graphicResult = selectedControlScheme.specialButton;
                break;
            case buttonType.ledgegrab_button:
                graphicResult = selectedControlScheme.ledgeGrabButton;
                break;
            case buttonType.dash_button:
                graphicResult = selectedControlScheme.dashButton;
                break;
            case buttonType.posession_button:
                graphicResult = selectedControlScheme.posessionButton;
                break;
            case buttonType.movement_up:
                graphicResult = selectedControlScheme.movementUpButton;
                break;
            case buttonType.movement_down:
                graphicResult = selectedControlScheme.movementDownButton;
                break;
            case buttonType.movement_left:
                graphicResult = selectedControlScheme.movementLeftButton;
                break;
            case buttonType.movement_right:
                graphicResult = selectedControlScheme.movementRightButton;
                break;
            case buttonType.menu_exit:
                graphicResult = selectedControlScheme.menuExitButton;
                break;
            case buttonType.menu_accept:
                graphicResult = selectedControlScheme.menuAcceptButton;
                break;
        }

        return graphicResult;
    }

}
