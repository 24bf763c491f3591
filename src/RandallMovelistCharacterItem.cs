/*
 * List entry for the move list menus. It shows a name and image, shows a marker object while
 * selected and can show a divisor line; the locked state greys the name text.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
							
public class RandallMovelistCharacterItem : UIItem
{
	
    /// <summary>
    /// Position of the entry in its source list; the move list menu uses it to look up the matching
    /// data entry.
    /// </summary>
    public int Index { get; set; }
	
	[SerializeField]
	private GameObject selectedObject;
	
	[SerializeField]
	private Text nameText;
	
	[SerializeField]
	private Image image;
    
    [SerializeField]
    private Text unselectedNameText;
	
    [SerializeField]
    private GameObject divisorObject;
    
    /// <summary>
    /// Read only when ItemName is set. Changing Locked later does not recolour text already shown,
    /// so set it before the name.
    /// </summary>
    private bool locked = false;
	
	public string ItemName
	{
		set
		{
			if(nameText)
			{
				nameText.text = value;
				
                if(locked){
                    nameText.color = Color.grey;
                }else{
                    nameText.color = Color.white;
                }
			}
			
            if(unselectedNameText)
			{
				unselectedNameText.text = value;
				
                if(locked){
                    unselectedNameText.color = Color.grey;
                }else{
                    unselectedNameText.color = Color.white;
                }
			}
		}
	}
	
	public Sprite ItemImage
	{
		set
		{
			if(image)
			{
				image.sprite = value;
			}
		}
	}
    
    public bool Locked
    {
        get{return locked;}
        set
        {
            locked = value;
        }
    }
      
	protected override void OnSelectedChange ()
	{
		GameObjectUtils.SafeSetActive(selectedObject, Selected);
	}
	
	public void SetLastItem(bool flag){
		GameObjectUtils.SafeSetActive(divisorObject, flag);
	}	
}
