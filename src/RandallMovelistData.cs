/*
 * Serialisable move list data: an entry holds a name, image, tutorial type, character id, lock
 * flag and a list of moves, each move a name and an image.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
public class RandallMoveData
{
	public string name;
	
	public Sprite image;
}

[Serializable]
public class RandallMovelistData
{
	public string name;
	
	public Sprite image;
	
	public TutorialType type;
	
	public bool alwayShow;
	
	public int characterID;
	
	public bool locked;
	
	public List<RandallMoveData> moveList;
}
