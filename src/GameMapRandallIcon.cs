/*
 * Shows or hides the player marker, and moves it to a map location's x and y while keeping its own
 * z depth.
 */
using UnityEngine;

public class GameMapRandallIcon : MonoBehaviour
{
	public void ActivateObject(bool flag)
	{
		gameObject.SetActive(flag);
	}

	public void UpdateRandallIcon(Vector3 randallMapLocation)
	{
		Vector3 thisPosition = transform.position;
		thisPosition.x = randallMapLocation.x;
		thisPosition.y = randallMapLocation.y;

		transform.position = thisPosition;
	}

}
