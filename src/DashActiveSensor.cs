/*
 * Caches the player's hurt box at start and deactivates its own object; whenever it is active
 * again, each physics step sets DashActive to whether this object overlaps that hurt box.
 */
using UnityEngine;

public class DashActiveSensor : MonoBehaviour {

	private BehaviourSystemRecolector behaviour;
	private bool _dashActive = false;
	private GameObject randallHurtBox;

	public bool DashActive {get { return _dashActive; }set { _dashActive = value; }}

	// Use this for initialization
	void Start () 
	{
		randallHurtBox = EncounterController.Instance.ThePlayerController.myHurtBox;
		gameObject.SetActive(false);
	}
	
	void FixedUpdate () 
	{
		if (EncounterController.Instance.ObjectsColliding(gameObject, randallHurtBox))
		{
			_dashActive = true;
		}
		else
		{
			_dashActive = false;
		}
	}

}
