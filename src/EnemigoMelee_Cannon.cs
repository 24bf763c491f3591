/*
 * Fires bursts of projectiles from a GunCannon on the same object. It aims each shot at the player
 * normally, or at another enemy or a player-chosen angle when the bot is mind-controlled or dizzy.
 * Shoot primes the burst and starts the ShotTimer coroutine, which paces shots in fixed-time steps
 * and clears GunActive when it ends; StopShooting cancels it. GetEnemy and ShotTimer share
 * SelectedEnemy, and the EsAnguloReal and AnguloBajoControl setters feed the angle used under
 * player control.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EnemigoMelee_Cannon : MonoBehaviour 
{
	EnemyStateControllerBase bot;
	GunCannon gun;
	/// <summary>
	/// Fixed-time seconds accumulated since the last shot, reused afterwards for the post-burst
	/// cooldown.
	/// </summary>
	private float currentTime=0;
	public int ProjectilesInBurst=5;
	public float TimeBetweenShot=2;
	public float UnderControlTimeCooldown=2;
	private bool _gunActive=false;
	public GameObject GunPositionOnMesh;
	private int currentProjectilesInBurst;
	private int currentProjectileCount=0;
	private GameObject SelectedEnemy;
	private float minAxisHorizontal = .7f;
	private float minAxisVertical = .7f;
    /// <summary>
    /// Works with _anguloBajoControl: a zero angle counts as unset unless this flag is true, so an
    /// explicit 0 degrees needs EsAnguloReal set.
    /// </summary>
    private bool _esAnguloReal = false;
    private float _anguloBajoControl=0f;
	public bool GunActive{
		get{return _gunActive;}
	}
	// Use this for initialization
	void Start () 
	{
		gun = this.GetComponent<GunCannon>();
		this.bot = this.GetComponent<EnemyStateControllerBase> ();
	}
	/// <summary>
	/// A count of zero or less falls back to ProjectilesInBurst, so with the defaults Shoot() fires
	/// 5 shots and Shoot(3) fires 3.
	/// </summary>
	public void Shoot(int totProjectiles=-1)
	{
        
        if (totProjectiles > 0)
        {
            currentProjectilesInBurst = totProjectiles;
        }
        else {
            this.currentProjectilesInBurst = this.ProjectilesInBurst;
        }
		
		_gunActive = true;
		currentProjectileCount = 0;
		// Starting at TimeBetweenShot makes the first shot fire on the coroutine's first pass
		// instead of after a full interval.
		currentTime = TimeBetweenShot;
		this.StartCoroutine ("ShotTimer");
	}	
	public void StopShooting()
	{
		// Stops every coroutine on this component, not only ShotTimer.
		StopAllCoroutines ();
		_gunActive = false;
	}
	public GameObject GetEnemy()
	{
		List <GameObject> eCollection = EncounterController.Instance.enemyCollection;
		if (eCollection.Count > 0) {
			// Random.Range with ints excludes the upper bound, so the index is always within the
			// list.
			int index = Random.Range (0, eCollection.Count);
			GameObject targetBody = eCollection [index].GetComponent<EnemyStateControllerBase> ().body;
			SelectedEnemy = targetBody;
			return targetBody;
		} else {
			SelectedEnemy = null;
			return null;
		}
		
	}
    public bool EsAnguloReal
    {
        set
        {
            this._esAnguloReal = value;
        }
    }
    public float AnguloBajoControl
    {
        set
        {
            this._anguloBajoControl = value;
        }
    }
	private IEnumerator ShotTimer()
	{		
		// With TimeBetweenShot 2 and a 0.02 fixed step, about 100 fixed updates pass between
		// shots.
		while (currentProjectileCount < currentProjectilesInBurst) {
			if (currentTime >= TimeBetweenShot) {
				if (this.bot.generalState == AwarenessLevel.Reacting) {
					yield break;
				}
				currentTime=0f;
				// The muzzle point is flattened to z 0; with no GunPositionOnMesh it stays at the
				// origin.
				Vector3 pos = new Vector3();
				if (GunPositionOnMesh != null) {
					pos.x = GunPositionOnMesh.transform.position.x;
					pos.y = GunPositionOnMesh.transform.position.y;
					pos.z = 0;
				}
				gun.PosicionAsignada = pos;
                Vector3 forward = this.transform.up;
                float angulo;
                if (this.bot.EnemyUnderMindControl || this.bot.BehaviourComponent.EnemigoMareado)
                {

					if (this.bot.bodyController.PLAYERCONTROLLED) {
                    if (this._anguloBajoControl==0f && !this._esAnguloReal)
                    {
                        // With no aim given, the shot goes straight along the body's facing, e.g.
                        // a direction of -1 yields -90 degrees.
                        angulo = 90f * this.bot.bodyController.direction;
					} else {
							angulo = this._anguloBajoControl;
					}
					} else if (SelectedEnemy == null) {
						List <GameObject> eCollection = EncounterController.Instance.enemyCollection;
						if (eCollection.Count > 0) {
							int index = Random.Range (0, eCollection.Count);
							GameObject targetBody = eCollection [index].GetComponent<EnemyStateControllerBase> ().body;
							Vector3 targetPos = targetBody.transform.position;
							targetPos.y += 1.3f;
							Vector3 targetDir = targetPos - pos;
							// Vector3.Angle returns an unsigned 0 to 180 angle from the object's
							// up axis, so the sign is set from which side the target is on;
							// targets are aimed 1.3 units above their position.
							angulo = Vector3.Angle (targetDir, forward);
							if (this.bot.body.transform.position.x > targetBody.transform.position.x) {
								angulo *= -1;
							}
						} else {
							yield break;
						}

					} else {
						GetEnemy ();
						if (SelectedEnemy == null) {
							yield break;		
						}
						Vector3 targetPos = SelectedEnemy.transform.position;
						targetPos.y += 1.3f;
						Vector3 targetDir = targetPos - pos;
						angulo = Vector3.Angle (targetDir, forward);
						if (this.bot.body.transform.position.x > SelectedEnemy.transform.position.x) {
							angulo *= -1;
						}
					}
                

                }else{
                    Vector3 targetPos = EncounterController.Instance.ThePlayerController.transform.position;
                    targetPos.y += 1.3f;
                    Vector3 targetDir = targetPos - pos;
                    angulo = Vector3.Angle(targetDir, forward);
                
                    // The unsigned angle is scaled by the factor returned for the body's position
                    // relative to the player.
                    angulo *= EncounterController.Instance.getPlayerRelativePosition(this.bot.body.transform);
                }
  
				gun.GunMuzzle = GunPositionOnMesh;
				// The second argument tells the gun whether the shooter is mind-controlled or
				// dizzy.
				if (this.bot.EnemyUnderMindControl || this.bot.BehaviourComponent.EnemigoMareado) {
					gun.ShootWeapon (angulo,true);
				} else {
					gun.ShootWeapon (angulo,false);
				}
				currentProjectileCount++;
			}
			yield return new WaitForFixedUpdate();
			currentTime+=Time.fixedDeltaTime;
		}
		currentTime = 0;
		// Only a player-controlled, mind-controlled bot waits UnderControlTimeCooldown more
		// seconds, so GunActive keeps reporting true until that cooldown ends.
		if (this.bot.EnemyUnderMindControl && this.bot.bodyController.PLAYERCONTROLLED) {
			while(true)
			{
				if(currentTime>=UnderControlTimeCooldown)
					break;
				yield return new WaitForFixedUpdate();
				currentTime+=Time.fixedDeltaTime;
			}
		}
		_gunActive = false;
	}
}
