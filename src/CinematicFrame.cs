/*
 * Keeps one scene-surviving list of cinematic entries, each naming a destination level and spawn
 * point, and plays them on request. PlayCinematic looks up the entry: an unlocked one sends the
 * player straight to its destination. Otherwise the entry is unlocked, its movie is loaded from
 * Resources, and a coroutine waits on CinematicController before LoadNextLevel travels.
 * currentCinematic and currentVideo carry the choice from PlayCinematic to PlayVideo and
 * LoadNextLevel, so they must be set before either of those runs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class CinematicItem 
{
	public CinematicType type = CinematicType.Intro;
	/// <summary>
	/// Unity does not serialize this flag, so every entry starts locked and an unlock lasts only
	/// while this object lives.
	/// </summary>
	[System.NonSerialized]
	public bool unlocked = false;
	public int LevelToLoad = 0;
	public int SpawnPointID = 0;
}
public class CinematicFrame : MonoBehaviour 
{
	private const string RUTA = "Cinematics/";
	public List<CinematicItem> cinematicsDataList = new List<CinematicItem>();
	
	private static CinematicFrame cmInstance;
	private CinematicType currentCinematic = CinematicType.Intro;
	
	private MovieTexture currentVideo = null;
	
	public static CinematicFrame Instance
	{
		get
		{
			return cmInstance;
		}
		set
		{
			cmInstance = value;
		}
	}
	
	public CinematicType CurrentCinematic
	{
		get
		{
			return currentCinematic;
		}
	}
	
	public MovieTexture CurrentVideo
	{
		get
		{
			return currentVideo;
		}
	}
	
	// Use this for initialization
	void Awake () 
	{
		// The first copy registers itself and survives scene loads; any later copy, such as one
		// placed in a reloaded scene, destroys its own GameObject.
		if (Instance == null)
		{
			Instance = this;
			DontDestroyOnLoad( gameObject );
		} 
		else 
		{
			Destroy (gameObject);
		}
	}
	
	void Start () 
	{
	}
	
	public bool IsCinematicUnlocked( CinematicType type )
	{
		// Defaults to true, so a type with no entry in the list counts as unlocked.
		bool unlocked = true;
		CinematicItem cinematic = GetCinematicItemByType( type );
		if( cinematic != null )
		{
			unlocked = cinematic.unlocked;
		}
		
		return unlocked;
	}
	
	public void PlayCinematic( CinematicType type )
	{
		CinematicItem cinematicItem = GetCinematicItemByType( type );
		// Already unlocked: skip the video and travel straight there. First time: unlock it, then
		// either travel at once when no video loads, or save the destination, play the video and
		// travel after it.
		if( cinematicItem.unlocked )
		{
			RandallGame.Instance.TravelToLevel( cinematicItem.LevelToLoad, cinematicItem.SpawnPointID, 0 );
		}
		else
		{
			cinematicItem.unlocked = true;
			currentCinematic = type;
			
			currentVideo = GetMovieByType( type );
			if( currentVideo == null )
				LoadNextLevel ();
			else
			{
				RandallGame.Instance.CurrentLevel = cinematicItem.LevelToLoad;
				RandallGame.Instance.CurrentSpawnPoint = cinematicItem.SpawnPointID;
				RandallGame.Instance.SaveGame ();
				StartCoroutine( PlayVideo() );
			}
		}
	}

	IEnumerator PlayVideo()
	{
		// The level's video player shows it (screen, sound, skip, control off) from the same folder.
		CinematicController.Instance.Play( currentVideo.name );
		// Waits for playback to start before waiting for it to end; with only the second loop, the
		// coroutine would fall through at once if IsPlaying were still false on the first check.
		while( !CinematicController.Instance.IsPlaying )
			yield return null;
		while( CinematicController.Instance.IsPlaying )
			yield return null;
		LoadNextLevel();
	}

	public void LoadNextLevel ()
	{	
		Resources.UnloadAsset( currentVideo);
		CinematicItem cinematicItem = GetCinematicItemByType( currentCinematic );
		RandallGame.Instance.ForcedTravelToLevel( cinematicItem.LevelToLoad, cinematicItem.SpawnPointID );
	}	
	
	public CinematicItem GetCinematicItemByType( CinematicType type )
	{
		CinematicItem cinematicItem = null;
		// The loop stops at the first match, so when two entries share a type the earlier one
		// wins; no match returns null.
		for( int i = 0; i < cinematicsDataList.Count && cinematicItem == null; ++i )
		{
			CinematicItem item = cinematicsDataList[i];
			if( item.type == type )
			{
				cinematicItem = item;
			}
		}
		
		return cinematicItem;
	}
	
	MovieTexture GetMovieByType( CinematicType type )
	{
		string nombre = null;
		switch( type )
		{
			case CinematicType.Intro:
			{
				nombre = "Cinematic01_SFX_Audio";
				break;
			}
			
			case CinematicType.NookHistory:
			{
				nombre = "Cinematic01_SFX_Audio";
				break;
			}
			
			case CinematicType.Flashback:
			{
				nombre = "Cinematic01_SFX_Audio";
				break;
			}
			
			case CinematicType.AlternateEnding:
			{
				nombre = "Cinematic01_SFX_Audio";
				break;
			}
			
			case CinematicType.CannonEnding:
			{
				nombre = "Cinematic01_SFX_Audio";
				break;
			}
		}
		
		
		string ruta = RUTA+nombre;

		Object prefab = Resources.Load(ruta);
		
		// The cast gives null when nothing loads or the asset is not a MovieTexture, which
		// PlayCinematic treats as no video and travels at once.
		return prefab as MovieTexture;

	}
}
