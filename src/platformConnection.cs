/*
 * Serializable record of a link to a platform: its id, connection point and cost, plus a jump
 * flag.
 */
using UnityEngine;

[System.Serializable]
public class platformConnection
{
	public int platformId;
	public point connectionPoint;
	public int cost;
	public bool jump;
}
