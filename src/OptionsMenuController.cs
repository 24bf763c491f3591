/*
 * Routes the option buttons: 0 opens menu 2, the volume bars panel, 1 opens menu 3, and 2 returns
 * to menu 0.
 */
using UnityEngine;

public class OptionsMenuController : MenuControllerBase {


    public override void AcceptButton(int index)
    {
        DeSelectButtons();
        SelectedButton = index;

        if(SelectedButton == 0)
            manager.SelectMenu(2);
        if (SelectedButton == 1)
            manager.SelectMenu(3);
        if (SelectedButton == 2)
            manager.SelectMenu(0);        
    }
}
