/*
 * Base component that stores a platform level, extended by Platform and ShortcutController.
 */
using UnityEngine;

public class Shortcut : MonoBehaviour 
{
	public int platformLevel;


}
