/*
 * Serializable bot response profiles. GeneralAttackActionObject holds the range, delay and player
 * movement or attack to respond to, the ActionIsAttack flag, and a movement object and an attack
 * object. Its selection weight shrinks with each SetCurrentPercentage call and refills once spent.
 * GeneralActionProfile pairs the same movement and attack objects under its own flag.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
public class GeneralAttackActionObject
{
	[SerializeField]
	private bool _isCollapsed;
    public RangeTriggered RangeToRespond;
	public int PercentageToBeSelected;
	public float RangeDelay = 0.1f;
	
	public bool ReactToRandallMovement;
    public randallCharacterController.State MovementToReact;
    public bool ReactToRandallAttack;
    public AttackClass AttackToReact = AttackClass.NoAttack;
	public bool ActionIsAttack;
	
	/// <summary>
	/// HideInInspector only hides the field from the default Inspector, and Unity still serializes
	/// it.
	/// </summary>
	[HideInInspector]
	public ActionObject MovementObject = new ActionObject();
    public BotAttackObject AttackObject = new BotAttackObject();
	
	[HideInInspector]
	public List<GeneralActionProfile> ActionCollection = new List<GeneralActionProfile>();
		
	/// <summary>
	/// Private and not marked SerializeField, so Unity does not save it and every instance starts
	/// at 0.
	/// </summary>
	private int _currentPercentage;
	
	public bool IsCollapsed
	{
		get{return _isCollapsed;}
		set{_isCollapsed = value;}
	}
	
	public int CurrentPercentage
	{
		get{return _currentPercentage;}	
	}
	
	public void SetCurrentPercentage()
	{
		// Each call subtracts a rounded quarter of PercentageToBeSelected and refills once the
		// value reaches zero or below. With 40, the starting 0 drops to -10 and refills to 40,
		// then goes 30, 20, 10, and 0 refills to 40. At 2 or less the step rounds to 0, so after
		// the first refill the value never changes.
		_currentPercentage -= Mathf.RoundToInt(PercentageToBeSelected * 0.25f);
		if (_currentPercentage <= 0) {
			_currentPercentage = PercentageToBeSelected;
		}
	}			
}

[Serializable]
public class GeneralActionProfile
{
	[SerializeField]
	private bool _isCollapsed;
	
	public bool ActionIsAttack;	
	public ActionObject MovementObject = new ActionObject();
	public BotAttackObject AttackObject = new BotAttackObject();
	
	public bool IsCollapsed
	{
		get{return _isCollapsed;}
		set{_isCollapsed = value;}
	}
}
