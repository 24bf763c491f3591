/*
 * Maps a 160 by 90 cell grid onto a 16:9 area of the object named Canvas, centered vertically, and
 * clamps UI positions inside the canvas. GetValues measures the canvas and caches cell sizes in
 * static fields that other code reads, and drawGrid marks those values as fresh.
 * GetRealPosition(int,int) sets showing, and the next Update clears showing and drawGrid so the
 * values are measured again later. Static copies of Inspector lists let callers hide bubbles and
 * toggle psaiGO.
 */
using UnityEngine;
using System.Collections.Generic;

public class GridTilemap : MonoBehaviour {

	public	List<Transform>	mainObjects;
	/// <summary>
	/// Filled in Awake so static methods can reach Inspector-assigned objects; they stay null until
	/// an instance has woken.
	/// </summary>
	public	static	List<Transform>	mainObjectsS		= null;
	public	GameObject	psaiGO;
	public	static GameObject	psaiGOS;

	public	static bool		drawGrid	= false;
	static	GameObject		canvas		= null;

	public	static float	deltaX		= 0;
	public	static float	deltaY		= 0;
	public	static float	yStart		= 0;

	static	bool			showing		= false;

	public	static	int		currentCalls;

	void	Awake ()
	{
		showing = false;
		mainObjectsS = mainObjects;
		psaiGOS = psaiGO;
	}

	void	Update ()
	{
		if (showing == true)
		{
			showing = false;
			drawGrid = false;
		}
	}

	/// <summary>
	/// Measures only when the values aren't already marked fresh, so repeated calls in one frame
	/// reuse them.
	/// </summary>
	public	static	void	ShowGrid ()
	{
		currentCalls = 0;
		if (drawGrid == false)
		{
			drawGrid = true;
			GetValues ();
		}
	}

	public	static	void	HideGrid ()
	{
		drawGrid = false;
	}

	/// <summary>
	/// Turns cell indices into canvas units; e.g. a 1600 by 1000 canvas gives screenHeight 900,
	/// yStart 50 and cell sizes 10, so cell (80,45) maps to (800,500).
	/// </summary>
	public	static	Vector3	GetRealPosition (int xValue, int yValue)
	{
		showing = true;
		if (drawGrid == false)
			GetValues ();
		Vector3 rValue = Vector3.zero;
		rValue.x = deltaX * xValue;
		rValue.y = yStart + deltaY * yValue;
		return (rValue);
	}

	public	static	Vector3	GetRealPosition (Vector3 inputVector, Rect inputRect)
	{
		float inputHeight = inputRect.height;
		// Margins are half the rect plus 10% of the canvas on each axis; e.g. canvas width 1600
		// and rect width 200 clamp x to between 260 and 1340.
		float height = inputRect.height / 2.0f + GetCanvasHeight () * 0.1f;
		float width = inputRect.width / 2.0f + GetCanvasWidth () * 0.1f;

		if (inputVector.y < height)
			inputVector.y = height;
		else if (inputVector.y > GetCanvasHeight () - height)
			inputVector.y = GetCanvasHeight () - height;

		if (inputVector.x < width)
			inputVector.x = width;
		else if (inputVector.x > GetCanvasWidth () - width)
			inputVector.x = GetCanvasWidth () - width;

		return (inputVector);
	}

	public	static	float	GetCanvasWidth ()
	{
		// The Canvas object is looked up once and cached; without an object of that name the
		// GetComponent call fails.
		if (canvas == null)
		{
			canvas = GameObject.Find ("Canvas");
		}

		Rect myRt = canvas.GetComponent<RectTransform> ().rect;
		float width = myRt.width;
		return (width);
	}

	public	static	float	GetCanvasHeight ()
	{
		if (canvas == null)
		{
			canvas = GameObject.Find ("Canvas");
		}

		Rect myRt = canvas.GetComponent<RectTransform> ().rect;
		float height = myRt.height;
		return (height);
	}

	public	static	void	GetValues ()
	{
		drawGrid = true;
		if (canvas == null)
		{
			canvas = GameObject.Find ("Canvas");
		}

		Rect myRt = canvas.GetComponent<RectTransform> ().rect;
		float width = myRt.width;
		float height = myRt.height;
		// Height of a 16:9 area as wide as the canvas, rounded to whole units.
		float screenHeight = Mathf.Round(width * 9.0f / 16.0f);

		yStart = (height - screenHeight) / 2.0f;
		deltaX = width / 160.0f;
		deltaY = screenHeight / 90.0f;
	}

	public	static	void	HideAllBubbles ()
	{
		if (mainObjectsS != null)
		{
			Vector3 a = Vector3.zero;
			a.z = 1.0f;
			// Scaling x and y to zero with z 1 hides each listed object without deactivating it;
			// null entries are skipped.
			for (int f = 0; f < mainObjectsS.Count; f++)
			{
				if (mainObjectsS[f] != null)
					mainObjectsS[f].localScale = a;
			}
		}
	}

	public	static	void	SwitchPsai ()
	{
		if (psaiGOS != null)
			psaiGOS.SetActive (!psaiGOS.activeSelf);
	}
}
