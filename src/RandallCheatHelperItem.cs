/*
 * Colours a cheat entry's label from two flags and repaints it whenever either is set: green when
 * highlighted and on, yellow when highlighted and off, blue when only on, and white otherwise.
 */
using UnityEngine;
using UnityEngine.UI;

public class RandallCheatHelperItem : MonoBehaviour 
{
	public RandallCheatHelperAction itemAction = RandallCheatHelperAction.None;
    public Text itemText;

    bool _Active = false;
	public bool Active
	{
		get
		{
			return _Active;
		}
		set
		{
			_Active = value;
			 
			UpdateItem();
		}
	}
	
 	bool _Selected = false;
	public bool Selected
	{
		get
		{
			return _Selected;
		}
		set
		{
			_Selected = value;
			
			UpdateItem();
		}
	}
	
	void UpdateItem()
	{
		if( Selected )
		{
			if( Active )
			{
				itemText.color = Color.green;
			}
			else
			{
				itemText.color = Color.yellow;
			}
		}
		else
		{
			if( Active )
			{
				itemText.color = Color.blue;
			}
			else
			{
				itemText.color = Color.white;
			}
		}
	}
}
