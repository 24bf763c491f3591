/*
 * Owns the main menu's canvases. Awake finds one instance of each canvas type in the scene, stores
 * it, and registers this frame as the main frame when a manager exists. The canvases then reach
 * each other through the read-only properties, as RandallPressStart does with MainMenuCanvas
 * through MenuFrame.
 */
using UnityEngine;

public class RandallMainMenuFrame : UIFrame
{
	public RandallMainMenu MainMenuCanvas
	{
		get{
				return _MainMenuCanvas;
		}
	}
	
	public RandallPressStart PressStartCanvas
	{
		get{
				return _PressStartCanvas;
		}
	}

	public RandallNewGame NewGameDialog
	{
		get {
				return _NewGameDialogCanvas;
		}
	}

	public RandallOptions OptionsCanvas
	{
		get {
				return _OptionsCanvas;
		}
	}

	public RandallKeyBindings KeybindingsCanvas
	{
		get {
				return _KeybindingsCanvas;
		}
	}

	public RandallGameModeSelection GameModeSelectionDialog
	{
		get {
				return _GameModeSelectionDialog;
		}
	}

	public RandallEraseDataDialog EraseDataDialog
	{
		get {
				return _EraseDataDialog;
		}
	}

	protected override void Awake()
	{
		base.Awake();

		// FindObjectOfType returns only an active object, and null when none is found, so a canvas
		// that is missing or inactive at Awake leaves its property null for the frame's lifetime.
		_MainMenuCanvas = FindObjectOfType( typeof( RandallMainMenu ) ) as RandallMainMenu;

		_PressStartCanvas = FindObjectOfType( typeof( RandallPressStart ) ) as RandallPressStart;

		_NewGameDialogCanvas = FindObjectOfType( typeof( RandallNewGame ) ) as RandallNewGame;

		_OptionsCanvas = FindObjectOfType( typeof( RandallOptions ) ) as RandallOptions;

		_KeybindingsCanvas = FindObjectOfType( typeof( RandallKeyBindings ) ) as RandallKeyBindings;

		_GameModeSelectionDialog = FindObjectOfType( typeof( RandallGameModeSelection ) ) as RandallGameModeSelection;

		_EraseDataDialog = FindObjectOfType( typeof( RandallEraseDataDialog ) ) as RandallEraseDataDialog;

		if( null != UIFrameManager.Instance )
		{
			UIFrameManager.Instance.SetMainFrame( this );
		}
	}

	private RandallMainMenu _MainMenuCanvas;
	private RandallPressStart _PressStartCanvas;
	private RandallNewGame _NewGameDialogCanvas;
	private RandallOptions _OptionsCanvas;
	private RandallKeyBindings _KeybindingsCanvas;
	private RandallGameModeSelection _GameModeSelectionDialog;
	private RandallEraseDataDialog _EraseDataDialog;
}
