/*
 * Copies a psai music model between the live Theme, Group, Segment and AudioData objects and flat
 * [Serializable] mirror classes that hold only public fields. Each mirror has a GetDataFrom that
 * reads from a model object and a SetDataTo that writes back, and both walk the same nesting: a
 * theme holds groups and a group holds segments. At each level the base name is copied first, then
 * the scalar fields, then the children. When writing back, fresh Group, Segment and AudioData
 * objects are built, linked to their parent, filled and then registered through AddGroup or
 * AddSegment.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using psai.Editor;
using psai.Runtime;

/// \cond DOXYGEN_IGNORE

namespace psai.Editor
{
    /// <summary>
    /// Base for the theme, group and segment mirrors, holding the name they share. The constructor
    /// is protected, so only subclasses are created.
    /// </summary>
    [Serializable]
    public abstract class PsaiMusicEntityData
    {
        /// <summary>
        /// Defaults to an empty string, so a new mirror never carries a null name.
        /// </summary>
        public string name = String.Empty;

        protected PsaiMusicEntityData()
        {
        }

        /// <summary>
        /// Subclass overloads take Segment, Group or Theme and call this first. Overload choice
        /// follows the argument's static type: if a Segment is passed as a PsaiMusicEntity, only
        /// the name is copied.
        /// </summary>
        public void GetDataFrom(PsaiMusicEntity data)
        {
            this.name = data.Name;
        }

        public void SetDataTo(PsaiMusicEntity data)
        {
            data.Name = this.name;
        }
    }

    //-----------------------------------------------------------------------------------------------------------

    [Serializable]
    public class AudioDataData
    {
        /// <summary>
        /// Mirror of AudioData, copied one field at a time with no conversion.
        /// </summary>
        public string FilePathRelativeToProjectDir;

        public float Bpm;
        public float PreBeats;
        public float PostBeats;
        /// <summary>
        /// This flag and the beat counts are stored next to the sample lengths. Nothing here
        /// recomputes either set from the other; both are copied exactly as they stand.
        /// </summary>
        public bool CalculatePostAndPrebeatLengthBasedOnBeats;
        public int PreBeatLengthInSamples;
        public int PostBeatLengthInSamples;
        public int TotalLengthInSamples;
        public int SampleRate;

        /// <summary>
        /// Plain field copy with no checks, so zero or negative sample counts pass through
        /// unchanged.
        /// </summary>
        public void GetDataFrom(AudioData data)
        {
            //use the object to assign all our public members from passed-in object
            this.FilePathRelativeToProjectDir = data.FilePathRelativeToProjectDir;

            this.Bpm = data.Bpm;
            this.PreBeats = data.PreBeats;
            this.PostBeats = data.PostBeats;
            this.CalculatePostAndPrebeatLengthBasedOnBeats = data.CalculatePostAndPrebeatLengthBasedOnBeats;
            this.PreBeatLengthInSamples = data.PreBeatLengthInSamples;
            this.PostBeatLengthInSamples = data.PostBeatLengthInSamples;
            this.TotalLengthInSamples = data.TotalLengthInSamples;
            this.SampleRate = data.SampleRate;
        }

        public void SetDataTo(AudioData data)
        {
            //use the object to assign all our public members to passed-in object
            data.FilePathRelativeToProjectDir = this.FilePathRelativeToProjectDir;

            data.Bpm = this.Bpm;
            data.PreBeats = this.PreBeats;
            data.PostBeats = this.PostBeats;
            data.CalculatePostAndPrebeatLengthBasedOnBeats = this.CalculatePostAndPrebeatLengthBasedOnBeats;
            data.PreBeatLengthInSamples = this.PreBeatLengthInSamples;
            data.PostBeatLengthInSamples = this.PostBeatLengthInSamples;
            data.TotalLengthInSamples = this.TotalLengthInSamples;
            data.SampleRate = this.SampleRate;
        }
    }

    //-----------------------------------------------------------------------------------------------------------

    [Serializable]
    public class SegmentData : PsaiMusicEntityData
    {
        /// <summary>
        /// Created up front, so GetDataFrom can fill it without a null check.
        /// </summary>
        public AudioDataData audioData = new AudioDataData();
        public int Id;
        public bool IsAutomaticBridgeSegment;
        public float Intensity;
        public bool IsUsableAtStart;
        public bool IsUsableInMiddle;
        public bool IsUsableAtEnd;
        public int ThemeId;
        /// <summary>
        /// Cross-links to other segments are kept as integer ids rather than references, so they
        /// can be serialized.
        /// </summary>
        public List<int> Serialization_ManuallyBlockedSegmentIds = new List<int>();
        public List<int> Serialization_ManuallyLinkedSegmentIds = new List<int>();
        public CompatibilityType DefaultCompatibiltyAsFollower;

        public void GetDataFrom(Segment data)
        {
            base.GetDataFrom(data);

            //object-specfic data next
            this.audioData.GetDataFrom(data.AudioData);

            //use the object to assign all our public members from passed-in object
            this.Id = data.Id;
            this.IsAutomaticBridgeSegment = data.IsAutomaticBridgeSegment;
            this.Intensity = data.Intensity;
            this.IsUsableAtStart = data.IsUsableAtStart;
            this.IsUsableInMiddle = data.IsUsableInMiddle;
            this.IsUsableAtEnd = data.IsUsableAtEnd;
            this.ThemeId = data.ThemeId;
            // The list object itself is assigned, not its elements copied. The mirror and the
            // segment then share one list, and editing either one shows in both.
            this.Serialization_ManuallyBlockedSegmentIds = data.Serialization_ManuallyBlockedSegmentIds;
            this.Serialization_ManuallyLinkedSegmentIds = data.Serialization_ManuallyLinkedSegmentIds;
            this.DefaultCompatibiltyAsFollower = data.DefaultCompatibiltyAsFollower;
        }

        public void SetDataTo(Segment data)
        {
            // Writes the name through the base class before the segment-specific fields.
            base.SetDataTo(data);

            //object-specfic data next
            data.AudioData = new AudioData();
            this.audioData.SetDataTo(data.AudioData);

            //use the object to assign all our public members to passed-in object
            data.Id = this.Id;
            data.IsAutomaticBridgeSegment = this.IsAutomaticBridgeSegment;
            data.Intensity = this.Intensity;
            data.IsUsableAtStart = this.IsUsableAtStart;
            data.IsUsableInMiddle = this.IsUsableInMiddle;
            data.IsUsableAtEnd = this.IsUsableAtEnd;
            data.ThemeId = this.ThemeId;
            // As in GetDataFrom, the list references are shared, not copied.
            data.Serialization_ManuallyBlockedSegmentIds = this.Serialization_ManuallyBlockedSegmentIds;
            data.Serialization_ManuallyLinkedSegmentIds = this.Serialization_ManuallyLinkedSegmentIds;
            data.DefaultCompatibiltyAsFollower = this.DefaultCompatibiltyAsFollower;
        }
    }

    //-----------------------------------------------------------------------------------------------------------

    [Serializable]
    public class GroupData : PsaiMusicEntityData
    {
        /// <summary>
        /// Nested segment mirrors, filled by GetDataFrom and turned back into Segment objects by
        /// SetDataTo.
        /// </summary>
        public List<SegmentData> Segments = new List<SegmentData>();
        public string Description;
        /// <summary>
        /// Group links and bridge segments are stored as ids, for the same reason the segment
        /// mirror stores ids.
        /// </summary>
        public int Serialization_Id;
        public List<int> Serialization_ManuallyBlockedGroupIds = new List<int>();
        public List<int> Serialization_ManuallyLinkedGroupIds = new List<int>();
        public List<int> Serialization_ManualBridgeSegmentIds = new List<int>();

        public void GetDataFrom(Group data)
        {
            base.GetDataFrom(data);

            //use the object to assign all our public members from passed-in object
            this.Description = data.Description;
            this.Serialization_Id = data.Serialization_Id;
            // Each of these three lists is assigned by reference, not copied element by element.
            this.Serialization_ManuallyBlockedGroupIds = data.Serialization_ManuallyBlockedGroupIds;
            this.Serialization_ManuallyLinkedGroupIds = data.Serialization_ManuallyLinkedGroupIds;
            this.Serialization_ManualBridgeSegmentIds = data.Serialization_ManualBridgeSegmentIds;

            //get data for each Segment and add to list
            foreach (Segment segment in data.Segments)
            {
                SegmentData newSegmentData = new SegmentData();
                newSegmentData.GetDataFrom(segment);
                this.Segments.Add(newSegmentData);
            }
        }

        public void SetDataTo(Group data)
        {
            base.SetDataTo(data);

            //use the object to assign all our public members to passed-in object
            data.Description = this.Description;
            data.Serialization_Id = this.Serialization_Id;
            data.Serialization_ManuallyBlockedGroupIds = this.Serialization_ManuallyBlockedGroupIds;
            data.Serialization_ManuallyLinkedGroupIds = this.Serialization_ManuallyLinkedGroupIds;
            data.Serialization_ManualBridgeSegmentIds = this.Serialization_ManualBridgeSegmentIds;

            //set data for each Segment and add to list
            foreach (SegmentData segmentData in this.Segments)
            {
                // Each segment mirror becomes a brand-new Segment. Its Group back-reference is set
                // before the fields are written, and only then is it registered with AddSegment.
                // This method does not remove segments the group already had.
                Segment newSegment = new Segment();
                newSegment.Group = data;
                segmentData.SetDataTo(newSegment);
                data.AddSegment(newSegment);
            }
        }
    }

    //-----------------------------------------------------------------------------------------------------------

    [Serializable]
    public class ThemeData : PsaiMusicEntityData
    {
        /// <summary>
        /// Same id that segments refer to through ThemeId.
        /// </summary>
        public int Id;
        public List<GroupData> Groups = new List<GroupData>();
        public string Description = string.Empty;
        /// <summary>
        /// The theme type is carried as a plain int and copied without checking whether it is
        /// valid.
        /// </summary>
        public int ThemeTypeInt;
        
        /// <summary>
        /// Rest, phase, fade and weighting settings are copied as is. For example, RestSecondsMin
        /// is not checked against RestSecondsMax here.
        /// </summary>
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


        public void GetDataFrom(Theme data)
        {
            base.GetDataFrom(data);

            //use the object to assign all our public members from passed-in object
            this.Id = data.Id;
            this.Description = data.Description;
            this.ThemeTypeInt = data.ThemeTypeInt;
            this.IntensityAfterRest = data.IntensityAfterRest;
            this.MusicPhaseSecondsAfterRest = data.MusicPhaseSecondsAfterRest;
            this.MusicPhaseSecondsGeneral = data.MusicPhaseSecondsGeneral;
            this.RestSecondsMin = data.RestSecondsMin;
            this.RestSecondsMax = data.RestSecondsMax;
            this.FadeoutMs = data.FadeoutMs;
            this.Priority = data.Priority;
            this.WeightingSwitchGroups = data.WeightingSwitchGroups;
            this.WeightingIntensityVsVariance = data.WeightingIntensityVsVariance;
            this.WeightingLowPlaycountVsRandom = data.WeightingLowPlaycountVsRandom;

            //get data for each Group and add to list
            foreach (Group group in data.Groups)
            {
                GroupData newGroupData = new GroupData();
                newGroupData.GetDataFrom(group);
                this.Groups.Add(newGroupData);
            }
        }

        /// <summary>
        /// Rebuilds the whole tree: each group is created new, and that group's SetDataTo creates
        /// its segments. The model ends up with objects separate from the mirrors, except for the
        /// shared id lists.
        /// </summary>
        public void SetDataTo(Theme data)
        {
            base.SetDataTo(data);
                                
            //use the object to assign all our public members to passed-in object
            data.Id = this.Id;
            data.Description = this.Description;
            data.ThemeTypeInt = this.ThemeTypeInt;
            data.IntensityAfterRest = this.IntensityAfterRest;
            data.MusicPhaseSecondsAfterRest = this.MusicPhaseSecondsAfterRest;
            data.MusicPhaseSecondsGeneral = this.MusicPhaseSecondsGeneral;
            data.RestSecondsMin = this.RestSecondsMin;
            data.RestSecondsMax = this.RestSecondsMax;
            data.FadeoutMs = this.FadeoutMs;
            data.Priority = this.Priority;
            data.WeightingSwitchGroups = this.WeightingSwitchGroups;
            data.WeightingIntensityVsVariance = this.WeightingIntensityVsVariance;
            data.WeightingLowPlaycountVsRandom = this.WeightingLowPlaycountVsRandom;

            //set data for each Group and add to list
            foreach (GroupData groupData in this.Groups)
            {
                // The Theme back-reference is set before the group is filled and added through
                // AddGroup. Groups already on the theme are not removed by this method.
                Group newGroup = new Group();
                newGroup.Theme = data;
                groupData.SetDataTo(newGroup);
                data.AddGroup(newGroup);
            }
        }
    }
}

/// \endcond //DOXYGEN_IGNORE
