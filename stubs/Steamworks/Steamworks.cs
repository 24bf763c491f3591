// Stand-in for the Steamworks.NET platform service: not running unless the host starts it; stats and achievements kept in memory only.
using System;
using System.Collections.Generic;

namespace Steamworks
{
	public enum EResult
	{
		k_EResultOK = 1,
		k_EResultFail = 2,
		k_EResultInvalidParam = 8
	}

	public struct AppId_t
	{
		public uint m_AppId;

		public AppId_t(uint value)
		{
			m_AppId = value;
		}
	}

	public struct CGameID
	{
		public ulong m_GameID;

		public CGameID(AppId_t appId)
		{
			m_GameID = appId.m_AppId;
		}

		public static explicit operator ulong(CGameID id)
		{
			return id.m_GameID;
		}
	}

	public struct UserStatsReceived_t
	{
		public ulong m_nGameID;
		public EResult m_eResult;
	}

	public struct UserStatsStored_t
	{
		public ulong m_nGameID;
		public EResult m_eResult;
	}

	public struct UserAchievementStored_t
	{
		public ulong m_nGameID;
		public string m_rgchAchievementName;
		public uint m_nCurProgress;
		public uint m_nMaxProgress;
	}

	/// <summary>A registered handler for one kind of callback; Dispatch calls every live one.</summary>
	public class Callback<T>
	{
		static readonly List<Callback<T>> registered = new List<Callback<T>>();
		readonly Action<T> handler;

		Callback(Action<T> handler)
		{
			this.handler = handler;
		}

		public static Callback<T> Create(Action<T> handler)
		{
			Callback<T> callback = new Callback<T>(handler);
			registered.Add(callback);
			return callback;
		}

		internal static void Dispatch(T data)
		{
			foreach (Callback<T> callback in registered.ToArray())
			{
				callback.handler(data);
			}
		}
	}

	public static class SteamUtils
	{
		public static AppId_t GetAppID()
		{
			return new AppId_t(SteamManager.Initialized ? SteamManager.AppId : 0u);
		}
	}

	/// <summary>
	/// Achievements set and stored in memory. Each call answers at once (false when the service is not running),
	/// and the callbacks a real store or request would send are sent before the call returns.
	/// </summary>
	public static class SteamUserStats
	{
		static readonly HashSet<string> achieved = new HashSet<string>();
		static readonly HashSet<string> unstored = new HashSet<string>();

		static ulong GameId
		{
			get { return SteamManager.AppId; }
		}

		public static bool RequestCurrentStats()
		{
			if (!SteamManager.Initialized)
			{
				return false;
			}
			UserStatsReceived_t data = new UserStatsReceived_t();
			data.m_nGameID = GameId;
			data.m_eResult = EResult.k_EResultOK;
			Callback<UserStatsReceived_t>.Dispatch(data);
			return true;
		}

		public static bool GetAchievement(string name, out bool achievedFlag)
		{
			achievedFlag = SteamManager.Initialized && achieved.Contains(name);
			return SteamManager.Initialized && !string.IsNullOrEmpty(name);
		}

		public static bool SetAchievement(string name)
		{
			if (!SteamManager.Initialized || string.IsNullOrEmpty(name))
			{
				return false;
			}
			if (achieved.Add(name))
			{
				unstored.Add(name);
			}
			return true;
		}

		public static bool StoreStats()
		{
			if (!SteamManager.Initialized)
			{
				return false;
			}
			foreach (string name in new List<string>(unstored))
			{
				UserAchievementStored_t stored = new UserAchievementStored_t();
				stored.m_nGameID = GameId;
				stored.m_rgchAchievementName = name;
				Callback<UserAchievementStored_t>.Dispatch(stored);
			}
			unstored.Clear();
			UserStatsStored_t data = new UserStatsStored_t();
			data.m_nGameID = GameId;
			data.m_eResult = EResult.k_EResultOK;
			Callback<UserStatsStored_t>.Dispatch(data);
			return true;
		}

		public static bool ResetAllStats(bool achievementsToo)
		{
			if (!SteamManager.Initialized)
			{
				return false;
			}
			if (achievementsToo)
			{
				achieved.Clear();
				unstored.Clear();
			}
			return true;
		}
	}
}

/// <summary>
/// Whether the Steam service runs. It does not unless the host calls Start; Stop ends it.
/// </summary>
public static class SteamManager
{
	public static bool Initialized { get; private set; }

	public static uint AppId { get; private set; }

	public static void Start(uint appId)
	{
		AppId = appId;
		Initialized = true;
	}

	public static void Stop()
	{
		Initialized = false;
	}
}
