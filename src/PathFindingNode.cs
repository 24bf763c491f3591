/*
 * Scene component holding a node's id, platform level and connected nodes.
 */
using UnityEngine;
using System.Collections.Generic;

public class PathFindingNode : MonoBehaviour {
	public int PlatformLevel;
	public List<PathFindingNode> ConnectedNodes;
	public int NodeID;
}
