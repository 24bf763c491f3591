/*
 * Editing helpers that change this transform. SetRotation adds to the local z angle, SetScale
 * grows x and y scale together within fixed bounds, and SetPosition moves x and y while keeping z.
 */
using UnityEngine;
using System.Collections.Generic;

public class PropsEditorRotationSystem : MonoBehaviour {

	private static void InstantatePerfilColor()
	{
		GameObject mainActorObject = new GameObject("Props Editor System");		
		mainActorObject.AddComponent<PropsEditorRotationSystem>();
		
	}

	public List<Transform>PropsList = new List<Transform>();

	public List<bool>myFoldouts = new List<bool>();


	public int ZoomsCount;

	
	public void SetRotation(float nuevaY){
		
		Vector3 currentRotation = transform.localEulerAngles;
		// The input is scaled by 3/25, so nuevaY = 25 adds 3 degrees.
		currentRotation.z += (nuevaY * 3) / 25;
		
		
		transform.localEulerAngles = currentRotation;
	}
	float MIN_SCALE = 0.5f;
	float MAX_SCALE = 10f;
	public void SetScale(float nuevaY){
		
		Vector3 currentScale = transform.localScale;
		// nuevaY = 5 adds 0.5 to each axis, and the result is clamped to the 0.5..10 range. The z
		// scale is left unchanged.
		currentScale.x = Mathf.Clamp (transform.localScale.x + (nuevaY / 10),MIN_SCALE,MAX_SCALE);
		currentScale.y = Mathf.Clamp (transform.localScale.y + (nuevaY / 10),MIN_SCALE,MAX_SCALE);
		
		Debug.Log("escalando:"+MIN_SCALE);
		transform.localScale = currentScale;
		
	}
	
	public void SetPosition(float _x,float _y){
		
		Vector3 currentPos = transform.position;
		
		currentPos.x = _x;
		currentPos.y = _y;
		
		
		transform.position = currentPos;
	}
	
}
