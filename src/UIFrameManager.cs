using UnityEngine;
using System.Collections;
using System.Collections.Generic;

// Manages UI frame and input manager
public class UIFrameManager : MonoBehaviour {	
	/// <summary>
	/// The first instance to run Awake becomes the instance.
	/// </summary>
	private static UIFrameManager smInstance = null;
	// Global access point of UIFrameManager. (Singletone)
	public static UIFrameManager Instance {
		get {
			return smInstance;
		}
	}
		
	// InputManger object to dispatch control inputs
	[SerializeField]
	private UIInputManager _InputManager;
	public UIInputManager InputManager {
		get {
			return _InputManager;
		}
	}

	// All registered frames
	private List<UIFrame> registeredFrames;
	
	// Stack of frame to provide stack ability
	private Stack<UIFrame> frameStack;

	protected virtual void Awake() {
		// Singletone
		if (smInstance == null) {
			smInstance = this;
			
			// Survives scene loads, so frames in later scenes register with this same manager.
			DontDestroyOnLoad(gameObject);
			
			if (_InputManager == null) {
				Debug.LogError("InputManager is required!, Please add the component to the UI event system!");
				// The lists are created only when an input manager is assigned. Without one,
				// RegisterFrame on this instance fails on a null list.
				return;
			}
			
			registeredFrames = new List<UIFrame>(); 
			frameStack = new Stack<UIFrame>();
		}
		else {
			// Later copies destroy themselves, so Instance keeps pointing at the first one.
			DestroyObject(gameObject);
		}
	}
	
	// Register a frame.
	// It makes the frame manager to know what frames are exist.
	public void RegisterFrame (UIFrame frameToRegister) {
		// Each frame is registered only once.
		if (!registeredFrames.Contains(frameToRegister)) {
			// Do not register multiple frames.
			registeredFrames.Add(frameToRegister);
		}
	}
	
	public void UnregisterFrame (UIFrame frameToUnregister) {
		registeredFrames.Remove(frameToUnregister);
	}
	
	// Set the main frame which can handle control inputs
	public void SetMainFrame (UIFrame frame) {
		// Change the current frame for controlling
		_InputManager.Frame = frame;
		
		// Forget all previous frames which used for stacking
		frameStack.Clear();
	}
	
	// Push a new frame on top current frame so that can handle control inputs
	public void PushFrame (UIFrame frame) {
		// Keep current frame, push it on to frame stack
		if (_InputManager.Frame != frame) {
			// The previous frame is pushed even if it is null, for example when no frame was set
			// yet. Pushing the frame that is already current does nothing.
			frameStack.Push(_InputManager.Frame);
			// Change the current frame for controlling
			_InputManager.Frame = frame;
		}
	}
	
	// Pop a frame down
	public void PopFrame (UIFrame frame) {
		// Only the current frame can pop. Popping after SetMainFrame, which clears the stack,
		// or without a matching push does nothing.
		if (_InputManager.Frame == frame && frameStack.Count > 0) {
			// Get the next frame from stack and make it current
			_InputManager.Frame = frameStack.Pop();
		}
	}
}
