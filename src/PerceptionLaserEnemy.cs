using UnityEngine;

public class PerceptionLaserEnemy : MonoBehaviour 
{
	#region component references
	private BehaviorControlLaserEnemy bot;
	#endregion 
	
	#region   public accessors
	public string TagToReact = "hurtBoxRandall";
	#endregion
	
	// auto link component references on startup
	private void Start () 
	{		
		// The behaviour component sits three parents up.
		bot = transform.parent.parent.parent.GetComponent<BehaviorControlLaserEnemy>();
	}
	
	// this method is called automatically by unity when another collider enters this object
	private void OnTriggerEnter(Collider hit)
	{
		evalua(hit);
	}
	
	private void evalua(Collider hit)
	{

		if(hit.gameObject == GameController.Instance.randallController.myHurtBox && GameController.Instance.randallController.randyIsSpider == false)
		{
			bot.RandallDetected = true;

			// Deactivating itself means the sighting is reported at most once.
			gameObject.SetActive(false);

		}
	}
}
