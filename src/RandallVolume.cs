/*
 * Volume bar whose integer Value from 0 to 100 drives Progress, so 70 gives 0.7. Selection toggles
 * a glow object and the disable icons; without a glow object it changes neither.
 */
using DarkTonic.MasterAudio;
using UnityEngine;

public class RandallVolume : UIBar
{
	public GameObject glowFXObj;

	private int _Value;

	public int Value
	{
		get{
			return _Value;
		}
		set{
			_Value = value;
			Progress = _Value/100f;
		}
	}

	protected override void OnSelectedChange()
	{
		if (glowFXObj == null) {
			return;
		}

		if (Selected) {
			GameObjectUtils.SafeSetActive (glowFXObj, true);
			SetDisableIcons (false);
		} else {
			GameObjectUtils.SafeSetActive (glowFXObj, false);
			SetDisableIcons (true);
		}
	}
}
