/*
 * Adjusts the music and effects volume bars with left and right input, and saves both levels when
 * the third button is accepted. Each bar's x scale is its stored volume, kept between 0 and 1.
 */
using UnityEngine;

public class AudioMenuController : MenuControllerBase {

    public Transform MusicBar;
    public Transform FxBar;
    private Transform ActiveBar;

    public override void SelectNextHorizontal()
    {
        // Button 0 targets the music bar and button 1 the effects bar; any other button leaves the
        // method before a bar is touched.
        if (SelectedButton == 0)
            ActiveBar = MusicBar;
        if (SelectedButton == 1)
            ActiveBar = FxBar;
        else if (SelectedButton != 0)
            return;

        ActiveBar.localScale = new Vector2(ActiveBar.localScale.x + 0.1f, ActiveBar.localScale.y);
        // Clamp at the top: from 0.95 a step gives 1.05, which is stored as 1.
        if (ActiveBar.localScale.x > 1)
            ActiveBar.localScale = new Vector2(1, ActiveBar.localScale.y);
    }
    public override void SelectPrevioustHorizontal()
    {
        if (SelectedButton == 0)
            ActiveBar = MusicBar;
        if (SelectedButton == 1)
            ActiveBar = FxBar;
        else if (SelectedButton != 0)
            return;

        ActiveBar.localScale = new Vector2(ActiveBar.localScale.x - 0.1f, ActiveBar.localScale.y);
        if (ActiveBar.localScale.x < 0)
            ActiveBar.localScale = new Vector2(0, ActiveBar.localScale.y);
    }

    public override void AcceptButton(int index)
    {
        DeSelectButtons();
        SelectedButton = index;

        if (SelectedButton == 2)
        {
            GameDataController.Instance.SaveSoundVolumes(MusicBar.localScale.x,FxBar.localScale.x);
            manager.SelectMenu(1);
        }            

    }
}
