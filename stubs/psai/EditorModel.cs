// Stand-in for the psai interactive music library: the editor's music model (themes, groups, segments, audio data) that psai.Editor's data classes copy.
using System.Collections.Generic;

namespace psai.Runtime
{
	public enum CompatibilityType
	{
		undefined,
		allowed_implicitly,
		allowed_always,
		allowed_manually,
		blocked_implicitly,
		blocked_manually,
		logically_impossible
	}
}

namespace psai.Editor
{
	using psai.Runtime;

	public abstract class PsaiMusicEntity
	{
		public string Name = string.Empty;
	}

	public class AudioData
	{
		public string FilePathRelativeToProjectDir;
		public float Bpm;
		public float PreBeats;
		public float PostBeats;
		public bool CalculatePostAndPrebeatLengthBasedOnBeats;
		public int PreBeatLengthInSamples;
		public int PostBeatLengthInSamples;
		public int TotalLengthInSamples;
		public int SampleRate;
	}

	public class Segment : PsaiMusicEntity
	{
		public AudioData AudioData = new AudioData();
		public int Id;
		public bool IsAutomaticBridgeSegment;
		public float Intensity;
		public bool IsUsableAtStart;
		public bool IsUsableInMiddle;
		public bool IsUsableAtEnd;
		public int ThemeId;
		public List<int> Serialization_ManuallyBlockedSegmentIds = new List<int>();
		public List<int> Serialization_ManuallyLinkedSegmentIds = new List<int>();
		public CompatibilityType DefaultCompatibiltyAsFollower;
		public Group Group;
	}

	public class Group : PsaiMusicEntity
	{
		public string Description;
		public int Serialization_Id;
		public List<int> Serialization_ManuallyBlockedGroupIds = new List<int>();
		public List<int> Serialization_ManuallyLinkedGroupIds = new List<int>();
		public List<int> Serialization_ManualBridgeSegmentIds = new List<int>();
		public readonly List<Segment> Segments = new List<Segment>();
		public Theme Theme;

		public void AddSegment(Segment segment)
		{
			segment.Group = this;
			Segments.Add(segment);
		}
	}

	public class Theme : PsaiMusicEntity
	{
		public int Id;
		public string Description = string.Empty;
		public int ThemeTypeInt;
		public float IntensityAfterRest;
		public int MusicPhaseSecondsAfterRest;
		public int MusicPhaseSecondsGeneral;
		public int RestSecondsMin;
		public int RestSecondsMax;
		public int FadeoutMs;
		public int Priority;
		public float WeightingSwitchGroups;
		public float WeightingIntensityVsVariance;
		public float WeightingLowPlaycountVsRandom;
		public readonly List<Group> Groups = new List<Group>();

		public void AddGroup(Group group)
		{
			group.Theme = this;
			Groups.Add(group);
		}
	}
}
