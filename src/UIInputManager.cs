/*
 * Polls RandallInputManager every frame and turns its actions into calls on the current Frame.
 * Buttons map to single handlers, triggers are kept as held flags, and HandleAxis merges menu keys
 * and the analog stick into single steps and continuous moves. The previous stick reading is kept,
 * so a held stick gives one step and then continuous calls.
 */
using UnityEngine;

public class UIInputManager : MonoBehaviour 
{
	/// <summary>
	/// Snapped axes are only -1, 0 or 1, so passing 0.8 means a full push in that direction.
	/// </summary>
	private const float InputSingleMoveSensibility = 0.8f;
	private const float InputContinuousMoveSensibility = 0.1f;

	/// <summary>
	/// Previous snapped stick values, stored as ±2 for a full push so the next frame can tell a
	/// fresh push from a held one.
	/// </summary>
	private Vector2 lastInput;
	private bool leftTriggerPressed;
	private bool rightTriggerPressed;

	public UIFrame Frame { get; set; }
	
    /// <summary>
    /// Set to ±1.6 when a menu key steps. The next fresh stick push in that direction is swallowed
    /// and resets it to 0, so a key press and a matching stick push do not step twice.
    /// </summary>
    private Vector2 keyMove = Vector2.zero;

	private bool EnterKeyDown {
		get {
			if (RandallInputManager.Instance.UIActions.Main.WasPressed) {
				return true;
			}
			return false;
		}
	}

	private bool AcceptKeyDown {
		get {
			if (RandallInputManager.Instance.UIActions.Accept.WasPressed) {
				return true;
			}
			return false;
		}
	}

	private bool BackKeyDown {
		get {
			if (RandallInputManager.Instance.UIActions.Back.WasPressed) {
				Debug.Log ("Back key: " + RandallInputManager.Instance.UIActions.Back.WasPressed);
				return true;
			}
			return false;
		}
	}

	private bool UpKeyDown {
		get {
			if (RandallInputManager.Instance.CharacterActions.UpMenu.WasPressed) {
				return true;
			}
			return false;
		}
	}

	private bool UpKeyDownContinuous {
		get {
			if (RandallInputManager.Instance.CharacterActions.UpMenu.WasRepeated) {
				return true;
			}
			return false;
		}
	}

	private bool DownKeyDown {
		get {
			if (RandallInputManager.Instance.CharacterActions.DownMenu.WasPressed) {
				return true;
			}
			return false;
		}		
	}

	private bool DownKeyDownContinuous {
		get {
			if (RandallInputManager.Instance.CharacterActions.DownMenu.WasRepeated) {
				return true;
			}
			return false;
		}	
	}

	private bool LeftKeyDown {
		get {
			if (RandallInputManager.Instance.CharacterActions.LeftMenu.WasPressed) {
				return true;
			}
			return false;
		}	
	}

	private bool LeftKeyDownContinuous {
		get {
			if (RandallInputManager.Instance.CharacterActions.LeftMenu.WasRepeated) {
				return true;
			}
			return false;
		}
	}

	private bool RightKeyDown {
		get {
			if (RandallInputManager.Instance.CharacterActions.RightMenu.WasPressed) {
				return true;
			}
			return false;
		}
	}

	private bool RightKeyDownContinuous {
		get {
			if (RandallInputManager.Instance.CharacterActions.RightMenu.WasRepeated) {
				return true;
			}
			return false;
		}
	}

	private bool MapKeyDown {
		get {
			if (RandallInputManager.Instance.CharacterActions.mapAction.WasPressed) {
				return true;
			}
			return false;
		}	
	}

	private bool ToggleMapKeyDown {
		get {
			if (RandallInputManager.Instance.UIActions.ToggleMap.WasPressed) {
				return true;
			}
			return false;
		}	
	}

	private bool CheatsKeyDown {
		get {
			if (RandallInputManager.Instance.UIActions.Cheats.WasPressed) {
				return true;
			}
			return false;
		}
	}

	
	private void HandleInputs () {

		if (EnterKeyDown) { Frame.OnMainKey (); }

		if (MapKeyDown) { Frame.OnMapKey(); }

		if (ToggleMapKeyDown) { Frame.OnToggleMapKey(); }

		if (CheatsKeyDown) { Frame.OnCheatsKey(); }

		// Accept takes priority: Back is ignored in a frame where Accept was pressed.
		if (AcceptKeyDown) { Frame.OnAcceptKey(); }
		else if (BackKeyDown) { Frame.OnBackKey(); }

        HandleAxis();

		// Press and release are reported on single frames, so the held state is kept here and the
		// continuous trigger handler fires every frame in between.
		if (RandallInputManager.Instance.UIActions.LeftTrigger.WasPressed) {
			leftTriggerPressed = true;
		}
		else if (RandallInputManager.Instance.UIActions.LeftTrigger.WasReleased) {
			leftTriggerPressed = false;
		}

		if (leftTriggerPressed) {
			Frame.OnContinuousLeftTrigger();
		}

		if (RandallInputManager.Instance.UIActions.RightTrigger.WasPressed) {
			rightTriggerPressed = true;
		}
		else if (RandallInputManager.Instance.UIActions.RightTrigger.WasReleased) {
			rightTriggerPressed = false;
		}
		
		if (rightTriggerPressed) {
			Frame.OnContinuousRightTrigger();
		}		
        
	}

	private float ValidateInputAxis (float input, float reset)
	{
		float output = reset;
		float newInput = Mathf.Abs (input);

		if (newInput > 0.5f && reset < 1.0f) {
			output = 1.0f;
		} else if (newInput <= 0.2f && reset > 0.0f) {
			output = 0.0f;
		}

		return output;
	}

	private void HandleAxis () 
	{
		if (Frame == null) { return; }

        // Vertical is negated, so a negative raw value gives input.y 1 and drives the up handlers.
        float inputY = -1 * RandallInputManager.Instance.CharacterActions.Vertical.RawValue;
        float inputX = RandallInputManager.Instance.CharacterActions.Horozontal.RawValue;

		Vector2 input = Vector2.zero;
		// Each axis snaps to -1, 0 or 1 with a 0.1 dead zone: 0.05 gives 0, 0.3 gives 1.
		input.x = (inputX < -InputContinuousMoveSensibility ? -1 : (inputX > InputContinuousMoveSensibility ? 1 : 0));
		input.y = (inputY < -InputContinuousMoveSensibility ? -1 : (inputY > InputContinuousMoveSensibility ? 1 : 0));

		Vector3 moveDireciton = Vector3.zero;

        // One chain, so at most one vertical handler fires per frame. Example: stick held up for
        // two frames gives input.y 1 both times; lastInput.y is then 2, so frame one calls OnUpKey
        // and frame two OnContinuousUpKey.
        if (UpKeyDown) {
            moveDireciton.y = 1;
            Frame.OnUpKey();
            keyMove.y = 1.6f;
        }
        else if (input.y > InputSingleMoveSensibility && input.y > lastInput.y)
        {
			if (keyMove.y > InputSingleMoveSensibility) { keyMove.y = 0; }
			else {
				moveDireciton.y = 1;
				Frame.OnUpKey ();
			}
		}
        //DOWN
        else if (DownKeyDown) {
            moveDireciton.y = -1;
            Frame.OnDownKey();
            keyMove.y = -1.6f;
        }
        else if (input.y < -InputSingleMoveSensibility && input.y < lastInput.y) {
			if (keyMove.y < -InputSingleMoveSensibility) { keyMove.y = 0; }
			else {
				moveDireciton.y = -1;
				Frame.OnDownKey ();
			}
		}
		else if (UpKeyDownContinuous || input.y > InputContinuousMoveSensibility) {
			moveDireciton.y = 1;
			Frame.OnContinuousUpKey ();
		}
		else if (DownKeyDownContinuous || input.y < -InputContinuousMoveSensibility) {
			moveDireciton.y = -1;
			Frame.OnContinuousDownKey ();
		}

		// Mirrors the vertical chain, testing left before right at each stage.
		if (LeftKeyDown){
			moveDireciton.x = -1;
			Frame.OnLeftKey ();
			keyMove.x = -1.6f;
		}
		else if (input.x < -InputSingleMoveSensibility && input.x < lastInput.x) {
			if (keyMove.x < -InputSingleMoveSensibility) { keyMove.x = 0; }
			else {
				moveDireciton.x = -1;
				Frame.OnLeftKey ();
			}
		}
		else if (RightKeyDown){
			moveDireciton.x = 1;
			Frame.OnRightKey ();
			keyMove.x = 1.6f;
		}
        else if (input.x > InputSingleMoveSensibility && input.x > lastInput.x)
        {
			if (keyMove.x > InputSingleMoveSensibility) { keyMove.x = 0; }
			else {
				moveDireciton.x = 1;
				Frame.OnRightKey();
			}
		}
		else if(LeftKeyDownContinuous || input.x < -InputContinuousMoveSensibility) {
			moveDireciton.x = -1;
			Frame.OnContinuousLeftKey ();
		}
		else if(RightKeyDownContinuous || input.x > InputContinuousMoveSensibility) {
			moveDireciton.x = 1;
			Frame.OnContinuousRightKey ();
		}

		// Called every frame, with a zero vector when nothing moved.
		Frame.OnMoveDirection (moveDireciton);

		//UPDATE INPUT
		lastInput.x = CalculateLastInput(input.x);
		lastInput.y = CalculateLastInput(input.y);
	}

	/// <summary>
	/// Turns ±1 into ±2 and keeps 0, so the greater-than-last tests fail while the stick stays
	/// held. They pass again after a return to 0, or at once for the opposite direction: -1 is
	/// below 2.
	/// </summary>
	private float CalculateLastInput (float value){
		float f = value;
		if (value < -InputSingleMoveSensibility) {
			f = -2;
		}
		else if (value > InputSingleMoveSensibility) {
			f = 2;
		}
		return f;
	}

	protected void Update (){
		if (Frame == null) { return; }

		if (Frame.CanHandleInputs) {
			HandleInputs ();
		}

		// Pause is handled even when the frame refuses other input, and the action's state is
		// cleared before the handler runs.
		if (RandallInputManager.Instance.CharacterActions.pauseAction.WasPressed){
			RandallInputManager.Instance.CharacterActions.pauseAction.ClearInputState();
			Frame.OnPauseKey();
		}
            
    }
}
