/*
 * Handles the main menu's buttons: 0 starts a new game from the first level after a fade, 1 opens
 * menu 1, and 2 quits the application.
 */
using UnityEngine;
using System.Collections;

public class MainMenuController : MenuControllerBase {

    public Animator fadeOutAnim;

    public override void AcceptButton(int index)
    {
        DeSelectButtons();
        SelectedButton = index;
		if (SelectedButton == 0)
		{
			GameDataController.Instance.CurrentSlot = -1;

			GameDataController.Instance.EraseDemoSlot();
			LevelsMapController.Instance.SetFirstLevel();
			fadeOutAnim.SetBool("DoFadeOut",true);

			// Stopping earlier coroutines means each accept restarts the wait instead of queuing
			// another scene load.
			StopAllCoroutines();
			StartCoroutine(StartLevel());
			
		}
            

        if (SelectedButton == 1)
        {
            manager.SelectMenu(1);
        }

        if (SelectedButton == 2)
        {
            Application.Quit();
        }

    }

    IEnumerator StartLevel()
    {
        yield return new WaitForSeconds(6);
        Application.LoadLevelAsync(LevelsMapController.Instance.GetCurrentSceneName());
    }
}
