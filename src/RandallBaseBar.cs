/*
 * Builds a horizontal UI bar out of sprite sections. ClearBar removes the old children, then
 * CreateBar lays out a header, a number of body pieces and a footer from left to right as Image
 * children and sizes the parent to their total width. RefreshBar is virtual and does nothing here.
 */
using UnityEngine;
using UnityEngine.UI;

public class RandallBaseBar : MonoBehaviour 
{
	[Header("Bar construction DATA")]
	public RandallBaseBarSection barHeader;
	public RandallBaseBarSection barBody;
	public RandallBaseBarSection barFooter;
	
	[Header("Global bar DATA")]
	public float barHeight;
	float barWidth;
	public float BarWidth{ get { return barWidth; } }
	
	public Vector3 initialPosition = new Vector3( 0, 0, 0);
	public Vector2 initialScale;
	
	public virtual void RefreshBar( float progress, int sections )
	{	
	}
	

	
	protected void ClearBar()
	{
		RectTransform rectTransform = GetComponent<RectTransform>();	
		foreach (RectTransform child in rectTransform) 
		{
			// Destroy only takes effect at the end of the frame, so DetachChildren unparents the
			// children now and a CreateBar in the same frame starts from an empty parent.
			DestroyObject( child.gameObject );
		}
		
		rectTransform.DetachChildren();
	}
	
	protected void CreateBar( int sections )
	{
		RectTransform rectTransform = GetComponent<RectTransform>();
		
		barWidth = 0;
		// Create Header
		CreateBarSection( rectTransform, barHeader, "barHeader", barWidth );
		barWidth += barHeader.width;
		
		// Create Body
		int safeSections = sections  > 0 ? sections :0;
		for( int i = 0; i < safeSections; ++i )
		{
			CreateBarSection( rectTransform, barBody, "barBody-"+i, barWidth );		
			barWidth += barBody.width;
		}
		
		// Create Footer
		CreateBarSection( rectTransform, barFooter, "barFooter", barWidth );	
		barWidth += barFooter.width;
	
		// Example: a header of 10, three bodies of 20 and a footer of 10 give a width of 80; with
		// initialScale.x at 2 the parent moves right by 80, half of its scaled width.
		rectTransform.anchoredPosition3D = initialPosition + new Vector3( barWidth * initialScale.x * 0.5f, 0, 0 );
		rectTransform.localScale = initialScale;
		rectTransform.sizeDelta = new Vector2( barWidth, barHeight );
	}
	
	GameObject CreateBarSection( RectTransform parent, RandallBaseBarSection section, string name, float startingWidth )
	{
		GameObject childObject = new GameObject("BarSection");
		childObject.name = name;
		RectTransform rectTransform = childObject.AddComponent<RectTransform>();
		rectTransform.parent = parent;
		
		// Anchors sit on the parent's left edge and stretch over its full height; with a centred
		// pivot, placing the centre at startingWidth plus half the width puts the left edge at
		// startingWidth.
		rectTransform.anchorMin = new Vector2( 0, 0 );
		rectTransform.anchorMax = new Vector2( 0, 1 );
		rectTransform.pivot = new Vector2(0.5f, 0.5f);
		rectTransform.sizeDelta = new Vector2( section.width, 0 );
		rectTransform.localPosition = Vector3.zero;
		rectTransform.localScale = Vector3.one;
		
		float width = section.width * 0.5f;
		rectTransform.anchoredPosition3D = new Vector3( startingWidth + width, 0, 0 );
		
		CanvasRenderer renderer = childObject.AddComponent<CanvasRenderer>();
		Image image = childObject.AddComponent<Image>(); 
		image.sprite = section.image;
		return childObject;
	}
	
	protected bool FloatsNotEquals(float a, float b) 
	{
		if(a>b) 
		{
			// float.Epsilon is the smallest positive float, so nearly any difference counts as not
			// equal.
			return (a-b > float.Epsilon);
		} 
		else 
		{
			return (b-a > float.Epsilon);
		}	
	}
}
