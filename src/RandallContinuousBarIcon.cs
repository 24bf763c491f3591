/*
 * Extends the continuous bar with an avatar on its right, made of a background, an icon and a
 * hidden dead marker. It also anchors the whole bar to the top-right corner and can drain the fill
 * toward the right edge. Each RefreshBar call redraws the fill through the base, creates the
 * avatar on first use, syncs its sprite with defaultAvatar and reapplies the position. AssignIcon
 * and the BarIcon setter only change defaultAvatar, so the new sprite appears on the next refresh.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class RandallContinuousBarIcon : RandallContinuousBar
{
	[Header("IconBar DATA")]
	public Sprite iconBackground;
	public float iconBackgroundSize = 32;
	public float iconSize = 32;

	public Sprite deadIcon;
	public Sprite defaultAvatar;

	public bool decreaseLeftToRight;

	private Image iconImage; // Internal

	private Image deadImage; // Internal

	public List<ObjetoSprite> iconBGCollection = new List<ObjetoSprite>();

	#region Public Methods and Properties

	public Sprite BarIcon
	{
		get
		{
			return defaultAvatar;
		}
		set
		{
			defaultAvatar = value;
		}
	}

	/// <summary>
	/// Scans the whole list, so when several entries share a class the last one wins. With no
	/// match, defaultAvatar keeps its previous sprite.
	/// </summary>
	public void AssignIcon(EnemyClass _class)
	{
		for (int i = 0; i < iconBGCollection.Count; i++)
		{
			if (iconBGCollection[i].myClass == _class)
			{
				defaultAvatar = iconBGCollection[i].iconBackground;
			}
		}

	}

	public override void RefreshBar(float progress, int sections)
	{
		base.RefreshBar(progress, sections);

		RefreshIcon();
		CorrectBarPosition();
	}
	

	#endregion

	#region Private Methods

	private void CorrectBarPosition()
	{
		RectTransform rt = GetComponent<RectTransform>();

		// Set alignment top right
		rt.anchorMin = new Vector2(1, 1);
		rt.anchorMax = new Vector2(1, 1);
		rt.pivot = new Vector2(0.5f, 0.5f);

		// x
		float x = 0; 
		// Shifts the bar left by half its width plus the avatar background so both fit inside the
		// corner, then scales by initialScale. Example: BarWidth 200, iconBackgroundSize 32 and
		// scale 1 give x -132 and y -16.
		x -= BarWidth*0.5f;
		x -= iconBackgroundSize;
		x *= initialScale.x;

		// y
		float y = -iconBackgroundSize*initialScale.y*0.5f;

		// Set position and scale
		rt.anchoredPosition3D = initialPosition + new Vector3(x, y,0);
		rt.localScale = initialScale;
		rt.sizeDelta = new Vector2(BarWidth, barHeight);
	}

	private void RefreshIcon()
	{
		// Check if objects are created
		if (iconImage == null)
			CreateAvatar();

		if (iconImage.sprite != defaultAvatar)
		{
			iconImage.sprite = defaultAvatar;
		}
	}

	private Image CreateIconImage(RectTransform parent, string name, float imgSize)
	{
		// Create object
		GameObject go = new GameObject("BarIcon");
		go.name = name;
		RectTransform goRT = go.AddComponent<RectTransform>();
		goRT.parent = parent;

		// Set parent alignment and size
		goRT.anchorMin = new Vector2(0.5f, 0.5f);
		goRT.anchorMax = new Vector2(0.5f, 0.5f);
		goRT.pivot = new Vector2(0.5f, 0.5f);
		goRT.sizeDelta = new Vector2(imgSize, imgSize);

		// Set position and scale
		goRT.localPosition = Vector3.zero;
		goRT.localScale = Vector3.one;

		// Force to create a canvas
		CanvasRenderer cr = go.AddComponent<CanvasRenderer>();

		// Add part image
		Image img = go.AddComponent<Image>();

		return img;
	}

	private void CreateAvatar()
	{
		// Parent
		GameObject parent = new GameObject();
		parent.name = "Avatar";
		RectTransform parentTR = parent.AddComponent<RectTransform>();
		parentTR.parent = GetComponent<RectTransform>();

		// Set position and scale
		parentTR.localPosition = Vector3.zero;
		parentTR.localScale = Vector3.one;
		// Places the avatar just past the bar's right edge. With BarWidth 200 and a 32 background,
		// the centre lands at 116, so the background spans 100 to 132.
		parentTR.anchoredPosition3D = new Vector3((BarWidth + iconBackgroundSize) * 0.5f, 0, 0);

		// Force to create a canvas
		CanvasRenderer cr = parent.AddComponent<CanvasRenderer>();

		// Attack image to icon background with out movement
		Image bkg = CreateIconImage(parentTR, "bkg", iconBackgroundSize);
		bkg.sprite = iconBackground;

		// Attack image to icon
		iconImage = CreateIconImage(parentTR, "icon", iconSize);

		// is Dead
		deadImage = CreateIconImage(parentTR, "dead", iconSize);
		// Created last, the dead marker is the final sibling and so draws over the icon when
		// enabled. It starts hidden.
		deadImage.sprite = deadIcon;
		deadImage.enabled = false;
	}

	/// <summary>
	/// Returns false until CreateAvatar has run, because the dead image exists only after the first
	/// refresh. ToggleDeadIcon likewise does nothing before then.
	/// </summary>
	public bool IsShowingDeadIcon()
	{
		if (deadImage)
			return deadImage.enabled;
		else
			return false;
	}

	public void ToggleDeadIcon(bool flag)
	{
		if (deadImage)
			deadImage.enabled = flag;
	}
	#endregion

	protected override void UpdateProgresPanel(float progress)
	{
		RectTransform goRT = progressPanel.GetComponent<RectTransform>();

		if (decreaseLeftToRight)
		{
			// calculate x
			float width = BarWidth - progressPanelData.leftSpace - progressPanelData.rightSpace;
			width *= progress;

			// Mirrors the base layout from the right edge. With BarWidth 100, both spaces 5 and
			// progress 0.5, width is 45 and x is -27.5, so the fill spans from 50 to 5 units left
			// of the right edge.
			float x = -(width*0.5f + progressPanelData.rightSpace);


			goRT.anchoredPosition = new Vector2(x, 0);
			goRT.sizeDelta = new Vector2(width, 0);

			goRT.offsetMin = new Vector2(goRT.offsetMin.x, progressPanelData.bottomSpace);
			goRT.offsetMax = new Vector2(goRT.offsetMax.x, -progressPanelData.topSpace);

			goRT.anchorMin = new Vector2(1, 0);
			goRT.anchorMax = new Vector2(1, 1);
		}
		else
		{
			// calculate x
			float width = BarWidth - progressPanelData.leftSpace - progressPanelData.rightSpace;
			width *= progress;

			float x = progressPanelData.leftSpace + width * 0.5f;

			goRT.anchoredPosition = new Vector2(x, 0);
			goRT.sizeDelta = new Vector2(width, 0);

			goRT.offsetMin = new Vector2(goRT.offsetMin.x, progressPanelData.bottomSpace);
			goRT.offsetMax = new Vector2(goRT.offsetMax.x, -progressPanelData.topSpace);

			goRT.anchorMin = new Vector2(0, 0);
			goRT.anchorMax = new Vector2(0, 1);
		}
	}
}

/// <summary>
/// Serializable pair that AssignIcon uses to pick an avatar sprite for an EnemyClass.
/// </summary>
[System.Serializable]
public class ObjetoSprite
{
	public Sprite iconBackground;
	public EnemyClass myClass;
}
