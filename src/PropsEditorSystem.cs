/*
 * Holds inspector data for props editing: a list of transforms, matching foldout flags and a
 * count. It has no runtime behaviour.
 */
using UnityEngine;
using System.Collections.Generic;

public class PropsEditorSystem : MonoBehaviour {

	private static void InstantatePerfilColor()
	{
		GameObject mainActorObject = new GameObject("Props Editor System");		
		mainActorObject.AddComponent<PropsEditorSystem>();



	}

	public List<Transform>PropsList = new List<Transform>();

	public List<bool>myFoldouts = new List<bool>();

	public int ZoomsCount;
	
	
}
