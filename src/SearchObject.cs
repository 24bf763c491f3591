/*
 * Scene component for a search-graph node: its id, platform level, outgoing connections and the
 * path strings exposed through ShortestPathCollection. Each NodeConnectionObject names a target
 * node along with the action, facing, cost and frame count for that link. Its private id and level
 * fields are not saved by Unity.
 */
using UnityEngine;
using System.Collections.Generic;

public class SearchObject : MonoBehaviour {
	public int MyId;
	public int MyPlatformLevel;
	public List<NodeConnectionObject> NodeCollection;
	public List<string> _shortestPathCollection = new List<string>();

	public List<string> ShortestPathCollection {
		get{return _shortestPathCollection;}
		set{_shortestPathCollection = value;}
	}
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
	}
}

[System.Serializable]
public class NodeConnectionObject{
	private int _connectedId;
	public int ConnectedId {
		get{return _connectedId;}
		set{_connectedId = value;}
	}
	
	private int _connectedPlatformLevel;
	public int ConnectedPlatformLevel{
		get{return _connectedPlatformLevel;}
		set{_connectedPlatformLevel = value;}
	}
	public SearchObject ConnectedNode;
	public InputAction ActionType;
	public HeadingState LookingAt;
	
	public int PathCost = 1;
	public int FramesForAction = 1;
}
