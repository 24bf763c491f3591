using UnityEngine;

/// <summary>
/// Also runs in edit mode. Application.isEditor is true in editor play mode too, so the object is
/// hidden there as well; builds activate it in Awake.
/// </summary>
[ExecuteInEditMode]
public class DeactivateOnEditor : MonoBehaviour {

	void	Awake ()
	{
		if (!Application.isEditor)
			gameObject.SetActive (true);
	}

	// Update is called once per frame
	void	Update ()
	{
		if (Application.isEditor)
			gameObject.SetActive (false);
	}
}
