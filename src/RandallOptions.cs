/*
 * Options canvas with three volume bars and an optional back button, navigated with up and down.
 * Left and right step the selected volume by 10 within 0 to 100 and write it to the save; for
 * music and effects they also write it to the audio engines at once. A held key repeats through a
 * cooldown counted down in Update. Accept reapplies the values and closes; back closes without
 * reapplying.
 */
using UnityEngine;

public class RandallOptions : UICanvas
{
	private const int MIN_BUTTON = 1;
	private const int MAX_BUTTON = 3;

	private const int VOLUME_OPT = 1;
	private const int FX_OPT = 2;
	private const int VOICE_OPT = 3;
	private const int BACK_BUTTON = 4;

	private const int VOLUME_INCREMENT = 10;

	private const float INPUT_COOLDOWN = 0.15f;

	public RandallVolume musicVolume;
	public RandallVolume fxVolume;
	public RandallVolume voiceVolume;
	public RandallButton backButton;

	/// <summary>
	/// Selection wraps between MIN_BUTTON and this value, so the back button is reachable only when
	/// it is assigned: the value is 4 with it and 3 without.
	/// </summary>
	public int MaxButton{
		get{
			if(backButton != null)
				return BACK_BUTTON;

			return MAX_BUTTON;
		}
	}

	private int CurrentSelectedOption;

	private float ContinuousKeyCooldown;
	private bool hasChanged;

	public override void InitializeCanvas()
	{
		base.InitializeCanvas();
		CurrentSelectedOption = 1;
		SelectOption( CurrentSelectedOption );
		hasChanged = false;
	}

	public override void ShowCanvas()
	{
		base.ShowCanvas();
		CurrentSelectedOption = VOLUME_OPT;
		SelectOption( CurrentSelectedOption );
		if(!hasChanged && RandallGame.Instance){
			musicVolume.Value = RandallGame.Instance.Save.musicVolume;
			fxVolume.Value = RandallGame.Instance.Save.fxVolume;
			voiceVolume.Value = RandallGame.Instance.Save.voiceVolume;
		}
		// A negative cooldown lets the first held-key event act at once.
		ContinuousKeyCooldown = -1f;
	}

	protected override void Update()
	{
		base.Update();
		if( ContinuousKeyCooldown >= 0 )
		{
			// Once UpdateVolume sets it to 0.15, held-key events are ignored until it drops below
			// zero, giving roughly one step per 0.15 seconds.
			ContinuousKeyCooldown -= Time.deltaTime;
		}
	}

	public override void OnUpKey()
	{
		CurrentSelectedOption--;
		if( CurrentSelectedOption < MIN_BUTTON )
		{
			CurrentSelectedOption = MaxButton;
		}
		SelectOption( CurrentSelectedOption );
	}

	public override void OnDownKey()
	{
		CurrentSelectedOption++;
		if( CurrentSelectedOption > MaxButton )
		{
			CurrentSelectedOption = MIN_BUTTON;
		}
		SelectOption( CurrentSelectedOption );
	}

	public override void OnLeftKey()
	{
		UpdateVolume( -1 );
	}

	public override void OnContinuousLeftKey()
	{
		if( ContinuousKeyCooldown < 0 )
		{
			UpdateVolume( -1 );
		}
	}

	public override void OnRightKey()
	{
		UpdateVolume( 1 );
	}

	public override void OnContinuousRightKey()
	{
		if( ContinuousKeyCooldown < 0 )
		{
			UpdateVolume( 1 );
		}
	}

	private void UpdateVolume( int Direction )
	{
		ContinuousKeyCooldown = INPUT_COOLDOWN;

		// With the back button selected no case matches, so left and right only reset the
		// cooldown.
		switch( CurrentSelectedOption )
		{
		case VOLUME_OPT:
			// Example: 90 plus 10 gives 100; at 100 another step gives 110, which is clamped to
			// 100.
			musicVolume.Value = Mathf.Clamp( musicVolume.Value + VOLUME_INCREMENT * Direction, 0, 100 );
			RandallGame.Instance.Save.musicVolume = musicVolume.Value;
			PsaiCoreManager.Instance.volume = musicVolume.Value/100f; 
			hasChanged = true;
			break;

		case FX_OPT:
			fxVolume.Value = Mathf.Clamp( fxVolume.Value + VOLUME_INCREMENT * Direction, 0, 100 );
			RandallGame.Instance.Save.fxVolume = fxVolume.Value;
			DarkTonic.MasterAudio.MasterAudio.MasterVolumeLevel = fxVolume.Value/100f;
			hasChanged = true;
			break;

		case VOICE_OPT:
			voiceVolume.Value = Mathf.Clamp( voiceVolume.Value + VOLUME_INCREMENT * Direction, 0, 100 );
			RandallGame.Instance.Save.voiceVolume = voiceVolume.Value;
			hasChanged = true;
			break;
		}
	}

	public override void OnAcceptKey()
	{
		if (hasChanged && RandallGame.Instance) {
			RandallGame.Instance.Save.musicVolume = musicVolume.Value;
			RandallGame.Instance.Save.fxVolume = fxVolume.Value;
			RandallGame.Instance.Save.voiceVolume = voiceVolume.Value;

			PsaiCoreManager.Instance.volume = musicVolume.Value/100f; 
			DarkTonic.MasterAudio.MasterAudio.MasterVolumeLevel = fxVolume.Value/100f;
			hasChanged = false;
		}
		Frame.PopCanvas();
	}

	public override void OnBackKey()
	{
		// Values already written by UpdateVolume stay in the save; clearing this flag makes the
		// next ShowCanvas reload the bars from the save.
		hasChanged = false;
		Frame.PopCanvas();
	}

	private void SelectOption( int option )
	{
		musicVolume.Selected = option == VOLUME_OPT ? true : false;
		fxVolume.Selected = option == FX_OPT ? true : false;
		voiceVolume.Selected = option == VOICE_OPT ? true : false;

		if(backButton != null)
			backButton.Selected = option == BACK_BUTTON ? true : false;
	}
}
