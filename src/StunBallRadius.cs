/*
 * A sphere trigger that grows over inflateTime each time it is enabled. If it touches the player's
 * hurtbox while the player is not in spider form, it sets TouchRandall and starts mind control
 * through ReactionManager.BlockRandall(true). Finished turns true when growth ends. restartBall
 * clears both flags and shrinks the ball for reuse.
 */
using UnityEngine;
using System.Collections;

public class StunBallRadius : MonoBehaviour {
	private SphereCollider collider;
	private bool iTouchRandall = false;
	private bool finishInflating = false;
	public float originalRadius = 0.5f;
	public float maxRadius = 20.0f;
	public float inflateTime = 5f;
	private easeEquations easeEqVar = new easeEquations();
	
	public bool TouchRandall {
		get {
			return iTouchRandall;
		}
		set {
			iTouchRandall = value;
		}
	}
	
	public bool Finished {
		get {
			return finishInflating;
		}
		set {
			finishInflating = value;
		}
	}

	// Use this for initialization
	void Start () {
		collider = GetComponent<SphereCollider>();
		collider.radius = originalRadius;
	}
	
	void OnEnable(){
		collider = GetComponent<SphereCollider>();
		StartCoroutine("inflateBall");
	}
	
	void OnTriggerEnter (Collider col){
		if (col.gameObject == EncounterController.Instance.ThePlayerController.myHurtBox) {
			if(!EncounterController.Instance.ThePlayerController.randyIsSpider) {
				iTouchRandall = true;
				EncounterController.Instance.ThePlayerController.gameObject.GetComponent<ReactionManager>().BlockRandall(true);
			}
		}
	}
	
	/// <summary>
	/// Growth changes the transform's x and y scale, not the collider radius. The scale follows
	/// easeOutSine of elapsed time with start 0, maxRadius and inflateTime, and z stays 1.
	/// </summary>
	public IEnumerator inflateBall(){		
    	float scaleOn = 0f;
		float currentRadius = collider.radius; 
		float tStart = 0f;
		Vector3 myScale = new Vector3(0f,0f,1);
		while(tStart <= inflateTime){
			
			currentRadius = easeEqVar.easeOutSine(tStart,scaleOn,maxRadius,inflateTime);
			myScale.x = currentRadius;
			myScale.y = currentRadius;
			collider.transform.localScale = myScale;
			
			tStart += Time.fixedDeltaTime;
			yield return new WaitForFixedUpdate();
		}
		finishInflating = true;
	}
	
	/// <summary>
	/// Resets the scale to originalRadius. The null check covers a call made before OnEnable has
	/// fetched the collider.
	/// </summary>
	public void restartBall(){
		finishInflating = false;
		iTouchRandall = false;
		if(collider != null){
			collider.transform.localScale = new Vector3(originalRadius, originalRadius, 1);
		}
	}

}
