/*
 * Plays a three-stage move along x with iTween. From startPosition it eases out, moves linearly,
 * then eases in, with each stage waiting for the previous tween to finish, and finally it returns
 * to startPosition.
 */
using UnityEngine;
using System.Collections;

public class MoveSample : MonoBehaviour 
{
	public float moveValue1;
	public float moveValue2;
	public float moveValue3;
	public float speed1;
	public float speed2;
	public float speed3;
	public Transform startPosition;
	
	
	void Start ()
	{
	}
	
	public void MoveObject()
	{
		// Stopping by name first means a second call restarts the sequence from the start.
		StopCoroutine("MoveObjectWait");
		StartCoroutine("MoveObjectWait");
	}
	
	IEnumerator MoveObjectWait()
	{
		transform.position = startPosition.position;
		iTween.MoveBy(gameObject, iTween.Hash("x", moveValue1, "speed", speed1, "easeType", "easeOutExpo"));
		while(GetComponent<iTween>()) yield return new WaitForSeconds(0.1F);
		iTween.MoveBy(gameObject, iTween.Hash("x", moveValue2, "speed", speed2, "easeType", "linear"));
		while(GetComponent<iTween>()) yield return new WaitForSeconds(0.1F);
		iTween.MoveBy(gameObject, iTween.Hash("x", moveValue3, "speed", speed3, "easeType", "easeInExpo"));
		while(GetComponent<iTween>()) yield return new WaitForSeconds(0.1F);
		transform.position = startPosition.position;
	}

	public void Stop()
	{
	}
}
