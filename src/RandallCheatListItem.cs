/*
 * Holds one cheat list entry's page and label, and shows or hides its highlight object whenever
 * Selected is set.
 */
using UnityEngine;
using UnityEngine.UI;

public class RandallCheatListItem : MonoBehaviour
{
	[SerializeField] GameObject selectedObject;
	[SerializeField] Text nameText;
    
	bool isSelected = false;
	public RandallCheatCanvas CheatCanvas { get; set; }

	public void SetText(string text)
	{
		if( nameText )
		{
			nameText.text = text;
		}
	}

	public bool Selected
	{
		get{	return isSelected;	}
		set
		{
			isSelected = value;
			if( selectedObject )
			{
				selectedObject.SetActive( value );
			}
		}
	}
}
