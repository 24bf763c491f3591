/*
 * A Shortcut that also carries a numeric platform identifier.
 */
using UnityEngine;

public class Platform : Shortcut 
{
	public int platformID;
}
