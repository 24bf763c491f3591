// Stand-in for the MasterAudio library (DarkTonic): the master volume and custom events; no sound.
using System;
using UnityEngine;

namespace DarkTonic.MasterAudio
{
	public class MasterAudio
	{
		static MasterAudio instance;

		public static MasterAudio Instance
		{
			get { return instance ?? (instance = new MasterAudio()); }
		}

		public static float MasterVolumeLevel = 1f;

		// No sound plays: sounds, buses and playlists have nothing to start, stop, pause, mute or fade.
		public static void PlaySound(string soundGroupName)
		{
		}

		public static void PlaySound(string soundGroupName, float volumePercentage, float? pitch = null, float delaySoundTime = 0f,
			string variationName = null, bool isChaining = false, bool isSingleSubscribedPlay = false)
		{
		}

		public static void PlaySound3DAtTransform(string soundGroupName, Transform sourceTrans, float volumePercentage = 1f)
		{
		}

		public static void StopAllSoundsOfTransform(Transform sourceTrans)
		{
		}

		public static void StopBus(string busName)
		{
		}

		public static void PauseBus(string busName)
		{
		}

		public static void UnpauseBus(string busName)
		{
		}

		public static void MuteBus(string busName)
		{
		}

		public static void UnmuteBus(string busName)
		{
		}

		public static void FadeBusToVolume(string busName, float newVolume, float fadeTime, Action completionCallback = null)
		{
		}

		public static void FadePlaylistToVolume(string playlistControllerName, float targetVolume, float fadeTime)
		{
		}

		public static void StartPlaylist(string playlistName)
		{
		}

		public static void StopPlaylist()
		{
		}

		/// <summary>Sends the event to every active component that listens for it.</summary>
		public static void FireCustomEvent(string customEventName, Vector3 originPoint)
		{
			foreach (MonoBehaviour behaviour in UnityEngine.Object.FindObjectsOfType<MonoBehaviour>())
			{
				ICustomEventReceiver receiver = behaviour as ICustomEventReceiver;
				if (receiver != null && receiver.SubscribesToEvent(customEventName))
				{
					receiver.ReceiveEvent(customEventName, originPoint);
				}
			}
		}
	}

	/// <summary>A group of audio events that an event receiver lists.</summary>
	[Serializable]
	public class AudioEventGroup
	{
	}
}
