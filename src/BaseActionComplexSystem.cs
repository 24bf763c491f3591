/*
 * Serializable data for one bot movement action: the input to send, whether it stops on landing, a
 * duration in seconds and a selection percentage. ActionObject adds a runtime heading and
 * percentage, while ActionObjectBase fixes the heading and adds a frame count.
 */
using UnityEngine;
using System;

[Serializable]
public class ActionObject
{
	/// <summary>
	/// Serialized although private, so the value is saved with the asset and reached through
	/// IsCollapsed.
	/// </summary>
	[SerializeField]
	private bool _isCollapsed;
	public int PercentageToBeSelected;
	public InputAction ActionType;
	public bool StopsOnGrounded;
	public int _currentPercentage;           
	/// <summary>
	/// Private without SerializeField, so Unity does not save it and it holds a runtime value only.
	/// </summary>
	private HeadingState _currentHeading;
	public float SecondsForAction = 0.5f;
	
	public bool IsCollapsed
	{
		get{return _isCollapsed;}
		set{_isCollapsed = value;}
	}
	
	public int CurrentPercentage
	{
		get{return _currentPercentage;}	
	}
	
	public HeadingState CurrentHeading
	{
		get{return _currentHeading;}
		set{_currentHeading = value;}
	}
	
	public void InitCurrentPercentage()
	{
		// Copies the configured percentage unchanged, giving the same result as
		// SetCurrentPercentage.
		_currentPercentage = PercentageToBeSelected;
	}
	
	public void SetCurrentPercentage()
	{
		_currentPercentage = PercentageToBeSelected;
	}
}

[Serializable]
public class ActionObjectBase
{
	public InputAction ActionType;
	public HeadingState LookingAt;
	public bool StopsOnGrounded;
	public int FramesForAction = -1;
	public float SecondsForAction = 0.5f;
}
