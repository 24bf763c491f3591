/*
 * Drives the pause menu: SelectPreviousButton and SelectNextButton choose a button index, and
 * AcceptButton acts on it by either resuming play or restarting from the first level. Both actions
 * hide PauseGUI, restore Time.timeScale to 1 and set GameStateController's state to Playing.
 * ScrollSections cycles a coloured section sphere and copies the section number into
 * GameDataController.
 */
using UnityEngine;
using System.Collections.Generic;

public class PauseController:MonoBehaviour{
	
	
	
	public GameObject SectionSphere;
	public int TotalSectiones = 0;
	private int _currentSection = 0;
	public GameObject PauseGUI;
	public List<ButtonChanger> ButtonList;
	/// <summary>
	/// Index into ButtonList: 0 resumes, 1 restarts at the first level.
	/// </summary>
	public int SelectedButton = 0;
	public bool ActiveAxis = true;
	private List<Color> ColorSphere = new List<Color>();

	void Start ()
	{
		 Color color = new Color();
	   	color = Color.white; ColorSphere.Add(color);
		color = Color.red; ColorSphere.Add(color);
		color = Color.cyan; ColorSphere.Add(color);
		color = Color.green; ColorSphere.Add(color);
		color = Color.yellow; ColorSphere.Add(color);
		color = Color.blue; ColorSphere.Add(color);
		color = Color.gray; ColorSphere.Add(color); 
		color = Color.magenta; ColorSphere.Add(color);
	}
	
	private void ScrollSections(){

	    this._currentSection++;           	
	    if(this._currentSection > this.TotalSectiones) {
	         this._currentSection = 0;//Select first Element
	    }
		if(this._currentSection==0) 
			this.SectionSphere.SetActive(false);
		else{
			this.SectionSphere.GetComponent<Renderer>().material.color = this.ColorSphere[this._currentSection];
			this.SectionSphere.SetActive(true);
		}
		// Copies the section into GameDataController so its CurrentSection matches this menu's.
		GameDataController.Instance.CurrentSection = this._currentSection;
	}
	
	private void AcceptButton()
	{
        if (SelectedButton == 0)
        {
			PauseGUI.SetActive(false);
			Time.timeScale = 1;
			GameStateController.Instance.gameState = GameStateController.GameState.Playing;
        }
        if (SelectedButton == 1)
        {
			PauseGUI.SetActive(false);
			Time.timeScale = 1;
			GameStateController.Instance.gameState = GameStateController.GameState.Playing;
			LevelsMapController.Instance.SetFirstLevel();
			Application.LoadLevelAsync(LevelsMapController.Instance.GetCurrentSceneName());
        }
        if (SelectedButton == 2)
        {
        }
	}
	
	/// <summary>
	/// Moves down one but not below 0, then highlights the resulting button; other buttons keep
	/// their sprites unless DeSelectButtons runs.
	/// </summary>
	void SelectPreviousButton()
    {
		if(SelectedButton-1 >= 0)
		{
            SelectedButton--;
		}
		ButtonList[SelectedButton].ChangeSprite(true);
    }
	
	/// <summary>
	/// Moves up one but stops at the last index; for example, with three buttons at index 2 it
	/// stays at 2 and highlights it again.
	/// </summary>
	void SelectNextButton()
    {
		if(ButtonList.Count > SelectedButton+1)
		{
            SelectedButton++;
		}
		ButtonList[SelectedButton].ChangeSprite(true);
    }
	
	void DeSelectButtons()
	{
		foreach(ButtonChanger b in ButtonList)
		{
			b.ChangeSprite(false);
		}
	}

}
