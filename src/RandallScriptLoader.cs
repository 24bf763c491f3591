/*
 * Bootstraps the game when a scene starts without one. If no RandallGame exists, it instantiates
 * the pre-game list, the game prefab and the post-game list in that order; otherwise it destroys
 * its own object.
 */
using UnityEngine;
using System.Collections.Generic;

public class RandallScriptLoader : MonoBehaviour {

	public List<GameObject> preGameInstanceList;

	public GameObject gameInstancePrefab;

	public List<GameObject> postGameInstanceList;

	public bool createHUDSetup = true;

	public int levelId = -1;

	void Awake()
	{
		if (RandallGame.Instance != null)
		{
			GameObject.Destroy(this.gameObject);

			return;
		}

		foreach (GameObject currentPreInstance in preGameInstanceList)
		{
			GameObject.Instantiate(currentPreInstance);
		}

		GameObject.Instantiate(gameInstancePrefab);

		foreach (GameObject currentPostInstance in postGameInstanceList)
		{
			GameObject.Instantiate(currentPostInstance);
		}
	}

	// Use this for initialization
	void Start () {
		if (createHUDSetup)
		{
			// HUD setup is added only when createHUDSetup is enabled.
			gameObject.AddComponent<RandallHUDSetup>();
		}
	}
}
