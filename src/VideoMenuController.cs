/*
 * Left and right on button 0 step through resolutions, and on button 1 through quality levels,
 * keeping the returned value and a flag that a choice was made. Accepting button 2 applies only
 * the settings that were chosen and returns to menu 1.
 */
using UnityEngine;

public class VideoMenuController : MenuControllerBase {

    public ResolutionButtonController resController;
    public QualityButtonController qualController;
    private ResolutionStruct currentResolution;
    private bool resolutionChosen;
    private int currentQualitySetting;
    private bool qualityChosen;
    
    public override void SelectNextHorizontal()
    {
        if(SelectedButton == 0)
        {
            currentResolution = resController.SelectNextResolution();
            resolutionChosen = true;
        }
		if (SelectedButton == 1)
		{
			currentQualitySetting = qualController.SelectNextQSetting();
			qualityChosen = true;
		}
    }
    public override void SelectPrevioustHorizontal()
    {
        if (SelectedButton == 0)
        {
            currentResolution = resController.SelectPreviousResolution();
            resolutionChosen = true;
        }
		if(SelectedButton == 1)
		{
			currentQualitySetting = qualController.SelectPreviousQSetting();
			qualityChosen = true;
		}
    }
    public override void AcceptButton(int index)
    {
        // Unlike the other menus, this neither clears highlights nor changes SelectedButton.
        if (index == 2)
        {
            print("setted  " + currentResolution.width + " " + currentResolution.height);
            print ("setted  " + currentQualitySetting);
            if (resolutionChosen)
                Screen.SetResolution(currentResolution.width, currentResolution.height, true);
            if (qualityChosen)
                QualitySettings.SetQualityLevel(currentQualitySetting, false);
            manager.SelectMenu(1);
        }
    }
}
