/*
 * Runs in the intermediate loading scene: one second after Start it hands control back to the
 * level loader, and meanwhile it pulses the loading text between white and black.
 */
using UnityEngine;
using UnityEngine.UI;

public class RandallLevelLoaderNotifier : MonoBehaviour 
{
	public Text loadingText;

	public float animationSpeed = 2f;

	private float deltaTime = 0f;

	void CleanUpScene()
	{
		Object[] gameControllerList = FindObjectsOfType(typeof(GameController));

		foreach (Object currentController in gameControllerList)
		{
			Destroy (currentController);
		}

		DestroyIfExist(GameObject.Find("PersistentControllers"));

		DestroyIfExist(GameController.Instance);

		GameController.Instance = null;

		DestroyIfExist(EncounterController.Instance);

		EncounterController.Instance = null;
	}

	private void DestroyIfExist(Object objectToDestroy)
	{
		if (objectToDestroy != null)
		{
			Destroy(objectToDestroy);
		}
	}
		
	void Start()
	{
		// Without a game instance, e.g. when this scene is opened directly, nothing resumes the
		// load.
		if (!RandallGame.Instance)
		{
			return;
		}

		Invoke("FinishLoading", 1f);
	}

	private void FinishLoading()
	{
		RandallGame.Instance.LevelLoader.OnLoadingLevelLoaded();
	}

	void FixedUpdate()
	{
		if (loadingText != null)
		{
			deltaTime += Time.fixedDeltaTime * animationSpeed;

			if (deltaTime >= Mathf.PI * 2f)
			{
				deltaTime = 0f;
			}

			// Maps the wrapped phase to 0..1: 0 gives mid gray, π/2 black and 3π/2 white. One
			// cycle lasts 2π/animationSpeed seconds, about 3.1 s at the default of 2.
			float lerp = 0.5f * (1f + Mathf.Sin(deltaTime));

			loadingText.color = Color.Lerp(Color.white, Color.black, lerp);
		}
	}
}
