/*
 * Moves a CharacterController from game input. Update reads the horizontal and inverted vertical
 * axes and the jump button into fields every frame. FixedUpdate turns them into motion: horizontal
 * speed, gravity accumulated into vertical velocity, and a CharacterController.Move by velocity
 * times the fixed step. A jump is launched when the button is released, not when it is pressed.
 * SetButtonDown records the action and its frame count, and only handles the jump button.
 */
using UnityEngine;

public class PelrotecPers : MonoBehaviour
{
	public CharacterController cc;
	
	private InputAction currentAction;
	private float _horizontalAxisValue;	
	private float _verticalAxisValue;	
	private float _axisRawFire1 = -1.0f;
	private float _axisRawDash = -1.0f;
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
	private int JumpButtonFrames;
	/// <summary>
	/// -1 until SetButtonDown records a press.
	/// </summary>
	private int JumpButtonDownFrames = -1;
	
	public float HorizontalAxisValue{ get { return _horizontalAxisValue; } set { _horizontalAxisValue = value; }}
	public float VerticalAxisValue { get { return _verticalAxisValue;} set {_verticalAxisValue = value;}}
	public float AxisRawFire1{get{return _axisRawFire1;}set{_axisRawFire1 = value;}}
	public float AxisRawDash{get{return _axisRawDash;}set{_axisRawDash = value;}}

	public bool ButtonValueDown_fire1{get{return _buttonValueDown_fire1;} set {_buttonValueDown_fire1 = value;}}	
	public bool ButtonValueDown_Walk{get{return _buttonValueDown_Walk;}set{_buttonValueDown_Walk = value;}}
	public bool ButtonValueDown_BackWalk{get{return _buttonValueDown_BackWalk;}set {_buttonValueDown_BackWalk = value;}}
	public bool ButtonValueDown_jump{get{return _buttonValueDown_jump;}set {_buttonValueDown_jump = value;}}
	public bool ButtonValueDown_dash{get{return _buttonValueDown_dash;}set {_buttonValueDown_dash = value;}}
	public bool ButtonValueDown_fierce{get{return _buttonValueDown_fierce;}set{_buttonValueDown_fierce = value;}}
	public bool ButtonValueDown_jab{get{return _buttonValueDown_jab;}set{_buttonValueDown_jab = value;}}
	public bool ButtonValueDown_grab{get{return _buttonValueDown_grab;}set{_buttonValueDown_grab = value;}}
	public bool ButtonValueDown_Special{get{return _buttonValueDown_Special;}set {_buttonValueDown_Special = value;}}
	public bool ButtonValueDown_Heal{get{return _buttonValueDown_Heal;}set{_buttonValueDown_Heal = value;}}

		
	public Vector3 velocity = Vector3.zero;
	public float speed = 6.0f;
	public float jumpSpeed = 37.0f;
	public float gravity = 20.0f;

	void Start()
	{
		cc = GetComponent<CharacterController>();
	}

	void Update () 
	{
		inputStatusUnderMindControl();
	}
	
	void FixedUpdate()
	{
	    	// Horizontal velocity is replaced each step and not accumulated: an axis of 0.5 with
	    	// speed 6 gives 3 units per second.
	    	velocity.x = _horizontalAxisValue * speed;
	    	// Vertical velocity keeps what it had and loses gravity times the step each time. With
	    	// 20 and a 0.02 step that is 0.4 per step, so a jumpSpeed of 37 is cancelled after
	    	// about 92 steps.
	    	velocity.y -= gravity * Time.fixedDeltaTime;
		
			// Move takes a displacement, so velocity is scaled by the fixed step again.
			cc.Move(velocity * Time.fixedDeltaTime);
	}
	
	void inputStatusUnderMindControl()
	{
				
		_horizontalAxisValue = RandallInputManager.Instance.CharacterActions.Horozontal.Value;
		// The vertical axis is stored with its sign flipped.
		_verticalAxisValue = -1.0f * RandallInputManager.Instance.CharacterActions.Vertical.Value;
		

	    // A press only marks the button as held and records one frame; it does not move the
	    // character.
	    if ((RandallInputManager.Instance.CharacterActions.Jump.WasPressed))
		{ 
				_buttonValueDown_jump = true;
				SetButtonDown(InputAction.JumpButton, frames: 1);
	    }
		
		if (RandallInputManager.Instance.CharacterActions.Jump.WasReleased)
		{
				_buttonValueDown_jump = false;
			   // Releasing sets the upward speed outright, replacing any fall speed built up so
			   // far.
			   velocity.y = jumpSpeed;
		}	
	}	
	
	
	/// <summary>
	/// Only the JumpButton case does anything: it stores the frame count and the down flag. Other
	/// actions are only recorded in currentAction.
	/// </summary>
	public void SetButtonDown(InputAction button, int frames = 1, HeadingState HAxis = HeadingState.HeadingZero, UpDownState VAxis = UpDownState.ZERO)
	{
		currentAction = button;
		
		switch(currentAction)
		{
			case InputAction.JumpButton:
			{
				JumpButtonDownFrames=1;
				JumpButtonFrames = frames;
				_buttonValueDown_jump = true;
				break;
			}
			
					
		}		
	}
}
