using UnityEngine;

public class SetConversationPosition : MonoBehaviour {

	// Use this for initialization
	void	Start ()
	{
		
	}
	
	// Update is called once per frame
	void	Update ()
	{
	
	}

	/// <summary>
	/// Needs an object named "Canvas". Uses the same 16:9 rounding as GridTilemap.GetValues, e.g. a
	/// width of 1920 gives 1080.
	/// </summary>
	public	void	GetCanvasPosition ()
	{
		GameObject canvas = GameObject.Find ("Canvas");

		Rect myRt = canvas.GetComponent<RectTransform> ().rect;
		float width = myRt.width;
		Vector3[] corners = new Vector3[4];
		canvas.GetComponent<RectTransform> ().GetWorldCorners (corners);

		float height = width * 9.0f / 16.0f;
		height = Mathf.Round (height);
	}
}
