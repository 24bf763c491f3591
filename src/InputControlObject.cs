/*
 * Holds one character's per-frame input state, which callers read through the properties, and
 * fills it from two sources. InputStatus, InputStatusForInteraction and
 * inputStatusUnderMindControl copy axes and button edges from RandallInputManager's character
 * actions each time they are called. Scripted input arrives through SetButtonDown,
 * SetButtonStatus, the axis setters and AccionCombinada. While randallCC.PLAYERCONTROLLED is
 * false, Update ages the scripted pressed and released flags with per-button frame counters until
 * each press ends and currentAction returns to NoButton. Coroutines started by name hold axes, or
 * an axis plus a button, for a number of fixed steps, and ResetController stops them and clears
 * the state.
 */
using System.Collections;
using InControl;
using UnityEngine;

public class InputControlObject : MonoBehaviour
{
	public Barra barraDelayAccion;

	public bool IgnoreAxisOnFight;

	/// <summary>
	/// Where a reading method checks a DontUse_ flag and finds it true, that input is not read from
	/// the device and keeps its last scripted or previous value.
	/// </summary>
	public bool DontUse_fire1;

	public bool DontUse_jump;

	public bool DontUse_dash;

	public bool DontUse_fierce;

	public bool DontUse_jab;

	public bool DontUse_special;

	public bool DontUse_heal;

	public bool DontUse_grab;

	public bool DontUse_AxisHorizontal;

	public bool DontUse_AxisVertical;

	/// <summary>
	/// Defaults to true, and InputStatus reads Fire1 only when this is false, so Fire1 is skipped
	/// there unless this is cleared.
	/// </summary>
	public bool DontUse_ledge = true;

	private float _horizontalAxisValue;

	private float _verticalAxisValue;

	/// <summary>
	/// The raw axis values start at -1, and ResetController restores -1 rather than 0.
	/// </summary>
	private float _axisRawFire1 = -1f;

	private float _axisRawDash = -1f;

	/// <summary>
	/// ButtonValueDown_ flags mark a press, ButtonValueUp_ a release and ButtonValue_ a held
	/// button. Device reads overwrite them on every call, while scripted presses leave them set
	/// across Updates until the matching simulateButton_ method clears them.
	/// </summary>
	private bool _buttonValueDown_fire1;

	private bool _buttonValueDown_Walk;

	private bool _buttonValueDown_BackWalk;

	private bool _buttonValueDown_jump;

	private bool _buttonValueDown_dash;

	private bool _buttonValueDown_fierce;

	private bool _buttonValueDown_jab;

	private bool _buttonValueDown_grab;

	private bool _buttonValueDown_Special;

	private bool _buttonValueDown_Heal;

	private bool _buttonValueUp_dash;

	private bool _buttonValueUp_Walk;

	private bool _buttonValueUp_BackWalk;

	private bool _buttonValueUp_fire1;

	private bool _buttonValueUp_jump;

	private bool _buttonValueUp_fierce;

	private bool _buttonValue_fire1;

	private bool _buttonValue_Walk;

	private bool _buttonValue_BackWalk;

	private bool _buttonValue_BackDash;

	private bool _buttonValueDown_BackDash;

	private bool _buttonValueUp_BackDash;

	private bool _buttonValueUp_grab;

	/// <summary>
	/// Last button passed to SetButtonDown; whichever simulateButton_ method finishes a press sets
	/// it back to NoButton.
	/// </summary>
	private InputAction currentAction;

	private float totalTimeToWait;

	private float _headingInverted = 1f;

	private bool _ignoreAxisHeading;

	/// <summary>
	/// Press phase per button: -1 is idle, 1 is set by SetButtonDown, and 0 follows the first
	/// Update. The simulateButton_ methods that read it use it to decide when to drop the down
	/// flag.
	/// </summary>
	private int Fire1ButtonDownFrames = -1;

	private int DashButtonDownFrames = -1;

	private int JumpButtonDownFrames = -1;

	private int FierceButtonDownFrames = -1;

	private int JabButtonDownFrames = -1;

	private int GrabButtonDownFrames = -1;

	private int SpecialButtonDownFrames = -1;

	private int WalkButtonDownFrames = -1;

	private int BackWalkButtonDownFrames = -1;

	private int BackDashButtonDownFrames = -1;

	/// <summary>
	/// Updates remaining before a scripted press turns into a release. Once the release starts it
	/// is set to 1 and then counts how long the up flag stays set.
	/// </summary>
	private int Fire1ButtonFrames;

	private int DashButtonFrames;

	private int JumpButtonFrames;

	private int FierceButtonFrames;

	private int JabButtonFrames;

	private int GrabButtonFrames;

	private int SpecialButtonFrames;

	private int WalkButtonFrames;

	private int BackWalkButtonFrames;

	private int BackDashButtonFrames;

	public randallCharacterController randallCC;

	public bool GetInputFromDevice;

	private bool _underMindControl;

	/// <summary>
	/// Set when inputStatusUnderMindControl starts a jump, and cleared there once randallCC is
	/// grounded with jumpActive false.
	/// </summary>
	public bool isDoingJump;

	/// <summary>
	/// When true, InputStatus sets the walk held flag on every call, so clearing it elsewhere lasts
	/// only until the next InputStatus.
	/// </summary>
	public bool buttonWalkActiveForever;

	/// <summary>
	/// Parameters saved by AccionCombinada for combinadoCiclo, which reads them only after its
	/// first waits.
	/// </summary>
	private InputAction _combinadoButton;

	private HeadingState _combinadoHorzontal;

	private UpDownState _combinadoVertical;

	private float _seconds;

	private float _secondsBeforeButton;

	/// <summary>
	/// True while a combined action runs; Update then skips every simulated button except jump,
	/// leaving those flags to the coroutine.
	/// </summary>
	public bool _haciendoAccionCombinada;

	public float HorizontalAxisValue
	{
		get
		{
			return this._horizontalAxisValue;
		}
		set
		{
			this._horizontalAxisValue = value;
		}
	}

	public float VerticalAxisValue
	{
		get
		{
			return this._verticalAxisValue;
		}
		set
		{
			this._verticalAxisValue = value;
		}
	}

	public float AxisRawFire1
	{
		get
		{
			return this._axisRawFire1;
		}
		set
		{
			this._axisRawFire1 = value;
		}
	}

	public float AxisRawDash
	{
		get
		{
			return this._axisRawDash;
		}
		set
		{
			this._axisRawDash = value;
		}
	}

	public bool ButtonValueDown_fire1
	{
		get
		{
			return this._buttonValueDown_fire1;
		}
		set
		{
			this._buttonValueDown_fire1 = value;
		}
	}

	public bool ButtonValueDown_Walk
	{
		get
		{
			return this._buttonValueDown_Walk;
		}
		set
		{
			this._buttonValueDown_Walk = value;
		}
	}

	public bool ButtonValueDown_BackWalk
	{
		get
		{
			return this._buttonValueDown_BackWalk;
		}
		set
		{
			this._buttonValueDown_BackWalk = value;
		}
	}

	public bool ButtonValueDown_jump
	{
		get
		{
			return this._buttonValueDown_jump;
		}
		set
		{
			this._buttonValueDown_jump = value;
		}
	}

	public bool ButtonValueDown_dash
	{
		get
		{
			return this._buttonValueDown_dash;
		}
		set
		{
			this._buttonValueDown_dash = value;
		}
	}

	public bool ButtonValueDown_fierce
	{
		get
		{
			return this._buttonValueDown_fierce;
		}
		set
		{
			this._buttonValueDown_fierce = value;
		}
	}

	public bool ButtonValueDown_jab
	{
		get
		{
			return this._buttonValueDown_jab;
		}
		set
		{
			this._buttonValueDown_jab = value;
		}
	}

	public bool ButtonValueDown_grab
	{
		get
		{
			return this._buttonValueDown_grab;
		}
		set
		{
			this._buttonValueDown_grab = value;
		}
	}

	public bool ButtonValueDown_Special
	{
		get
		{
			return this._buttonValueDown_Special;
		}
		set
		{
			this._buttonValueDown_Special = value;
		}
	}

	public bool ButtonValueDown_Heal
	{
		get
		{
			return this._buttonValueDown_Heal;
		}
		set
		{
			this._buttonValueDown_Heal = value;
		}
	}

	public bool ButtonValueUp_dash
	{
		get
		{
			return this._buttonValueUp_dash;
		}
		set
		{
			this._buttonValueUp_dash = value;
		}
	}

	public bool ButtonValueUp_Walk
	{
		get
		{
			return this._buttonValueUp_Walk;
		}
		set
		{
			this._buttonValueUp_Walk = value;
		}
	}

	public bool ButtonValueUp_BackWalk
	{
		get
		{
			return this._buttonValueUp_BackWalk;
		}
		set
		{
			this._buttonValueUp_BackWalk = value;
		}
	}

	public bool ButtonValueUp_fire1
	{
		get
		{
			return this._buttonValueUp_fire1;
		}
		set
		{
			this._buttonValueUp_fire1 = value;
		}
	}

	public bool ButtonValueUp_jump
	{
		get
		{
			return this._buttonValueUp_jump;
		}
		set
		{
			this._buttonValueUp_jump = value;
		}
	}

	public bool ButtonValueUp_fierce
	{
		get
		{
			return this._buttonValueUp_fierce;
		}
		set
		{
			this._buttonValueUp_fierce = value;
		}
	}

	public bool ButtonValue_fire1
	{
		get
		{
			return this._buttonValue_fire1;
		}
		set
		{
			this._buttonValue_fire1 = value;
		}
	}

	public bool ButtonValue_Walk
	{
		get
		{
			return this._buttonValue_Walk;
		}
		set
		{
			this._buttonValue_Walk = value;
		}
	}

	public bool ButtonValue_BackWalk
	{
		get
		{
			return this._buttonValue_BackWalk;
		}
		set
		{
			this._buttonValue_BackWalk = value;
		}
	}

	public bool ButtonValue_BackDash
	{
		get
		{
			return this._buttonValue_BackDash;
		}
		set
		{
			this._buttonValue_BackDash = value;
		}
	}

	public bool ButtonValueDown_BackDash
	{
		get
		{
			return this._buttonValueDown_BackDash;
		}
		set
		{
			this._buttonValueDown_BackDash = value;
		}
	}

	public bool ButtonValueUp_BackDash
	{
		get
		{
			return this._buttonValueUp_BackDash;
		}
		set
		{
			this._buttonValueUp_BackDash = value;
		}
	}

	public bool ButtonValueUp_grab
	{
		get
		{
			return this._buttonValueUp_grab;
		}
		set
		{
			this._buttonValueUp_grab = value;
		}
	}

	/// <summary>
	/// Multiplies the device's horizontal axis in all three reading methods; it is 1 by default,
	/// and -1 flips the sign.
	/// </summary>
	public float HeadingInverted
	{
		set
		{
			this._headingInverted = value;
		}
	}

	public bool IgnoreAxisHeading
	{
		get
		{
			return this._ignoreAxisHeading;
		}
		set
		{
			this._ignoreAxisHeading = value;
		}
	}

	public bool UnderMindControl
	{
		get
		{
			return this._underMindControl;
		}
		set
		{
			this._underMindControl = value;
		}
	}

	/// <summary>
	/// Keeps the special press down until SpecialButtonFrames runs out, then releases it with no up
	/// phase. With frames = 3 the flag stays set through three Updates and is cleared in the
	/// fourth.
	/// </summary>
	private void simulateButton_special()
	{
		if (this._buttonValueDown_Special)
		{
			if (this.SpecialButtonFrames <= 0)
			{
				this._buttonValueDown_Special = false;
				this.currentAction = InputAction.NoButton;
			}
			else
			{
				this.SpecialButtonFrames--;
			}
		}
	}

	/// <summary>
	/// Shares SpecialButtonFrames with special because SetButtonDown stores heal's count there.
	/// When both flags are set, each Update decrements that counter twice.
	/// </summary>
	private void simulateButton_heal()
	{
		if (this._buttonValueDown_Heal)
		{
			if (this.SpecialButtonFrames <= 0)
			{
				this._buttonValueDown_Heal = false;
				this.currentAction = InputAction.NoButton;
			}
			else
			{
				this.SpecialButtonFrames--;
			}
		}
	}

	/// <summary>
	/// Holds the jab flag, and the axes given to SetButtonDown, until JabButtonFrames reaches 0,
	/// then zeroes both axes along with the flag.
	/// </summary>
	private void simulateButton_jab()
	{
		if (this.ButtonValueDown_jab)
		{
			if (this.JabButtonFrames <= 0)
			{
				this._horizontalAxisValue = 0f;
				this._verticalAxisValue = 0f;
				this.ButtonValueDown_jab = false;
				this.currentAction = InputAction.NoButton;
			}
			else
			{
				this.JabButtonFrames--;
			}
		}
	}

	/// <summary>
	/// Runs the full press-then-release cycle. For frames = 1: Update 1 moves DownFrames and
	/// FierceButtonFrames from 1 to 0. Update 2 clears the down flag, raises the up flag, sets
	/// DownFrames to -1 and the count to 1, and the second block drops the count to 0. Update 3
	/// clears the up flag and resets currentAction.
	/// </summary>
	private void simulateButton_fierce()
	{
		if (this.FierceButtonDownFrames >= 0)
		{
			if (this.FierceButtonDownFrames == 0)
			{
				if (this._buttonValueDown_fierce)
				{
					this._buttonValueDown_fierce = false;
				}
			}
			else if (this.FierceButtonDownFrames == 1)
			{
				this.FierceButtonDownFrames = 0;
			}
			if (this.FierceButtonFrames <= 0)
			{
				this._buttonValueUp_fierce = true;
				this.FierceButtonDownFrames = -1;
				this.FierceButtonFrames = 1;
			}
			else
			{
				this.FierceButtonFrames--;
			}
		}
		// The count was reset to 1 when the release began, so the up flag survives one Update
		// after the one that raised it.
		if (this._buttonValueUp_fierce)
		{
			if (this.FierceButtonFrames <= 0)
			{
				this._buttonValueUp_fierce = false;
				this.currentAction = InputAction.NoButton;
			}
			else
			{
				this.FierceButtonFrames--;
			}
		}
	}

	/// <summary>
	/// Same cycle as fierce: the down flag is cleared in the second Update, because DownFrames only
	/// reaches 0 at the end of the first.
	/// </summary>
	private void simulateButton_dash()
	{
		if (this.DashButtonDownFrames >= 0)
		{
			if (this.DashButtonDownFrames == 0 && this._buttonValueDown_dash)
			{
				this._buttonValueDown_dash = false;
			}
			if (this.DashButtonDownFrames == 1)
			{
				this.DashButtonDownFrames = 0;
			}
			if (this.DashButtonFrames <= 0)
			{
				this._buttonValueUp_dash = true;
				this.DashButtonDownFrames = -1;
				this.DashButtonFrames = 1;
			}
			else
			{
				this.DashButtonFrames--;
			}
		}
		if (this._buttonValueUp_dash)
		{
			if (this.DashButtonFrames <= 0)
			{
				this._buttonValueUp_dash = false;
				this.currentAction = InputAction.NoButton;
			}
			else
			{
				this.DashButtonFrames--;
			}
		}
	}

	/// <summary>
	/// Same cycle as dash. With DownFrames at -1 and no up flag, it leaves a directly set jump flag
	/// untouched, so Update can run it at all times.
	/// </summary>
	private void simulateButton_jump()
	{
		if (this.JumpButtonDownFrames >= 0)
		{
			if (this.JumpButtonDownFrames == 0 && this._buttonValueDown_jump)
			{
				this._buttonValueDown_jump = false;
			}
			if (this.JumpButtonDownFrames == 1)
			{
				this.JumpButtonDownFrames = 0;
			}
			if (this.JumpButtonFrames <= 0)
			{
				this._buttonValueUp_jump = true;
				this.JumpButtonDownFrames = -1;
				this.JumpButtonFrames = 1;
			}
			else
			{
				this.JumpButtonFrames--;
			}
		}
		if (this._buttonValueUp_jump)
		{
			if (this.JumpButtonFrames <= 0)
			{
				this._buttonValueUp_jump = false;
				this.currentAction = InputAction.NoButton;
			}
			else
			{
				this.JumpButtonFrames--;
			}
		}
	}

	/// <summary>
	/// Unlike dash and jump, clears the down flag in the first Update, while DownFrames is still 1,
	/// so a scripted grab press lasts only until the next Update.
	/// </summary>
	private void simulateButton_grab()
	{
		if (this.GrabButtonDownFrames >= 0)
		{
			if (this.GrabButtonDownFrames == 1)
			{
				this._buttonValueDown_grab = false;
				this.GrabButtonDownFrames = 0;
			}
			if (this.GrabButtonFrames <= 0)
			{
				this._buttonValueUp_grab = true;
				this.GrabButtonDownFrames = -1;
				this.GrabButtonFrames = 1;
			}
			else
			{
				this.GrabButtonFrames--;
			}
		}
		if (this._buttonValueUp_grab)
		{
			if (this.GrabButtonFrames <= 0)
			{
				this._buttonValueUp_grab = false;
				this.currentAction = InputAction.NoButton;
			}
			else
			{
				this.GrabButtonFrames--;
			}
		}
	}

	/// <summary>
	/// Same shape as grab, but it also drops the held flag set by SetButtonDown when the count runs
	/// out, so the held state lasts as long as the count.
	/// </summary>
	private void simulateButton_fire1()
	{
		if (this.Fire1ButtonDownFrames >= 0)
		{
			if (this.Fire1ButtonDownFrames == 1)
			{
				this.Fire1ButtonDownFrames = 0;
				this._buttonValueDown_fire1 = false;
			}
			if (this.Fire1ButtonFrames <= 0)
			{
				this._buttonValue_fire1 = false;
				this._buttonValueUp_fire1 = true;
				this.Fire1ButtonDownFrames = -1;
				this.Fire1ButtonFrames = 1;
			}
			else
			{
				this.Fire1ButtonFrames--;
			}
		}
		if (this._buttonValueUp_fire1)
		{
			if (this.Fire1ButtonFrames <= 0)
			{
				this._buttonValueUp_fire1 = false;
				this.currentAction = InputAction.NoButton;
			}
			else
			{
				this.Fire1ButtonFrames--;
			}
		}
	}

	/// <summary>
	/// Same cycle as fire1, applied to the walk flags and counters.
	/// </summary>
	private void simulateButton_Walk()
	{
		if (this.WalkButtonDownFrames >= 0)
		{
			if (this.WalkButtonDownFrames == 1)
			{
				this.WalkButtonDownFrames = 0;
				this._buttonValueDown_Walk = false;
			}
			if (this.WalkButtonFrames <= 0)
			{
				this._buttonValue_Walk = false;
				this._buttonValueUp_Walk = true;
				this.WalkButtonDownFrames = -1;
				this.WalkButtonFrames = 1;
			}
			else
			{
				this.WalkButtonFrames--;
			}
		}
		if (this._buttonValueUp_Walk)
		{
			if (this.WalkButtonFrames <= 0)
			{
				this._buttonValueUp_Walk = false;
				this.currentAction = InputAction.NoButton;
			}
			else
			{
				this.WalkButtonFrames--;
			}
		}
	}

	private void simulateButton_BackWalk()
	{
		if (this.BackWalkButtonDownFrames >= 0)
		{
			if (this.BackWalkButtonDownFrames == 1)
			{
				this.BackWalkButtonDownFrames = 0;
				this._buttonValueDown_BackWalk = false;
			}
			if (this.BackWalkButtonFrames <= 0)
			{
				this._buttonValue_BackWalk = false;
				this._buttonValueUp_BackWalk = true;
				this.BackWalkButtonDownFrames = -1;
				this.BackWalkButtonFrames = 1;
			}
			else
			{
				this.BackWalkButtonFrames--;
			}
		}
		if (this._buttonValueUp_BackWalk)
		{
			if (this.BackWalkButtonFrames <= 0)
			{
				this._buttonValueUp_BackWalk = false;
				this.currentAction = InputAction.NoButton;
			}
			else
			{
				this.BackWalkButtonFrames--;
			}
		}
	}

	/// <summary>
	/// Same cycle as fire1, applied to the back-dash flags and counters.
	/// </summary>
	private void simulateButton_BackDash()
	{
		if (this.BackDashButtonDownFrames >= 0)
		{
			if (this.BackDashButtonDownFrames == 1)
			{
				this.BackDashButtonDownFrames = 0;
				this._buttonValueDown_BackDash = false;
			}
			if (this.BackDashButtonFrames <= 0)
			{
				this._buttonValue_BackDash = false;
				this._buttonValueUp_BackDash = true;
				this.BackDashButtonDownFrames = -1;
				this.BackDashButtonFrames = 1;
			}
			else
			{
				this.BackDashButtonFrames--;
			}
		}
		if (this._buttonValueUp_BackDash)
		{
			if (this.BackDashButtonFrames <= 0)
			{
				this._buttonValueUp_BackDash = false;
				this.currentAction = InputAction.NoButton;
			}
			else
			{
				this.BackDashButtonFrames--;
			}
		}
	}

	private void Start()
	{
	}

	private void Update()
	{
		// Scripted presses are aged only here, and only when the character is not player
		// controlled.
		if (!this.randallCC.PLAYERCONTROLLED)
		{
			// Under mind control only jump is simulated, because inputStatusUnderMindControl
			// routes jump through SetButtonDown and copies the other buttons straight from the
			// device.
			if (this._underMindControl)
			{
				this.simulateButton_jump();
			}
			else
			{
				// Skipped during a combined action: combinadoCiclo sets down flags without
				// counters, and simulateButton_jab, _special and _heal would clear them at the
				// next Update once their counters are at 0.
				if (!this._haciendoAccionCombinada)
				{
					this.simulateButton_dash();
					this.simulateButton_jab();
					this.simulateButton_fierce();
					this.simulateButton_grab();
					this.simulateButton_fire1();
					this.simulateButton_special();
					this.simulateButton_heal();
					this.simulateButton_BackDash();
				}
				this.simulateButton_jump();
			}
		}
	}

	/// <summary>
	/// Reads device input much like InputStatus, except a jump press becomes a one-frame scripted
	/// press through SetButtonDown, and only while randallCC.jumpActive is false. Update's
	/// simulateButton_jump then produces the release.
	/// </summary>
	private void inputStatusUnderMindControl()
	{
		if (this.isDoingJump && !this.randallCC.jumpActive && this.randallCC.isGrounded)
		{
			this.isDoingJump = false;
		}
		if (!this.DontUse_AxisHorizontal)
		{
			this._horizontalAxisValue = RandallInputManager.Instance.CharacterActions.Horozontal.Value * this._headingInverted;
		}
		if (!this.DontUse_AxisVertical)
		{
			// All three reading methods negate the device value, so the stored vertical input has
			// the opposite sign to Vertical.Value.
			this._verticalAxisValue = RandallInputManager.Instance.CharacterActions.Vertical.Value * -1f;
		}
		if (!this.DontUse_fire1)
		{
			this._axisRawFire1 = RandallInputManager.Instance.CharacterActions.Fire1.RawValue;
			this._buttonValue_fire1 = RandallInputManager.Instance.CharacterActions.Fire1.IsPressed;
			this._buttonValueDown_fire1 = RandallInputManager.Instance.CharacterActions.Fire1.WasPressed;
			this._buttonValueUp_fire1 = RandallInputManager.Instance.CharacterActions.Fire1.WasReleased;
		}
		if (!this.DontUse_dash)
		{
			this._axisRawDash = RandallInputManager.Instance.CharacterActions.Dash.RawValue;
			this._buttonValueDown_dash = RandallInputManager.Instance.CharacterActions.Dash.WasPressed;
		}
		if (!this.DontUse_jump && RandallInputManager.Instance.CharacterActions.Jump.WasPressed && !this.randallCC.jumpActive)
		{
			this.isDoingJump = true;
			this.SetButtonDown(InputAction.JumpButton, 1, HeadingState.HeadingZero, UpDownState.ZERO);
		}
		if (!this.DontUse_special)
		{
			this._buttonValueDown_Special = RandallInputManager.Instance.CharacterActions.super.WasPressed;
		}
		if (!this.DontUse_jab)
		{
			this.ButtonValueDown_jab = RandallInputManager.Instance.CharacterActions.Jab.WasPressed;
		}
		if (!this.DontUse_grab)
		{
			this._buttonValueDown_grab = RandallInputManager.Instance.CharacterActions.Grab.WasPressed;
			this._buttonValueUp_grab = RandallInputManager.Instance.CharacterActions.Grab.WasReleased;
		}
	}

	/// <summary>
	/// Reads only the axes and jump, leaving every other flag at its previous value. The horizontal
	/// axis is read even when DontUse_AxisHorizontal is set.
	/// </summary>
	public void InputStatusForInteraction()
	{
		InputDevice activeDevice = RandallInputManager.Instance.ActiveDevice;
		this._horizontalAxisValue = RandallInputManager.Instance.CharacterActions.Horozontal.Value * this._headingInverted;
		if (!this.DontUse_AxisVertical)
		{
			this._verticalAxisValue = RandallInputManager.Instance.CharacterActions.Vertical.Value * -1f;
		}
		if (!this.DontUse_jump)
		{
			this._buttonValueDown_jump = RandallInputManager.Instance.CharacterActions.Jump.WasPressed;
			this._buttonValueUp_jump = RandallInputManager.Instance.CharacterActions.Jump.WasReleased;
		}
	}

	/// <summary>
	/// Full read for player control. Each gated input is overwritten from the device, so WasPressed
	/// and WasReleased edges last only until the next call.
	/// </summary>
	public void InputStatus()
	{
		InputDevice activeDevice = RandallInputManager.Instance.ActiveDevice;
		this._horizontalAxisValue = RandallInputManager.Instance.CharacterActions.Horozontal.Value * this._headingInverted;
		if (!this.DontUse_AxisVertical)
		{
			this._verticalAxisValue = RandallInputManager.Instance.CharacterActions.Vertical.Value * -1f;
		}
		if (!this.DontUse_dash)
		{
			this._axisRawDash = RandallInputManager.Instance.CharacterActions.Dash.RawValue;
			this._buttonValueDown_dash = RandallInputManager.Instance.CharacterActions.Dash.WasPressed;
			this._buttonValueUp_dash = RandallInputManager.Instance.CharacterActions.Dash.WasReleased;
		}
		// Fire1 is gated by DontUse_ledge, not DontUse_fire1.
		if (!this.DontUse_ledge)
		{
			this._axisRawFire1 = RandallInputManager.Instance.CharacterActions.Fire1.RawValue;
			this._buttonValue_fire1 = RandallInputManager.Instance.CharacterActions.Fire1.IsPressed;
			this._buttonValueDown_fire1 = RandallInputManager.Instance.CharacterActions.Fire1.WasPressed;
			this._buttonValueUp_fire1 = RandallInputManager.Instance.CharacterActions.Fire1.WasReleased;
		}
		if (!this.DontUse_jump)
		{
			this._buttonValueDown_jump = RandallInputManager.Instance.CharacterActions.Jump.WasPressed;
			this._buttonValueUp_jump = RandallInputManager.Instance.CharacterActions.Jump.WasReleased;
		}
		// Jab and special have no DontUse_ check here, so they are read on every call.
		this.ButtonValueDown_jab = RandallInputManager.Instance.CharacterActions.Jab.WasPressed;
		this._buttonValueDown_Special = RandallInputManager.Instance.CharacterActions.super.WasPressed;
		if (!this.DontUse_grab)
		{
			this._buttonValueDown_grab = RandallInputManager.Instance.CharacterActions.Grab.WasPressed;
			this._buttonValueUp_grab = RandallInputManager.Instance.CharacterActions.Grab.WasReleased;
		}
		if (this.buttonWalkActiveForever)
		{
			this._buttonValue_Walk = true;
		}
	}

	public void StopBothAxis()
	{
		this._horizontalAxisValue = 0f;
		this._verticalAxisValue = 0f;
	}

	/// <summary>
	/// The enum's underlying value becomes the horizontal axis value, so the result follows
	/// whatever numbers HeadingState defines.
	/// </summary>
	public void SetAxisValue(HeadingState heading)
	{
		this._horizontalAxisValue = (float)heading;
	}

	public void SetVerticalAxisValue(UpDownState state)
	{
		this._verticalAxisValue = (float)state;
	}

	/// <summary>
	/// Holds the value for six fixed steps rather than one frame, after which runXFrames zeroes
	/// both axes, including any horizontal value set in between. It starts by name, so repeated
	/// calls run overlapping coroutines and the earliest one zeroes first.
	/// </summary>
	public void SetVerticalAxis1Frame(UpDownState state)
	{
		this._verticalAxisValue = (float)state;
		base.StartCoroutine("runXFrames", 6);
	}

	public void SetHorizontalAxis1Frame(HeadingState heading)
	{
		this._horizontalAxisValue = (float)heading;
		base.StartCoroutine("runXFrames", 6);
	}

	/// <summary>
	/// Counts fixed-update steps, so the hold time depends on the physics step rather than the
	/// frame rate.
	/// </summary>
	private IEnumerator runXFrames(int frames)
	{
		for (int i = 0; i < frames; i++)
		{
			yield return new WaitForFixedUpdate();
		}
		this._horizontalAxisValue = 0f;
		this._verticalAxisValue = 0f;
		yield break;
	}

	/// <summary>
	/// Queues a directional input followed by a button press. The coroutine is started by name so
	/// that DetenerAccionCombinada can stop it by the same name, and both durations are measured in
	/// summed fixed-step time.
	/// </summary>
	public void AccionCombinada(InputAction button, UpDownState verticalAxis, HeadingState horizontalAxis, float seconds = 0.05f, float secondsBeforeButton = 0.017f)
	{
		this._haciendoAccionCombinada = true;
		this._combinadoButton = button;
		this._combinadoHorzontal = horizontalAxis;
		this._combinadoVertical = verticalAxis;
		this._seconds = seconds;
		this._secondsBeforeButton = secondsBeforeButton;
		base.StartCoroutine("combinadoCiclo");
	}

	private IEnumerator combinadoCiclo()
	{
		// Two fixed steps pass before the axes change.
		yield return new WaitForFixedUpdate();
		yield return new WaitForFixedUpdate();
		this._horizontalAxisValue = (float)this._combinadoHorzontal;
		this._verticalAxisValue = (float)this._combinadoVertical;
		float currSeconds = 0f;
		// Waits whole fixed steps until their summed length reaches secondsBeforeButton; with a
		// 0.02 s step, the 0.017 default needs one step.
		while (currSeconds < this._secondsBeforeButton)
		{
			yield return new WaitForFixedUpdate();
			currSeconds += Time.fixedDeltaTime;
		}
		// Only these five buttons can be pressed here; any other InputAction just holds the axes
		// through the second wait.
		switch (this._combinadoButton)
		{
		case InputAction.FierceButton:
			this._buttonValueDown_fierce = true;
			break;
		case InputAction.JabButton:
			this.ButtonValueDown_jab = true;
			break;
		case InputAction.JumpButton:
			this._buttonValueDown_jump = true;
			break;
		case InputAction.SpecialButton:
			this._buttonValueDown_Special = true;
			break;
		case InputAction.HealButton:
			this._buttonValueDown_Heal = true;
			break;
		}
		currSeconds = 0f;
		// With a 0.02 s step, the default 0.05 needs three steps, because the sum goes 0.02, 0.04,
		// 0.06.
		while (currSeconds < this._seconds)
		{
			yield return new WaitForFixedUpdate();
			currSeconds += Time.fixedDeltaTime;
		}
		// Clears every flag the switch could have set, whichever was used, then ends the combined
		// action so Update resumes simulating buttons.
		this._horizontalAxisValue = 0f;
		this._verticalAxisValue = 0f;
		this._buttonValueDown_fierce = false;
		this.ButtonValueDown_jab = false;
		this._buttonValueDown_Special = false;
		this._buttonValueDown_Heal = false;
		this._buttonValueDown_jump = false;
		this._haciendoAccionCombinada = false;
		yield break;
	}

	/// <summary>
	/// Stops the cycle partway and applies the same clearing as its normal end, so flags set before
	/// the stop do not linger.
	/// </summary>
	public void DetenerAccionCombinada()
	{
		base.StopCoroutine("combinadoCiclo");
		this._horizontalAxisValue = 0f;
		this._verticalAxisValue = 0f;
		this._buttonValueDown_fierce = false;
		this.ButtonValueDown_jab = false;
		this._buttonValueDown_Special = false;
		this._buttonValueDown_Heal = false;
		this._buttonValueDown_jump = false;
		this._haciendoAccionCombinada = false;
	}

	/// <summary>
	/// Sets the held state of Walk or BackWalk, and sets the horizontal axis only on press. A
	/// release leaves the axis where it was, and other buttons are ignored.
	/// </summary>
	public void SetButtonStatus(InputAction button, bool status, HeadingState heading = HeadingState.HeadingZero)
	{
		switch (button)
		{
		case InputAction.Walk:
			this._buttonValue_Walk = status;
			if (status)
			{
				this.SetAxisValue(heading);
			}
			break;
		case InputAction.BackWalk:
			this._buttonValue_BackWalk = status;
			if (status)
			{
				this.SetAxisValue(heading);
			}
			break;
		}
	}

	/// <summary>
	/// Starts a scripted press, where frames is the number of Updates before the release begins.
	/// Grab, fire1 and back dash drop their down flag after the first Update, and only jab uses the
	/// axis arguments.
	/// </summary>
	public void SetButtonDown(InputAction button, int frames = 1, HeadingState HAxis = HeadingState.HeadingZero, UpDownState VAxis = UpDownState.ZERO)
	{
		// Each call overwrites this, so a second press before the first finishes replaces it, and
		// whichever press finishes first resets it to NoButton.
		this.currentAction = button;
		switch (this.currentAction)
		{
		case InputAction.DashButton:
			this.DashButtonDownFrames = 1;
			this.DashButtonFrames = frames;
			this._buttonValueDown_dash = true;
			break;
		case InputAction.FierceButton:
			this.FierceButtonDownFrames = 1;
			this.FierceButtonFrames = frames;
			this._buttonValueDown_fierce = true;
			break;
		case InputAction.GrabButton:
			this.GrabButtonDownFrames = 1;
			this.GrabButtonFrames = frames;
			this._buttonValueDown_grab = true;
			break;
		case InputAction.JabButton:
			this._verticalAxisValue = (float)VAxis;
			this._horizontalAxisValue = (float)HAxis;
			this.JabButtonDownFrames = 1;
			this.JabButtonFrames = frames;
			this.ButtonValueDown_jab = true;
			break;
		case InputAction.JumpButton:
			this.JumpButtonDownFrames = 1;
			this.JumpButtonFrames = frames;
			this._buttonValueDown_jump = true;
			break;
		case InputAction.Fire1Button:
			this.Fire1ButtonDownFrames = 1;
			this.Fire1ButtonFrames = frames;
			this._buttonValueDown_fire1 = true;
			this._buttonValue_fire1 = true;
			break;
		case InputAction.BackDash:
			this.SetAxisValue(HeadingState.HeadingZero);
			this.BackDashButtonDownFrames = 1;
			this.BackDashButtonFrames = frames;
			this._buttonValueDown_BackDash = true;
			this._buttonValue_BackDash = true;
			break;
		case InputAction.SpecialButton:
			this.SpecialButtonDownFrames = 1;
			this.SpecialButtonFrames = frames;
			this._buttonValueDown_Special = true;
			break;
		case InputAction.HealButton:
			this.SpecialButtonDownFrames = 1;
			this.SpecialButtonFrames = frames;
			this._buttonValueDown_Heal = true;
			break;
		}
	}

	/// <summary>
	/// Stops every coroutine on this object, including a combined action or an axis hold, then
	/// clears the axes and most flags; the frame counters keep their values.
	/// </summary>
	public void ResetController()
	{
		base.StopAllCoroutines();
		this._horizontalAxisValue = 0f;
		this._verticalAxisValue = 0f;
		this._axisRawFire1 = -1f;
		this._axisRawDash = -1f;
		this._buttonValueDown_fire1 = false;
		this._buttonValueDown_jump = false;
		this._buttonValueDown_dash = false;
		this._buttonValueDown_fierce = false;
		this.ButtonValueDown_jab = false;
		this._buttonValueDown_grab = false;
		this._buttonValueUp_fire1 = false;
		this._buttonValueUp_jump = false;
		this._buttonValueUp_dash = false;
		this._buttonValueUp_fierce = false;
		this._buttonValue_fire1 = false;
		this._buttonValueUp_grab = false;
		this._buttonValue_Walk = false;
		this._buttonValueDown_BackWalk = false;
		this._buttonValue_BackWalk = false;
		this._buttonValue_BackDash = false;
		this._haciendoAccionCombinada = false;
	}
}
