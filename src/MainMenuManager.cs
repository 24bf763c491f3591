/*
 * Keeps the menu panels and shows one at a time by index, turning all the others off first. On
 * Start it shows menu 0 and sets the two bars in menu 2 to the saved music and effects volumes.
 */
using UnityEngine;
using System.Collections.Generic;

public class MainMenuManager : MonoBehaviour 
{
   public List<GameObject> MenuList;
   public int SelectedMenu;
	// Use this for initialization
	void Start () 
    {
        DeSelectAllMenus();
        SelectMenu(0);

	    float soundMusicVolume = GameDataController.Instance.GetMusicVolume();
        float soundFxVolume = GameDataController.Instance.GetFxVolume();

        // Transform.Find looks for these bars by name among the panel's direct children.
        MenuList[2].transform.Find("MusicVolumeBar").transform.localScale = new Vector2(soundMusicVolume, 1);
        MenuList[2].transform.Find("FxVolumeBar").transform.localScale = new Vector2(soundFxVolume, 1);
	}

    public void SelectMenu(int index)
    {
        DeSelectAllMenus();
        MenuList[index].SetActive(true);
    }

    public void DeSelectAllMenus()
    {
        foreach(GameObject menu in MenuList)
        {
            menu.SetActive(false);
        }
    }

}
