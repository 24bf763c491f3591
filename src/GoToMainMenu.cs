/*
 * Each frame waits until RandallGame exists and allows the main menu, then passes the erase flag
 * and requests the menu; isLoadingMainMenu makes this happen only once.
 */
using UnityEngine;

public class GoToMainMenu : MonoBehaviour
{
    private bool alreadyEraseData;

    private bool isLoadingMainMenu;


    // Update is called once per frame
    void Update()
    {
        if (!isLoadingMainMenu && RandallGame.Instance && RandallGame.Instance.CanEnterMainMenu)
        {
            isLoadingMainMenu = true;
            RandallGame.Instance.DataWasErasedAtStart = alreadyEraseData;
            RandallGame.Instance.GoToMainMenu();
        }
    }

}
