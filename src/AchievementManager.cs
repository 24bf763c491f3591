using UnityEngine;

using Steamworks;

/// <summary>
/// Persistent singleton that requests Steam stats, stores them when m_bStoreStats is set and
/// unlocks achievements by index.
/// </summary>
public class AchievementManager : MonoBehaviour
{
	public enum EClientGameState {
		k_EClientGameActive = 0,
		k_EClientGameWinner = 1,
		k_EClientGameLoser  = 2
	};
	
	// Game ID
	private CGameID m_GameID;
	
	// Did we get the stats from Steam?
	private bool m_bRequestedStats;
	private bool m_bStatsValid;
	
	// Should we store stats this frame?
	private bool m_bStoreStats;

	private static AchievementManager instance;

	public static AchievementManager Instance{
		get{return instance;}
	}

	void Awake(){
		if (instance != null){
			Destroy (instance);
		}
		// The last instance to run Awake becomes Instance and survives scene loads.
		instance = this;
		DontDestroyOnLoad (instance);
	}
	//game state
	private float m_flGameFeetTraveled = 0.0f;
	private float m_ulTickCountGameStart = 0;
	private double m_flGameDurationSeconds = 0.0f;

	//stats
	private int m_nTotalGamesPlayed = 0;
	private int m_nTotalNumWins = 0;
	private int m_nTotalNumLosses = 0;

	//stats numericas
	private float m_flTotalFeetTraveled = 0.0f;
	private float m_flMaxFeetTraveled = 0.0f;
	private float m_flAverageSpeed = 0.0f;

	/// <summary>
	/// These strings are the achievement API names passed to Steam, so they must match the names
	/// configured for the app exactly.
	/// </summary>
	public const string A_NEW_WORLD = "A new world";
	public const string MULTIPASS = "Multipass";
	public const string FREE_AT_LAST = "Free at last";
	public const string INTO_THE_FIERY_PIT = "Into the fiery pit";
	public const string THERE_IS_MORE_TO_THIS = "There is more to this...";
	public const string THIS_IS_THE_END = "This is the end";
	public const string ALL_THIS_POWER = "All this power";
	public const string A_PIECE_OF_PAPER = "A piece of paper";
	public const string SILENT_AND_COLD = "Silent and cold";
	public const string SOMETHING_BURNING_IN_THE_HEARTH = "Something burning in the hearth";
	public const string WHO_AM_I = "Who am I?";
	public const string TRUE_WINNER = "True winner";
	public const string BRONZE_CHAMP = "Bronze champion";
	public const string SILVER_CHAMP = "Silver champion";
	public const string GOLD_CHAMP = "Gold champion";
	public const string EASY_PEASY = "Easy peasy";
	public const string UNSTOPPABLE = "Unstoppable";
	
	// Callbacks
	protected Callback<UserStatsReceived_t> m_UserStatsReceived;
	protected Callback<UserStatsStored_t> m_UserStatsStored;
	protected Callback<UserAchievementStored_t> m_UserAchievementStored;
	
	void OnEnable()
	{
		// Without Steam nothing is registered, no callback ever arrives and stats never become
		// valid.
		if (!SteamManager.Initialized)
			return;
		
		// Cache the GameID for use in the Callbacks
		m_GameID = new CGameID(SteamUtils.GetAppID());
		
		// Held in fields so the registrations stay alive for this object's lifetime.
		m_UserStatsReceived = Callback<UserStatsReceived_t>.Create(OnUserStatsReceived);
		m_UserStatsStored = Callback<UserStatsStored_t>.Create(OnUserStatsStored);
		m_UserAchievementStored = Callback<UserAchievementStored_t>.Create(OnAchievementStored);
		
		// These need to be reset to get the stats upon an Assembly reload in the Editor.
		m_bRequestedStats = false;
		m_bStatsValid = false;

		// initialize the game/turn state when we start
		this.OnGameStateChange(EClientGameState.k_EClientGameActive);
	}
	
	private void Update()
	{
		if (!SteamManager.Initialized)
			return;
		
		// RequestCurrentStats is retried every frame until it returns true; validity comes only
		// from OnUserStatsReceived.
		if (!m_bRequestedStats)
		{
			// Is Steam Loaded? if no, can't get stats, done
			if (!SteamManager.Initialized)
			{
				m_bRequestedStats = true;
				return;
			}
			
			// If yes, request our stats
			bool bSuccess = SteamUserStats.RequestCurrentStats();
			
			// This function should only return false if we weren't logged in, and we already checked that.
			// But handle it being false again anyway, just ask again later.
			m_bRequestedStats = bSuccess;
		}
		
		// Nothing is stored until Steam has delivered the current stats.
		if (!m_bStatsValid){
			return;
		}
		
		// Store stats in the Steam database
		if (m_bStoreStats)
		{
			// already set any achievements in UnlockAchievement
			
			// set stats
			m_bStoreStats = !SteamUserStats.StoreStats();
		}
	}
	
	public void OnGameStateChange(EClientGameState eNewState)
	{
		if (!m_bStatsValid)
			return;
	}
	
	/// <summary>
	/// Ids 0 to 16 map to names; any other id returns string.Empty.
	/// </summary>
	string getAchievementName(int id){
	string nombre = string.Empty;
		switch (id){
		case 0:
			nombre = AchievementManager.A_NEW_WORLD;
			break;
		case 1:
			nombre = AchievementManager.MULTIPASS;
			break;
		case 2:
			nombre = AchievementManager.FREE_AT_LAST;
			break;
		case 3:
			nombre = AchievementManager.INTO_THE_FIERY_PIT;
			break;
		case 4:
			nombre = AchievementManager.THERE_IS_MORE_TO_THIS;
			break;
		case 5:
			nombre = AchievementManager.THIS_IS_THE_END;
			break;
		case 6:
			nombre = AchievementManager.ALL_THIS_POWER;
			break;
		case 7:
			nombre = AchievementManager.A_PIECE_OF_PAPER;
			break;
		case 8:
			nombre = AchievementManager.SILENT_AND_COLD;
			break;
		case 9:
			nombre = AchievementManager.SOMETHING_BURNING_IN_THE_HEARTH;
			break;
		case 10:
			nombre = AchievementManager.WHO_AM_I;
			break;
		case 11:
			nombre = AchievementManager.TRUE_WINNER;
			break;
		case 12:
			nombre = AchievementManager.BRONZE_CHAMP;
			break;
		case 13:
			nombre = AchievementManager.SILVER_CHAMP;
			break;
		case 14:
			nombre = AchievementManager.GOLD_CHAMP;
			break;
		case 15:
			nombre = AchievementManager.EASY_PEASY;
			break;
		case 16:
			nombre = AchievementManager.UNSTOPPABLE;
			break;
		}
		return nombre;
	}

	/// <summary>
	/// Sets and stores at once, bypassing m_bStoreStats, and only when the achievement reads as
	/// locked.
	/// </summary>
	public void UnlockAchievement(int id)
	{
		bool answer;
		string achievementName = getAchievementName (id);
		SteamUserStats.GetAchievement(achievementName, out answer);
		if (!answer){
			SteamUserStats.SetAchievement(achievementName);
			SteamUserStats.StoreStats();
		}
	}
	
	//-----------------------------------------------------------------------------
	// Purpose: We have stats data from Steam. It is authoritative, so update
	//			our data with those results now.
	//-----------------------------------------------------------------------------
	private void OnUserStatsReceived(UserStatsReceived_t pCallback)
	{
		if (!SteamManager.Initialized)
			return;
		
		// we may get callbacks for other games' stats arriving, ignore them
		if ((ulong)m_GameID == pCallback.m_nGameID)
		{
			if (EResult.k_EResultOK == pCallback.m_eResult)
			{
				UnityEngine.Debug.Log("Received stats and achievements from Steam\n");
				
				// This is the only place stats become valid, and Update's store step waits on it.
				m_bStatsValid = true;
			}
			else
			{
				UnityEngine.Debug.Log("RequestStats - failed, " + pCallback.m_eResult);
			}
		}
	}
	
	//-----------------------------------------------------------------------------
	// Purpose: Our stats data was stored!
	//-----------------------------------------------------------------------------
	private void OnUserStatsStored(UserStatsStored_t pCallback)
	{
		// we may get callbacks for other games' stats arriving, ignore them
		if ((ulong)m_GameID == pCallback.m_nGameID)
		{
			if (EResult.k_EResultOK == pCallback.m_eResult)
			{
				UnityEngine.Debug.Log("StoreStats - success");
			}
			else if (EResult.k_EResultInvalidParam == pCallback.m_eResult)
			{
				// One or more stats we set broke a constraint. They've been reverted,
				// and we should re-iterate the values now to keep in sync.
				UnityEngine.Debug.Log("StoreStats - some failed to validate");
				// Fake up a callback here so that we re-load the values.
				UserStatsReceived_t callback = new UserStatsReceived_t();
				// A synthetic OK result for this game ID passes both checks in OnUserStatsReceived
				// and marks the reverted stats valid again.
				callback.m_eResult = EResult.k_EResultOK;
				callback.m_nGameID = (ulong)m_GameID;
				OnUserStatsReceived(callback);
			}
			else
			{
				UnityEngine.Debug.Log("StoreStats - failed, " + pCallback.m_eResult);
			}
		}
	}
	
	//-----------------------------------------------------------------------------
	// Purpose: An achievement was stored
	//-----------------------------------------------------------------------------
	private void OnAchievementStored(UserAchievementStored_t pCallback)
	{
		// We may get callbacks for other games' stats arriving, ignore them
		if ((ulong)m_GameID == pCallback.m_nGameID)
		{
			// A max progress of zero means a full unlock; anything else is a progress notice.
			if (0 == pCallback.m_nMaxProgress)
			{
				UnityEngine.Debug.Log("Achievement '" + pCallback.m_rgchAchievementName + "' unlocked!");
			}
			else
			{
				UnityEngine.Debug.Log("Achievement '" + pCallback.m_rgchAchievementName + "' progress callback, (" + pCallback.m_nCurProgress + "," + pCallback.m_nMaxProgress + ")");
			}
		}
	}
}
