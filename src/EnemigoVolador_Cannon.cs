/*
 * Runs a timed burst of cannon shots for an enemy and hands each shot to the GunCannon on the same
 * object. Shoot sets the burst size and starts ShotTimer. ShotTimer fires at once and then once
 * every TimeBetweenShot seconds of accumulated fixed-update time. For each shot it writes the
 * muzzle position into the gun and works out an aim angle. The angle targets the player normally,
 * or follows controller input or a random enemy when the bot is mind-controlled or dizzy.
 * GunActive is raised by Shoot and lowered by StopShooting or after the burst loop and any
 * cooldown finish.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EnemigoVolador_Cannon : MonoBehaviour {
	private EnemyStateControllerBase bot;
	private GunCannon gun;
	private float currentTime;
	private bool _gunActive = false;

	public GameObject GunPositionOnMesh;
	public bool GunActive{get {return _gunActive;}}

	public int ProjectilesInBurst = 5;
	private int currentProjectilesInBurst;
	public float TimeBetweenShot = 2f;
    public float UnderControlTimeCooldown = 2f;
    private int currentProjectileCount;

	
	/// <summary>
	/// Both components must be on this GameObject, because ShotTimer uses them without null checks.
	/// </summary>
	void Start () {
		gun = this.GetComponent<GunCannon>();
		bot = this.GetComponent<EnemyStateControllerBase>();
	}

	/// <summary>
	/// A count of zero or less, including the default -1, falls back to ProjectilesInBurst. Setting
	/// currentTime to TimeBetweenShot makes the first loop pass fire at once instead of waiting a
	/// full interval.
	/// </summary>
	public void Shoot(int totProjectiles = -1) {
		if (totProjectiles > 0) {
			currentProjectilesInBurst = totProjectiles;
		} else {
			currentProjectilesInBurst = ProjectilesInBurst; 
		}
		_gunActive = true;
		currentProjectileCount = 0;
        currentTime = TimeBetweenShot;
		StartCoroutine("ShotTimer");
	}

	/// <summary>
	/// StopAllCoroutines halts ShotTimer mid-burst, so the post-burst cooldown is skipped too.
	/// </summary>
	public void StopShooting(){
		StopAllCoroutines();
		_gunActive = false;
	}

	IEnumerator ShotTimer (){
		while (currentProjectileCount < currentProjectilesInBurst ) {
            // With TimeBetweenShot 2 and a fixed step of 0.02, a shot fires every 100 physics
            // steps.
            if (currentTime >= TimeBetweenShot) {
                if (bot.generalState == AwarenessLevel.Reacting) {
                    yield break;
                }
				currentTime = 0f;

                Vector3 pos = new Vector3();
                pos.x = GunPositionOnMesh.transform.position.x;
                pos.y = GunPositionOnMesh.transform.position.y;
                // Z is flattened to 0 so the spawn point and the target direction lie in the 2D
                // play plane.
                pos.z = 0;
                gun.PosicionAsignada = pos;

				Vector3 forward = this.transform.up;
				float angulo; 
				if (bot.EnemyUnderMindControl || bot.BehaviourComponent.EnemigoMareado) {
					if (bot.bodyController.PLAYERCONTROLLED) {
						if (bot.bodyController.IObj.HorizontalAxisValue == 0f && bot.bodyController.IObj.VerticalAxisValue == 0f) {
							// With no stick input the shot goes horizontally toward the body's
							// facing, as direction times 90 degrees.
							angulo = 90f * bot.bodyController.direction;
						} else {
							angulo = bot.bodyController._axisAngle;
						}
						
					} else {

						List<GameObject> eCollection = EncounterController.Instance.enemyCollection;
						if (eCollection.Count > 0) {
							int randomEnemyIndex = Random.Range(0, eCollection.Count);
							GameObject targetBody = eCollection[randomEnemyIndex].GetComponent<EnemyStateControllerBase>().body;
							Vector3 targetPos = targetBody.transform.position;
							targetPos.y += 1.3f;
							Vector3 targetDir = targetPos - pos;

							// Vector3.Angle is unsigned (0 to 180), so the sign is flipped when
							// the target is left of this bot's body.
							angulo = Vector3.Angle(targetDir, forward);
							if (bot.body.transform.position.x > targetBody.transform.position.x) {
								angulo *= -1;
							}
						} else {
							// With no enemies to target, the burst ends here.
							yield break;
						}

					}
				} else {
					Vector3 targetPos = EncounterController.Instance.ThePlayerController.transform.position;
					targetPos.y += 1.3f;
					Vector3 targetDir = targetPos - pos;

					angulo = Vector3.Angle(targetDir, forward);
					// The unsigned angle is scaled by the value EncounterController returns for
					// this body's side of the player.
					angulo *= EncounterController.Instance.getPlayerRelativePosition(bot.body.transform);
				}

				gun.GunMuzzle = GunPositionOnMesh;

				if (bot.EnemyUnderMindControl || bot.BehaviourComponent.EnemigoMareado) {
					gun.ShootWeapon(angulo, true);
				} else {
					gun.ShootWeapon(angulo);
				}

				currentProjectileCount++;
			}
			yield return new WaitForFixedUpdate();
			currentTime += Time.fixedDeltaTime;
		}
        currentTime = 0f;

        // The extra UnderControlTimeCooldown wait applies only while the player drives the bot,
        // and it keeps GunActive true that much longer.
        if (bot.EnemyUnderMindControl || bot.BehaviourComponent.EnemigoMareado) {
            if (bot.bodyController.PLAYERCONTROLLED) {
                while (currentTime < UnderControlTimeCooldown) {
                    yield return new WaitForFixedUpdate();
                    currentTime += Time.fixedDeltaTime;
                }
            }
        }

		_gunActive = false;
	}

}
