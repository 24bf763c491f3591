/*
 * Loads a level in two stages behind a loading image. LoadLevel records the target name and, after
 * a one-second pause, switches to the intermediate loading scene. A RandallLevelLoaderNotifier in
 * that scene then calls OnLoadingLevelLoaded, which starts the real load of the stored level. Both
 * stages hold scene activation until Unity reports 0.9 progress and then activate. During the
 * second stage OnGUI feeds the image a combined progress value, and the image is hidden once the
 * new level has finished starting up.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using UnityEngine.SceneManagement;

public class RandallLevelLoader : MonoBehaviour {

	private const string LoadingLevelName = "Randall_LoadingScene";

	private string levelNameToLoad = string.Empty;

	private bool drawProgressBar = false;

	private AsyncOperation loadingOperation = null;

	private float timeTranscurred = 0f;

	public void LoadLevel(string leveltoLoad)
	{
		// The flag stays true until the loading scene reports in through OnLoadingLevelLoaded.
		RandallGame.Instance.IsLoadingLevel = true;

		// Kept so the second stage, started from the loading scene, knows which level to load.
		levelNameToLoad = leveltoLoad;

		StartCoroutine(InitialLoadLevelRoutine());
	}

	public void OnLoadingLevelLoaded()
	{
		RandallGame.Instance.IsLoadingLevel = false;

		StartCoroutine(LoadLevelRoutine(levelNameToLoad));
	}

	private UILoadingImage.UILoadingBackgroundImage GetCurrentLoadingImage()
	{
		// The first matching rule wins, and any level pair not listed falls back to the main menu
		// image. For example, current 5 after 3 gives PrisionToFabrica, and current 5 after 4
		// gives BosqueToFabrica.
		UILoadingImage.UILoadingBackgroundImage backgroundImage = UILoadingImage.UILoadingBackgroundImage.MainMenu;

		int currentLevel = RandallGame.Instance.CurrentLevel;

		int lastLevel = RandallGame.Instance.LastLevel;

		// Level 0 on either side takes precedence over every pair below.
		if (currentLevel == 0 || lastLevel == 0)
		{
			backgroundImage = UILoadingImage.UILoadingBackgroundImage.TutorialToCiudad;
		}
		// From Ciudad to Academia
		else if (currentLevel == 2 && lastLevel == 1)
		{
			backgroundImage = UILoadingImage.UILoadingBackgroundImage.CiudadToAcademia;
		}
		// From Academia to Prision
		else if (currentLevel == 3 && lastLevel == 2)
		{
			backgroundImage = UILoadingImage.UILoadingBackgroundImage.AcademiaToPrision;
		}
        // From Bosque to Fabrica
		else if (currentLevel == 5 && lastLevel == 4)
		{
			backgroundImage = UILoadingImage.UILoadingBackgroundImage.BosqueToFabrica;
		}
        // From Ciudad to Catacumbas
		else if (currentLevel == 6 && lastLevel == 1)
		{
			backgroundImage = UILoadingImage.UILoadingBackgroundImage.CiudadToCatacumbas;
		}
        // From Ciudad to Recicladora
		else if (currentLevel== 7 && lastLevel == 1)
		{
			backgroundImage = UILoadingImage.UILoadingBackgroundImage.CiudadToRecicladora;
		}
        // From Prision to Fabrica
		else if (currentLevel == 5 && lastLevel==3)
		{
			backgroundImage = UILoadingImage.UILoadingBackgroundImage.PrisionToFabrica;
		}
        // From Recicladora to Laboratorio
		else if (currentLevel == 8 && lastLevel==7)
		{
			backgroundImage = UILoadingImage.UILoadingBackgroundImage.RecicladoraToLaboratorio;
		}

		return backgroundImage;

	}

	private IEnumerator InitialLoadLevelRoutine()
	{
		UILoadingImage.Instance.ShowLoadingImage(GetCurrentLoadingImage());

		UILoadingImage.Instance.UpdateProgress(0f);

		yield return new WaitForSeconds(1f);

		AsyncOperation currentLoadingLevelAsyncOperation = SceneManager.LoadSceneAsync(RandallLevelLoader.LoadingLevelName);

		// While activation is held, Unity stops the reported progress at 0.9, so the loop waits
		// for that value rather than 1.
		currentLoadingLevelAsyncOperation.allowSceneActivation = false;

		while (currentLoadingLevelAsyncOperation.progress < 0.9f)
		{
			// The wait is 0.1 times the fixed step, e.g. 0.002 s at 0.02, so the check effectively
			// runs every frame.
			yield return new WaitForSeconds(0.1f * Time.fixedDeltaTime);
		}

		currentLoadingLevelAsyncOperation.allowSceneActivation = true;
	}

	private IEnumerator LoadLevelRoutine(string LevelName)
	{
		MainSceneController.RestartObject();

		drawProgressBar = true;

		loadingOperation = SceneManager.LoadSceneAsync(LevelName);

		loadingOperation.allowSceneActivation = false;

		while (loadingOperation.progress < 0.9f)
		{
			yield return new WaitForSeconds(0.1f * Time.fixedDeltaTime);
		}

		loadingOperation.allowSceneActivation = true;

		// Waits for activation to finish before the operation is cleared; from then on OnGUI uses
		// the fixed base of one half.
		yield return loadingOperation;

		loadingOperation = null;

		if (!LevelName.Equals("Randall_MainMenu"))
		{
			// Other levels keep the image up until MainSceneController finishes its startup, while
			// the main menu skips this wait.
			while (!MainSceneController.HasFinishedStartup)
			{
				yield return new WaitForSeconds(Time.fixedDeltaTime);
			}
		}

		drawProgressBar = false;

		yield return new WaitForSeconds(1f);

		UILoadingImage.Instance.HideLoadingImage();

		yield return null;
	}

	void OnGUI()
	{
		if (drawProgressBar)
		{
			// Scene loading fills the first half: Unity progress 0.9 maps to 0.45, and once the
			// operation is cleared the base is 0.5. The scene's own startup progress is then added
			// on top.
			float progress = (loadingOperation != null) ? loadingOperation.progress / 2f : 0.5f;

			timeTranscurred += Time.fixedDeltaTime;

			progress += MainSceneController.CurrentLoadProgress();

			UILoadingImage.Instance.UpdateProgress(progress);
		}
	}
}
