/*
 * A shortcut node that holds its id, group, edges to other nodes and a list of path strings, plus
 * flags that its ShortcutAttackRange child triggers write. ActivateShortcut plays the mover
 * animation. ResetShortcut reactivates both trigger objects and clears the attack-range,
 * jump-range and in-use flags so the shortcut starts fresh. The timing and attack settings below
 * are hidden in the Inspector and start at -1, except CanAttackFromShortcut, which starts true.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShortcutController : Shortcut 
{
	public int ShortcutGroup;

	/// <summary>
	/// Public, so Unity serializes it; MyId reads and writes this same value.
	/// </summary>
	public int _myId;
	public int MyId
	{
		get{return _myId;}
		set{_myId = value;}
	}
	public List<ShortcutNodeConnectionObject> ShortcutNodeCollection;
	public bool OverrideEncounterInterconnections;

	[HideInInspector]
	public bool LocalPropertiesArePermanent;

	[HideInInspector]
	public bool useLocalProperties;

	[HideInInspector]
	public bool exitOnAttackRangeOnly;

	[HideInInspector]
	public bool exitOnJumpRangeOnly;


	/// <summary>
	/// Public backing field, so Unity serializes the list, and the property returns the same list.
	/// </summary>
	public List<string> _shortestPathCollection = new List<string>();
	public List<string> ShortestPathCollection
	{
		get{return _shortestPathCollection;}
		set{_shortestPathCollection = value;}
	}

	public Animator anim;

	[HideInInspector]
	public GameObject AttackRangeTrigger;
	[HideInInspector]
	public GameObject ExitJumpTrigger;

	private bool _randallInRangeForAttack;
	public bool RandallInRangeForAttack
	{
		get{return _randallInRangeForAttack;}
		set{_randallInRangeForAttack = value;}
	}

	private bool _randallOutOfJumpRange;
	public bool RandallOutOfJumpRange
	{
		get{return _randallOutOfJumpRange;}
		set{_randallOutOfJumpRange = value;}
	}

	public bool _shortcutBeingUsed;
	public bool ShortcutBeingUsed
	{
		get{return _shortcutBeingUsed;}
		set{_shortcutBeingUsed = value;}
	}

	// Use this for initialization
	void Start () 
	{
	}

	public void ActivateShortcut()
	{
		anim.SetTrigger("triggerMover");
	}

	/// <summary>
	/// Both trigger references must be assigned before this is called, or SetActive throws.
	/// </summary>
	public void ResetShortcut()
	{
		AttackRangeTrigger.SetActive(true);
		ExitJumpTrigger.SetActive(true);

		_randallInRangeForAttack = false;
		_randallOutOfJumpRange = false;
		_shortcutBeingUsed = false;
	}


	public bool ShowSprite = true;
	[HideInInspector]
	public float SecondsHiddenInShortcut = -1;
	[HideInInspector]
	public float SecondsDelayBeforeAttack = -1;
	[HideInInspector]
	public float LeapToHiddingPlaceSeconds = -1;
	[HideInInspector]
	public float AttackOnRandallSeconds = -1;
	[HideInInspector]
	public int PercentageToPerformAttack = -1;
	[HideInInspector]
	public int TotalAttakCount = -1;
	[HideInInspector]
	public bool CanAttackFromShortcut = true;
}



/// <summary>
/// An edge to another shortcut node with a path cost. ConnectedId and ConnectedPlatformLevel have
/// private backing fields, so Unity does not serialize them, unlike PathCost and ConnectedNode.
/// </summary>
[System.Serializable]
public class ShortcutNodeConnectionObject
{
	private int _connectedId;
	public int ConnectedId
	{
		get{return _connectedId;}
		set{_connectedId = value;}
	}

	private int _connectedPlatformLevel;
	public int ConnectedPlatformLevel
	{
		get{return _connectedPlatformLevel;}
		set{_connectedPlatformLevel = value;}
	}

	/// <summary>
	/// Defaults to 1 for each connection unless set in the Inspector.
	/// </summary>
	public int PathCost = 1;

	public ShortcutController ConnectedNode;
}
