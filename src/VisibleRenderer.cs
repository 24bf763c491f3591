/*
 * Keeps a read-only flag of whether Unity reports this object's renderer as visible to any camera.
 */
using UnityEngine;

public class VisibleRenderer : MonoBehaviour  {

	private bool _currentlyVisible = false;

	public bool CurrentlyVisible 
	{
		get{return _currentlyVisible;}
	}

	private void OnBecameVisible( ) 
	{
		_currentlyVisible = true;
	}

	private void OnBecameInvisible( )
	{
		_currentlyVisible = false;
	}
}
