// Stand-in for the MasterAudio library (DarkTonic): the mixer state the game sets and reads (volumes, buses, playlist, custom events); no sound.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DarkTonic.MasterAudio
{
	public class MasterAudio
	{
		/// <summary>A volume that may be fading, in real time, towards a target.</summary>
		public class Level
		{
			float from = 1f, to = 1f, start, duration;
			Action onDone;

			public float Value
			{
				get
				{
					float t = duration <= 0f ? 1f : (Time.realtimeSinceStartup - start) / duration;
					if (t >= 1f && onDone != null)
					{
						Action done = onDone;
						onDone = null;
						done();
					}
					return Mathf.Lerp(from, to, Mathf.Clamp01(t));
				}
			}

			public void FadeTo(float target, float seconds, Action callback)
			{
				from = Value;
				to = target;
				start = Time.realtimeSinceStartup;
				duration = seconds;
				onDone = callback;
			}
		}

		public class Bus
		{
			public readonly Level Volume = new Level();
			public bool Muted;
			public bool Paused;
		}

		static MasterAudio instance;
		static readonly Dictionary<string, Bus> buses = new Dictionary<string, Bus>();
		static readonly Dictionary<string, Level> playlistVolumes = new Dictionary<string, Level>();

		public static MasterAudio Instance
		{
			get { return instance ?? (instance = new MasterAudio()); }
		}

		public static float MasterVolumeLevel = 1f;

		/// <summary>The playlist last started, and whether it is playing.</summary>
		public static string CurrentPlaylist { get; private set; }
		public static bool PlaylistPlaying { get; private set; }

		/// <summary>The name of the last sound asked for (nothing is heard).</summary>
		public static string LastSoundPlayed { get; private set; }

		public static Bus GetBus(string busName)
		{
			Bus bus;
			if (!buses.TryGetValue(busName, out bus))
			{
				bus = new Bus();
				buses[busName] = bus;
			}
			return bus;
		}

		public static Level GetPlaylistVolume(string playlistControllerName)
		{
			Level level;
			if (!playlistVolumes.TryGetValue(playlistControllerName, out level))
			{
				level = new Level();
				playlistVolumes[playlistControllerName] = level;
			}
			return level;
		}

		public static void PlaySound(string soundGroupName)
		{
			PlaySound(soundGroupName, 1f, null, 0f, null, false, false);
		}

		public static void PlaySound(string soundGroupName, float volumePercentage, float? pitch = null, float delaySoundTime = 0f,
			string variationName = null, bool isChaining = false, bool isSingleSubscribedPlay = false)
		{
			LastSoundPlayed = soundGroupName;
		}

		public static void PlaySound3DAtTransform(string soundGroupName, Transform sourceTrans, float volumePercentage = 1f)
		{
			LastSoundPlayed = soundGroupName;
		}

		/// <summary>No sound plays, so there is nothing to stop.</summary>
		public static void StopAllSoundsOfTransform(Transform sourceTrans)
		{
		}

		/// <summary>No sound plays, so there is nothing to stop; the bus keeps its settings.</summary>
		public static void StopBus(string busName)
		{
			GetBus(busName);
		}

		public static void PauseBus(string busName)
		{
			GetBus(busName).Paused = true;
		}

		public static void UnpauseBus(string busName)
		{
			GetBus(busName).Paused = false;
		}

		public static void MuteBus(string busName)
		{
			GetBus(busName).Muted = true;
		}

		public static void UnmuteBus(string busName)
		{
			GetBus(busName).Muted = false;
		}

		public static void FadeBusToVolume(string busName, float newVolume, float fadeTime, Action completionCallback = null)
		{
			GetBus(busName).Volume.FadeTo(newVolume, fadeTime, completionCallback);
		}

		public static void FadePlaylistToVolume(string playlistControllerName, float targetVolume, float fadeTime)
		{
			GetPlaylistVolume(playlistControllerName).FadeTo(targetVolume, fadeTime, null);
		}

		public static void StartPlaylist(string playlistName)
		{
			CurrentPlaylist = playlistName;
			PlaylistPlaying = true;
		}

		public static void StopPlaylist()
		{
			PlaylistPlaying = false;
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
