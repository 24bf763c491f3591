// Stand-in for the psai interactive music library: PsaiCoreManager, the scene object that holds the music volume.
public class PsaiCoreManager
{
	static PsaiCoreManager instance;

	public static PsaiCoreManager Instance
	{
		get { return instance ?? (instance = new PsaiCoreManager()); }
	}

	/// <summary>0..1.</summary>
	public float volume = 1f;
}
