/*
 * Kills the player character or enemies whose hurt boxes enter this trigger, applying death-type
 * immunities. evealuaKill does the work, called either from OnTriggerEnter when UseOnTrigger is
 * set or by outside code. For the player it tears down control and sends them to a respawn point
 * through GameController; for enemies it calls Die after the immunity checks. RandallKilled
 * reports a recent player kill and is cleared by a one-second coroutine or when the component is
 * disabled.
 */
using UnityEngine;
using System.Collections;

public class KillAndRespawn : MonoBehaviour {

	public string TagToReact = "hurtBoxRandall";
	public string EnemyTagToReact = "EnemyHurtBox";
	public float Damage = 10000;
	public DeathType tipoDeMuerte;
	public bool UseOnTrigger = true;
	public bool DesmontaEnemigoMareadoPermanente = false;

	private EnemyStateControllerBase enemyBase;
    private bool _randallKilled = false;
	// Use this for initialization
	void Start () {
	
	}
	
	/// <summary>
	/// Stopping coroutines would leave a pending reset unrun, so the flag is cleared here directly.
	/// </summary>
	void OnDisable()
	{
		this.StopAllCoroutines();		
		this._randallKilled = false;
	}



	void OnTriggerEnter(Collider hit)
	{
        if (UseOnTrigger)
        {
            evealuaKill(hit);
        }
	}
	public bool RandallKilled
    {
        get {
            return this._randallKilled;
        }
    }
    IEnumerator resetRandallKilled()
    {
        float seconds = 0f;
        while (true)
        {
            // The flag is cleared once more than one second of fixed time has passed.
            if (seconds > 1)
            {
                this._randallKilled = false;
                break;
            }
            yield return new WaitForFixedUpdate();
            seconds += Time.fixedDeltaTime;
        }

    }

	public void evealuaKill(Collider hit)
	{
		// This block does not return at its end, so the same hit is still tested against the enemy
		// tags below.
		if (hit.gameObject == GameController.Instance.randallController.myHurtBox  && !GameController.Instance.randallController.randyIsSpider ) {							
			// Prevents a second environmental death while a respawn is already in progress.
			if (GameController.Instance.RandallWasKilledByEnvironment) {
				return;
			}
			// Hazards with this flag never kill the player and return before the enemy checks.
			if (DesmontaEnemigoMareadoPermanente) {
				Debug.LogError ("No lo considera con mareo mental permanente >>>>>>>>>>>>>>>");
				return;
			}
			// While possessing, the player is returned to normal instead of being killed.
			if (EncounterController.Instance.ThePlayerController.randyInPosesion) {
				Debug.LogError (">>>> randall in posesion");
				EncounterController.Instance.ThePlayerController.RandallContinueNormal (false, false);
			} else {
				GameController.Instance.RandallWasKilledByEnvironment = true;
				// Clears physical-interaction angle selection on every enemy of the active
				// encounter, so none is left in that mode after the death.
				if (EncounterController.Instance.ThePlayerController.selecAngleInteraccionFisica && EncounterController.Instance.currentEncounterObject != null) {
					foreach (GameObject go in EncounterController.Instance.enemyCollection) {
						if (go.GetComponent <EnemyStateControllerBase> ().bodyController.selecAngleInteraccionFisica) {
							go.GetComponent <EnemyStateControllerBase> ().bodyController.selecAngleInteraccionFisica = false;
						}
					}
				}
				GameController.Instance.randallController.PLAYERCONTROLLED = false;
				if (UIMindControlBar.Instance != null) {
					GameController.Instance.randallController.GetComponent <ReactionManager> ().ReleaseRandall ();
				}
				GameController.Instance.randallController.IObj.ResetController ();
				GameController.Instance.randallController.NoGravity ();
				GameController.Instance.randallController.NoVelocity ();
				GameController.Instance.randallController.NoDirection ();
				// In hard mode, dying inside an encounter that is not AlwaysActive marks the fight
				// as lost.
				if (RandallGame.Instance.CharData.IsHardMode && EncounterController.Instance.currentEncounter != -1 && EncounterController.Instance.currentEncounterObject.Persistance != EncounterPersistance.AlwaysActive) {
					RandallGame.Instance.CharData.HasLostFight = true;
				} 
				GameController.Instance.MoveToRespawnPoint (tipoDeMuerte);
				this._randallKilled = true;
				// RandallKilled stays true for just over a second of fixed time, then resets.
				this.StartCoroutine (this.resetRandallKilled ());
			}
		}
		if (hit.tag == EnemyTagToReact) {										
			// The hurt box sits three levels below the object that carries
			// EnemyStateControllerBase.
			enemyBase = hit.transform.parent.parent.parent.GetComponent<EnemyStateControllerBase> ();
			// Old-Randall enemies and bosses never die from this hazard.
			if ( enemyBase.MyClass == EnemyClass.EnemigoRandallViejo || enemyBase.bodyController.isBoss )
            {
				return;
			}
			// With DesmontaEnemigoMareadoPermanente set, only enemies in permanent mental
			// dizziness are affected.
			if (DesmontaEnemigoMareadoPermanente && !enemyBase.MareoMentalPermanente) {
				return;
			}
            if (enemyBase.bodyController.IsInvencible)
            {
                return;
            }
			// Immunity comes from a matching entry in ResistenciaMuerte, an active
			// physical-interaction angle selection, or being underground as a spider.
			bool inmunidad = false;
			foreach (DeathType muerte in enemyBase.ResistenciaMuerte) {
				if (muerte == tipoDeMuerte) {
					inmunidad = true;
					break;
				}
			}
			if(enemyBase.bodyController.selecAngleInteraccionFisica){
				inmunidad = true;
			}
            if (enemyBase.bodyController.spiderUnderGround)
            {
                inmunidad = true;
            }
			if (!inmunidad) {
				// Sets 0.2 seconds to die, skips the wait for grounding and stops all motion, so
				// the death plays where the enemy stands.
				enemyBase.bodyController.CurrentSecondsToDie = 0.2f;
				enemyBase.OnDeathWaitForgrounded = false;
				enemyBase.bodyController.NoGravity ();
				enemyBase.bodyController.NoVelocity ();
				enemyBase.bodyController.NoDirection ();
				enemyBase.Die ();
			}	
		}
        else if (hit.tag == TagToReact && hit.GetComponent<hurtBox_a_randall>().playerCCcode.gameObject.name != "RandallCC")
        {
			// Randall-tagged hurt boxes not owned by the object named RandallCC are handled like
			// enemies, but without the class and boss exclusions.
			enemyBase = hit.transform.parent.parent.parent.GetComponent<EnemyStateControllerBase>();
			if (DesmontaEnemigoMareadoPermanente && !enemyBase.MareoMentalPermanente) {
				return;
			}
            if (enemyBase.bodyController.IsInvencible)
            {
                return;
            }
            bool inmunidad = false;
            foreach (DeathType muerte in enemyBase.ResistenciaMuerte)
            {
                if (muerte == tipoDeMuerte)
                {
                    inmunidad = true;
                    break;
                }
            }
			if(enemyBase.bodyController.selecAngleInteraccionFisica){
				inmunidad = true;
			}
            if (enemyBase.bodyController.spiderUnderGround)
            {
                inmunidad = true;
            }
            if (!inmunidad)
            {
                enemyBase.bodyController.CurrentSecondsToDie = 0.2f;
                enemyBase.OnDeathWaitForgrounded = false;				
                enemyBase.bodyController.NoGravity();
                enemyBase.bodyController.NoVelocity();
                enemyBase.bodyController.NoDirection();
                enemyBase.Die();
            }	
		}
	}
}
