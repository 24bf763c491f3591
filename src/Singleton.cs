using UnityEngine;

/// <summary>
/// Base of a component that the scene holds once. Instance is looked up the first time it is asked
/// for (and again after that object is destroyed), so the subclass keeps its own Awake.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
	private static T _instance;

	public static T Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = (T)FindObjectOfType(typeof(T));
			}
			return _instance;
		}
	}
}
