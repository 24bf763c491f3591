// Stand-in for the psai interactive music library: PsaiCore, the music state the game sets and reads (theme, intensity, paused, stopped); no sound.
namespace psai.net
{
	public enum PsaiState
	{
		notready,
		playing,
		silence,
		rest
	}

	public class PsaiInfo
	{
		public PsaiState psaiState;
		public bool paused;
		public int effectiveThemeId;
		public float currentIntensity;
	}

	public class SegmentInfo
	{
		public int id;
		public float intensity;
	}

	/// <summary>
	/// A theme is triggered at an intensity. A theme triggered and then held (HoldCurrentIntensity(true)) plays on
	/// top of the basic mood; one that is not held becomes the basic mood, which ReturnToLastBasicMood goes back to.
	/// Each theme plays as one segment whose id is the theme id.
	/// </summary>
	public class PsaiCore
	{
		static PsaiCore instance;

		int themeId = -1, basicMoodId = -1, previousBasicMoodId = -1, cutSceneReturnId = -1;
		float intensity, basicMoodIntensity, previousBasicMoodIntensity, cutSceneReturnIntensity;
		bool held, paused, inCutScene;

		public static PsaiCore Instance
		{
			get { return instance ?? (instance = new PsaiCore()); }
		}

		public void TriggerMusicTheme(int themeId, float intensity)
		{
			previousBasicMoodId = basicMoodId;
			previousBasicMoodIntensity = basicMoodIntensity;
			basicMoodId = themeId;
			basicMoodIntensity = intensity;
			Play(themeId, intensity);
		}

		public void HoldCurrentIntensity(bool hold)
		{
			if (hold && !held && basicMoodId == themeId)
			{
				// The theme just triggered plays on top: the basic mood is the one before it.
				basicMoodId = previousBasicMoodId;
				basicMoodIntensity = previousBasicMoodIntensity;
			}
			held = hold;
		}

		public void ReturnToLastBasicMood(bool immediately = false)
		{
			held = false;
			if (basicMoodId >= 0)
			{
				Play(basicMoodId, basicMoodIntensity);
			}
		}

		public void CutSceneEnter(int themeId, float intensity)
		{
			if (!inCutScene)
			{
				cutSceneReturnId = this.themeId;
				cutSceneReturnIntensity = this.intensity;
				inCutScene = true;
			}
			Play(themeId, intensity);
		}

		public void CutSceneLeave(bool immediately, bool reset)
		{
			if (inCutScene)
			{
				inCutScene = false;
				if (cutSceneReturnId >= 0)
				{
					Play(cutSceneReturnId, cutSceneReturnIntensity);
				}
				else
				{
					StopMusic(immediately);
				}
			}
		}

		public void StopMusic(bool immediately)
		{
			themeId = -1;
			intensity = 0f;
			held = false;
		}

		public void SetPaused(bool setPaused)
		{
			paused = setPaused;
		}

		public PsaiInfo GetPsaiInfo()
		{
			PsaiInfo info = new PsaiInfo();
			info.psaiState = themeId >= 0 ? PsaiState.playing : PsaiState.silence;
			info.paused = paused;
			info.effectiveThemeId = themeId;
			info.currentIntensity = intensity;
			return info;
		}

		public int GetCurrentThemeId()
		{
			return themeId;
		}

		public int GetCurrentSegmentId()
		{
			return themeId;
		}

		public SegmentInfo GetSegmentInfo(int segmentId)
		{
			SegmentInfo info = new SegmentInfo();
			info.id = segmentId;
			info.intensity = segmentId >= 0 && segmentId == themeId ? intensity : 0f;
			return info;
		}

		void Play(int themeId, float intensity)
		{
			this.themeId = themeId;
			this.intensity = intensity;
		}
	}
}
