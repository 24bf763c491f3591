/*
 * Applies hit reactions from one hitbox to characters by two routes. With no attacker controller,
 * trigger entries go through hitTriggerEnemyOpc1. With one, FixedUpdate polls the encounter's
 * enemies while the attacker's reactionActive is set, tests their hurtbox bounds against the
 * attacker's hurtbox, and passes each match to hitTriggerProjectile. Both routes apply the first
 * ReaccionObj entry whose TypeGolpe equals the receiver's stateRandy. If the receiver is running a
 * bounce, HS or stun, the reaction is queued through its waitForNewReactionR coroutine; otherwise
 * receiverReaction applies it at once. PosCollision is written by intersectObjects and the trigger
 * route, and HitFX reads it to place the pooled effect.
 */
using UnityEngine;
using System.Collections.Generic;

public class ReactionAlone : MonoBehaviour {
	private float _xVelocity;
	private bool _hitEfectivo;

	public bool UseVelocityToSetDirection = true;
	public bool UseIgnoreDamageOnEnemy = false;
	public EnemyClass EnemyIgnoringDamage = EnemyClass.None;
	public bool MakeInvencibleAfterImpact = true;
	/// <summary>
	/// Reactions tried in list order; each hit uses at most one entry, because both loops break
	/// after the first match.
	/// </summary>
	public List<PeleaReacciones.reactionObject> ReaccionObj = new List<PeleaReacciones.reactionObject>(1);
	
	public GameObject Attacker;
	public randallCharacterController AttackerCode;
	public randallCharacterController RecieverCode;
	
	public bool ignoreHurt = false;
	
	public string fxHit;
	
	public Transform efectosHit;
	
	public Vector3 PosCollision;
	public string TagToReact;
	
	public bool _enabled = false;

	// Use this for initialization
	void Start () {
		if (Attacker){
			AttackerCode = Attacker.GetComponent<randallCharacterController>();
		}

	}

	public float XVelocity {
		get {
			return _xVelocity;
		}
		set {
			_xVelocity = value;
		}
	}

	public bool HitEfectivo {
		get {
			return _hitEfectivo;
		}
		set {
			_hitEfectivo = value;
		}
	}

	private void AddNew() {
		ReaccionObj.Add(new PeleaReacciones.reactionObject());
	}
	private void Remove(int index) {
		ReaccionObj.RemoveAt(index);
	}
	
	/// <summary>
	/// An assigned attacker controller switches this component to the polling route in FixedUpdate,
	/// so trigger contacts are ignored.
	/// </summary>
	void OnTriggerEnter(Collider other) {
		if(AttackerCode == null){
			hitTriggerEnemyOpc1(other);
		}
	}

	/// <summary>
	/// Compares world-space axis-aligned collider bounds, not exact shapes. As a side effect, a hit
	/// stores the centre of objA, here the enemy's hurtbox, in PosCollision.
	/// </summary>
	public bool intersectObjects(GameObject objA, GameObject objB) {
		Bounds boundsA = objA.GetComponent<Collider>().bounds;
		Bounds boundsB = objB.GetComponent<Collider>().bounds;
		if (boundsA.Intersects(boundsB)){
			PosCollision = boundsA.center;
			return true;
		}
		return false;
	}
	
	void FixedUpdate () {
		if(AttackerCode != null){
			if(AttackerCode.reactionActive){
				int counts = 0;
				for(int i=0;i<EncounterController.Instance.EnemyControllerCollection.Count; i++)  {
					randallCharacterController CR = EncounterController.Instance.EnemyControllerCollection[i];
					if(CR.myHurtBox.GetComponent<hurtBox_a_randall>()._enabled && !CR.IsInvencible){
						if(intersectObjects(CR.myHurtBox,AttackerCode.myHurtBox)){
							// An enemy is hit only if its hurtbox tag equals TagToReact, it is not
							// the attacker, it is not already reacting, and the attacker's hurtbox
							// is enabled.
							if(CR.myHurtBox.tag == TagToReact &&  CR != AttackerCode && !CR.reactionActive && AttackerCode.myHurtBox.GetComponent<hurtBox_a_randall>()._enabled){
								// With UseIgnoreDamageOnEnemy on, enemies whose class equals
								// EnemyIgnoringDamage are skipped.
								if(UseIgnoreDamageOnEnemy){
									if(CR.MyBotController.MyClass != EnemyIgnoringDamage){
										hitTriggerProjectile(CR,counts);
										counts++;
									}
								}else{
									hitTriggerProjectile(CR,counts);
									counts++;   
								}
							}
						}
					}
				}
			}
		}
	}
	
	//--------------------------------------------------------
	private void hitTriggerProjectile(randallCharacterController RecieverCode, int counts){
		if(RecieverCode.IsInvencible){return;}
		// A receiver in dash or dashAir while holding any key takes no projectile hit.
		if(RecieverCode.keys.Count > 0){
			if(RecieverCode.ANIM == "dash" || RecieverCode.ANIM == "dashAir"){
				return;
			}
		 }
		for(int i = 0;i < ReaccionObj.Count; i++) {
			// Only entries flagged isProjectile apply on this route.
			if(ReaccionObj[i].TypeGolpe == RecieverCode.stateRandy && ReaccionObj[i].isProjectile == true){
				if(RecieverCode.runningBounce || RecieverCode.runningHS || RecieverCode.runningSTUN){
					RecieverCode.cancelOldReaction = true;
					RecieverCode.StartCoroutine(RecieverCode.waitForNewReactionR(ReaccionObj[i],false,false,false,false ,ReaccionObj[i].Damage));
				}else{
					RecieverCode.receiverReaction(ReaccionObj[i],false,false,false,false,ReaccionObj[i].Damage);
				}
				break;
			}
		}
	}
	//--------------------------------------------------------
	void HitFX(){
		// Does nothing if there is no pool manager or it returns no object for the fxHit name.
		if (Singleton<PoolFXManager>.Instance != null){
			GameObject goFX = Singleton<PoolFXManager>.Instance.GetPooledObject(fxHit);
			if(goFX != null){
					goFX.transform.position = PosCollision;
					goFX.SetActive(true);
			}
		}
	}
	
	//--------------------------------------------------------
	private void hitTriggerEnemyOpc1(Collider other){
		// ignoreHurt lets a disabled hurtbox still be hit; a collider without hurtBox_a_randall is
		// never hit.
		if (other.GetComponent<hurtBox_a_randall>() == null){return;}
		if(!ignoreHurt){
			if(!other.GetComponent<hurtBox_a_randall>()._enabled){
				return;
			}
		}
		RecieverCode = other.GetComponent<hurtBox_a_randall>().playerCCcode;
		if (RecieverCode.IsInvencible) { return; }
		if (RecieverCode.ThisIsAnEnemy && UseIgnoreDamageOnEnemy) {
			if (RecieverCode.MyBotController.MyClass == EnemyIgnoringDamage) {
				return;
			}
		}
		for(int i = 0;i < ReaccionObj.Count; i++) {
			if(ReaccionObj[i].TypeGolpe == RecieverCode.stateRandy){
				// Turns the receiver to face against the hit's travel: _xVelocity -3 gives
				// direction 1, +3 gives -1, and 0 leaves the facing unchanged.
				if(!RecieverCode.isVolante && UseVelocityToSetDirection){
					if (_xVelocity < 0f) {
						RecieverCode.direction = 1f;
						RecieverCode.directionRandy = 1f;
						RecieverCode._randall.transform.localScale = new Vector3(RecieverCode.direction,1,1);
					} else if (_xVelocity > 0f) {
						RecieverCode.direction = -1f;
						RecieverCode.directionRandy = -1f;
						RecieverCode._randall.transform.localScale = new Vector3(RecieverCode.direction,1,1);
					}
				}
				
				Bounds boundsA = gameObject.GetComponent<Collider>().bounds;
				Bounds boundsB = other.GetComponent<Collider>().bounds;
				
				
				float closestPoint = other.ClosestPointOnBounds(transform.position).x;
				// For the y value: with centres at y 2 and 4 and heights 1 and 3, the midpoint is
				// 3, and 3 - (1 - 3) gives 5.
				Vector3 midPoint = (boundsA.center + boundsB.center) * 0.5f;
				Vector3 middlePointOfOverlap = midPoint - (boundsA.size - boundsB.size);
				 
				PosCollision = new Vector3(closestPoint,middlePointOfOverlap.y, 0f);
				
				
				
				// Mental reactions need an EnemyStateControllerBase on the receiver's parent. An
				// enemy that is already dizzy gets no reaction and the hit counts as not
				// effective. Otherwise the dizzy timer starts with SegundosDeMareo.
				if(ReaccionObj[i].reaccionAnima == Reacciones.reaccionName.Mental || ReaccionObj[i].TypeReaccion == PeleaReacciones.reactionObject.ReaacionType.MentalAir){
					if(RecieverCode.transform.parent.GetComponent<EnemyStateControllerBase>().BehaviourComponent.EnemigoMareado){
						_hitEfectivo = false;
						break;
					}else{
						RecieverCode.transform.parent.GetComponent<EnemyStateControllerBase>().StartTimerForControl(EncounterController.Instance.SegundosDeMareo);
					}
				}
				
				// A parry happens only on the object named RandallCC, dashing with exactly one key
				// held. It sets no invincibility, applies no reaction and leaves _hitEfectivo
				// unchanged.
				if(RecieverCode.ANIM == "dash" || RecieverCode.ANIM == "dashAir"){
					if(RecieverCode.gameObject.name == "RandallCC" && RecieverCode.keys.Count == 1) {
						RecieverCode.initParry = true;
						RecieverCode.CancelAnima = true;
						RecieverCode.timeHisStopParry = ReaccionObj[i].HitStopTime;
				 		RecieverCode.addParry();
				 		HitFX();
				 		break;
			 		}	
		  		}
		  		// Set before the reaction, so later hits stop at the IsInvencible check while the
		  		// flag stays on.
		  		if(MakeInvencibleAfterImpact){
					RecieverCode.IsInvencible = true;
				}
				if(RecieverCode.runningBounce || RecieverCode.runningHS || RecieverCode.runningSTUN){
					RecieverCode.cancelOldReaction = true;
					RecieverCode.StartCoroutine(RecieverCode.waitForNewReactionR(ReaccionObj[i],false,false,false,false ,ReaccionObj[i].Damage));
					HitFX();
				}else{
					RecieverCode.receiverReaction(ReaccionObj[i],false,false,false,false,ReaccionObj[i].Damage);
					HitFX();
				}
				_hitEfectivo = true;
				break;
			}
		}
	}
}
