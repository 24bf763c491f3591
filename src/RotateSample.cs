/*
 * Rocks the object a quarter turn about x, back and forth, after a 0.4-second delay.
 */
using UnityEngine;

public class RotateSample : MonoBehaviour 
{
	void Start () 
	{
		iTween.RotateBy(gameObject, iTween.Hash("x", 0.25, "easeType", "easeInOutBack", "loopType", "pingPong", "delay", .4));
	}
}
