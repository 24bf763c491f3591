/*
 * Draws a single fill panel over the sections of a RandallBaseBar. RefreshBar rebuilds the
 * sections and a fresh fill panel when the section count changes or no panel exists yet. It then
 * resizes the panel only when the progress value differs from the last one, and Progress reports
 * that last value.
 */
using UnityEngine;
using UnityEngine.UI;

public class RandallContinuousBar : RandallBaseBar
{
	[Header("ProgressBar DATA")]
	public RandallContinuousBarProgressPanel progressPanelData;

    protected GameObject progressPanel;

	// All internal data
	private float lastProgress = -1;
	private int lastSections = -1;

	#region Public Methods and Properties
	public float Progress
	{
		get
		{
			return lastProgress;
		}
	}

	/// <summary>
	/// Sections are checked first because a rebuild resets lastProgress to -1, which makes the
	/// progress check below redraw the new panel.
	/// </summary>
	public override void RefreshBar(float progress, int sections)
	{
		// if bar sections need to be updated
		if (sections != lastSections ||	progressPanel == null)
		{
			ClearBar();
			CreateProgresPanel();
			CreateBar(sections);
			lastProgress = -1; // force update
		}

		if (FloatsNotEquals(progress,lastProgress))
		{
			UpdateProgresPanel(progress);
		}

		// save as last
		lastProgress = progress;
		lastSections = sections;
	}

	#endregion

	#region Private Methods

	private void CreateProgresPanel()
	{
		GameObject go = new GameObject("barProgress");
		RectTransform goRT = go.AddComponent<RectTransform>();
		goRT.parent = GetComponent<RectTransform>();

		goRT.anchorMin = new Vector2(0, 0);
		goRT.anchorMax = new Vector2(0, 1);
		goRT.pivot = new Vector2(0.5f, 0.5f);
		goRT.localPosition = Vector3.zero;
		goRT.localScale = Vector3.one;
		goRT.anchoredPosition = new Vector2(0, 0);
		goRT.sizeDelta = new Vector2(1, 0);

		CanvasRenderer cr = go.AddComponent<CanvasRenderer>();

		Image barImg = go.AddComponent<Image>();
		barImg.sprite = progressPanelData.image;

		progressPanel = go;
	}


	protected virtual void UpdateProgresPanel(float progress)
	{
		RectTransform goRT = progressPanel.GetComponent<RectTransform>();

		// calculate x
		float width = BarWidth - progressPanelData.leftSpace - progressPanelData.rightSpace;
		width *= progress;

		// The pivot is centred and the anchors sit on the left edge, so the centre lies half the
		// width in from leftSpace. Example: BarWidth 100, both spaces 5 and progress 0.5 give
		// width 45 and x 27.5, so the fill runs from 5 to 50.
		float x = width*0.5f + progressPanelData.leftSpace;

		goRT.anchoredPosition = new Vector2(x, 0);
		goRT.sizeDelta = new Vector2(width, 0);

		// The anchors stretch vertically, so the vertical insets come from offsets. The x parts
		// are kept so the horizontal size just set stays.
		goRT.offsetMin = new Vector2(goRT.offsetMin.x, progressPanelData.bottomSpace);
		goRT.offsetMax = new Vector2(goRT.offsetMax.x, -progressPanelData.topSpace);
	}

	#endregion
}
