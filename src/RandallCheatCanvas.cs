/*
 * Builds a cheat screen canvas: after the base setup it adds a white, centred title label showing
 * cheatName, and the back key asks the cheat frame to pop the canvas.
 */
using UnityEngine;

public class RandallCheatCanvas : RandallHUDCanvas
{
    public string cheatName;

    public static Font ArialFont
    {
        // Fetched from the engine's built-in resources on every get, not cached.
        get { return (Font)Resources.GetBuiltinResource(typeof(Font), "Arial.ttf"); }
    }

    public override void InitializeCanvas() 
	{
		base.InitializeCanvas();

        CreateTitle();
    }

    private void CreateTitle()
    {
        GameObject gui = new GameObject();
        gui.name = "Title";
        gui.transform.parent = this.transform;

        RectTransform rect = gui.AddComponent<RectTransform>();
        // Anchors at the top-left corner with a centred pivot, so position (100, -25) with size
        // 200x50 puts the box's left edge at x 0 and its top edge at y 0, flush in the corner.
        rect.anchorMin = new Vector2(0, 1);
        rect.anchorMax = new Vector2(0, 1);
        rect.pivot = new Vector2(0.5f, 0.5f);
        rect.anchoredPosition = new Vector2(100, -25);
        rect.sizeDelta = new Vector2(200, 50);

        CanvasRenderer renderer = gui.AddComponent<CanvasRenderer>();
        UnityEngine.UI.Text text = gui.AddComponent<UnityEngine.UI.Text>();
        text.text = cheatName;
        text.font = ArialFont;
        text.fontSize = 25;
        text.alignment = TextAnchor.MiddleCenter;
        text.color = Color.white;
    }

	public override void OnBackKey () 
	{
		RandallCheatFrame.Instance.PopCanvas();
	}
}
