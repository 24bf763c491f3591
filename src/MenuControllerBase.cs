/*
 * Shared logic for a menu panel. Each frame it reads input, moves the highlight up or down through
 * ButtonList, passes left and right to the virtual horizontal hooks, and sends Accept to
 * AcceptButton with the highlighted index. Subclasses override the hooks and AcceptButton to give
 * each menu its behaviour.
 */
using UnityEngine;
using System.Collections.Generic;

public class MenuControllerBase : MonoBehaviour {

    public List<ButtonChanger> ButtonList;
    public int SelectedButton;

    public MainMenuManager manager;
    private Animator anim;

    private bool ActiveAxis = true;
    private bool ActiveHAxis = true;
	// Use this for initialization
	void Awake () 
    {       
        SelectedButton = 0;
        ActiveAxis = true;
        ActiveHAxis = true;
	}
	void Start()
	{
		anim = GetComponent<Animator>();
		// The manager is taken from the parent, so this object must sit directly under the
		// MainMenuManager.
		manager = transform.parent.GetComponent<MainMenuManager>();
		DeSelectButtons();
		ButtonList[SelectedButton].ChangeSprite(true);
	}
	// Update is called once per frame
	void Update () 
    {
        // One step per press: an axis acts again only once it is back at rest.
        float vertical = RandallInputManager.Instance.CharacterActions.Vertical.RawValue;
        float horizontal = RandallInputManager.Instance.CharacterActions.Horozontal.RawValue;
        // A positive vertical value moves to the next, higher index.
        if (ActiveAxis && vertical != 0)
        {
            DeSelectButtons();
            if (vertical > 0)
                SelectNextButton();
            else
                SelectPreviousButton();
        }
        ActiveAxis = vertical == 0;
        if (ActiveHAxis && horizontal != 0)
        {
            if (horizontal > 0)
                SelectNextHorizontal();
            else
                SelectPrevioustHorizontal();
        }
        ActiveHAxis = horizontal == 0;
        if (RandallInputManager.Instance.UIActions.Accept.WasPressed)
            AcceptButton(SelectedButton);
    }

    public virtual void SelectNextHorizontal()
    {
        
    }
    public virtual void SelectPrevioustHorizontal()
    {
    
    }

    /// <summary>
    /// Called on mouse hover by ButtonMouseTrigger; it clears every highlight before lighting the
    /// chosen button.
    /// </summary>
    public void SelectButton(int index)
    {
        DeSelectButtons();
        SelectedButton = index;
        ButtonList[SelectedButton].ChangeSprite(true);
    }

    public virtual void AcceptButton(int index)
    {
        
    }


    private void SelectNextButton()
    {
        // The index clamps at the ends: with three buttons, next from 2 stays at 2 and only
        // re-lights it after the deselect in Update.
        if (ButtonList.Count > (SelectedButton + 1)) {
			SelectedButton += 1;
		}
        ButtonList[SelectedButton].ChangeSprite(true);
    }

    private void SelectPreviousButton()
    {
        if ((SelectedButton - 1) >= 0) {
			SelectedButton -= 1;
		}
        ButtonList[SelectedButton].ChangeSprite(true);
    }

    public void DeSelectButtons()
    {
        foreach (ButtonChanger button in ButtonList)
        {
            button.ChangeSprite(false);
        }
    }
}
