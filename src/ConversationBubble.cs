/*
 * Places a UI bubble through GridTilemap. It clamps a target position inside the canvas using the
 * bubble's rect, and turns the bubble's scaled size into grid-cell limits.
 */
using UnityEngine;

public class ConversationBubble : MonoBehaviour {

	public	RectTransform			rectTransform;

	public	float					xPos					= 0f;
	public	float					yPos					= 0f;

	public	string					text					= "test";

	public	void		GetLimits	()
	{
		Rect rt = rectTransform.rect;
	}

	public	Vector3		GetRealPosition (Vector3 targetPos)
	{
		Rect rt = rectTransform.rect;

		return	(GridTilemap.GetRealPosition (targetPos, rt));
	}

	public	void		GetLimits (ref int xLowerLimit, ref int xUpperLimit, ref int yLowerLimit, ref int yUpperLimit)
	{
		GridTilemap.ShowGrid ();

		Rect rt = rectTransform.rect;
		// Half the scaled bubble width in grid cells, rounded up, plus an 8-cell margin; the grid
		// is 160 by 90, so upper limits mirror the lower ones. E.g. width 320, deltaX 8, scale 1
		// gives 28 and 132.
		xLowerLimit = (int)Mathf.Ceil ( (rt.width / GridTilemap.deltaX) * rectTransform.localScale.x / 2.0f ) + 8;
		xUpperLimit = 160 - xLowerLimit;
		yLowerLimit = (int)Mathf.Ceil ( (rt.height / GridTilemap.deltaX) * rectTransform.localScale.y / 2.0f ) + 8;
		yUpperLimit = 90 - yLowerLimit;
	}
}
