using UnityEngine;
using System.Collections.Generic;

// Progress bar
public class UIBar : UIItem {
	// This is prefab of bar icons
	public GameObject barIconPrefab;
	
	// Minimal horizontal location from the parent
	public float minLocation = -100.0f;
	
	// Maximum horizontal location from the parent
	public float maxLocation = 100.0f;
	
	// Number of bar icons
	public int barIconCount = 10;
	
	// Progress of the bar (0 ~ 1)
	private float _Progress;
	/// <summary>
	/// The setter refreshes the icons at once. The value is not clamped: below 0 fills none, and
	/// above 1 fills all because the loop is bounded by the icon count.
	/// </summary>
	public float Progress {
		get {
			return _Progress;
		}
		set {
			_Progress = value;
			// Change state of the icons
			UpdateIcons();
		}
	}
	
	// List of bar icons
	private List<UIBarIcon> barIconList;
	
	
	protected override void Awake() {
		base.Awake();
		
		barIconList = new List<UIBarIcon>();
		
		// Without a prefab the list stays empty and Progress changes show nothing.
		if (barIconPrefab) {
			// Generate bar icons
			GenerateBarIcons();
		}	
	}
	
	
	// Generate bar icons
	private void GenerateBarIcons () {
		// Need at least 2 count to set a range
		if (barIconCount <= 1) {
			// Forced to 2 because the gap divides by barIconCount-1. A count of 1 would divide by
			// zero. This overwrites the inspector value.
			barIconCount = 2;
		}
		
		// Get the horizontal range of the bar
		float barRange = maxLocation - minLocation;
		
		// Calculate the gap between each bar
		float xGap = barRange / (barIconCount -1);
		
		// Both ends are included. With -100..100 and 10 icons the gap is 200/9≈22.2, giving icons
		// at -100, -77.8, ..., 100.
		for (int i=0; i<barIconCount; i++) {
			// Calculate the horizontal location of a bar icon
			float xLocation = minLocation + (i * xGap);
			
			// Create the icon
			UIBarIcon barIcon = CreateBarIcon();
			
			// An instance without UIBarIcon is not added to the list, so it is never positioned or
			// filled.
			if (barIcon) {
				// Parent is set first because xLocation writes anchoredPosition, which is relative
				// to the parent.
				barIcon.SetupIcon(gameObject);
				
				// Set the horizontal location for the bar
				barIcon.xLocation = xLocation;
				
				// Keep the bar icon
				barIconList.Add(barIcon);
			}
		}
	}
	
	// Create a bar icon
	private UIBarIcon CreateBarIcon () {
		// Instantiate a bar icon
		GameObject icon = Instantiate(barIconPrefab, Vector3.zero, Quaternion.identity) as GameObject;	
		
		// Return the bar icon component
		return icon.GetComponent<UIBarIcon>();
	}
	
	// Update bar icons
	private void UpdateIcons () {
		
		// Calculate the number of icons which need to be fill
		int numOfIconsToBeFilled = Mathf.CeilToInt(barIconList.Count * _Progress);
		
		// Rounds up, so any progress above zero fills at least one icon. With 10 icons, 0.05 fills
		// 1 and 0.91 fills 10.
		for (int i=0; i<barIconList.Count; i++) {
			UIBarIcon barIcon = barIconList[i];
			
			if (i < numOfIconsToBeFilled) {
				barIcon.Filled = true;
			}
			else {
				// Empty
				barIcon.Filled = false;
			}
		}
	}
	
	/// <summary>
	/// Disabled only changes the look of filled icons, because empty icons keep the empty sprite.
	/// </summary>
	public void SetDisableIcons(bool flag)
	{
		foreach (UIBarIcon barIcon in barIconList) {
			barIcon.Disabled = flag;
		}
	}
}
