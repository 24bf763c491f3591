/*
 * Pooled homing projectile. Every enable after the first flies it straight for launchTime seconds
 * and then steers it toward target each fixed step. The trigger arms after one second, and the
 * lifetime countdown runs alongside. A hit reported by the ReactionAlone on triggerTransform, or
 * the lifetime running out, spawns a pooled explosion. Reset then puts the projectile back at its
 * start position, under the pool manager, inactive.
 */
using UnityEngine;
using System.Collections;

public class ProjectileMino : MonoBehaviour
{
	public Transform target;										// Target to home in on
	public float speed;											// Initial speed	
	public float lifetime;										// Length of time projectile is alive before self-destructing
	[Range(0.0f, 1.0f)]
	public float homingSensivity;
	
	public Transform triggerTransform;
	private TriggerProjectileMinoScript triggerCode;
	private ReactionAlone reactionComponent;
	private Vector3 posOriginal;
	private Quaternion rotOriginal;
	
	private bool explotando;
	private bool canMove;
	
	private bool siControlMinoCC;
	public randallCharacterController minoCC;
	
	private bool enableLaunch;
	public float launchTime = 1F;
	
	public string fxExplotaName = "HDK-ExplosionProjectileMino";

	void Awake ()
	{
		inicializaComponentes();
	}
	
	private void inicializaComponentes()
	{						
		// Looks up the target by a fixed child path only when none was assigned.
		if (target == null) {
			target = GameObject.Find("RandallContainer").transform.Find("Randall").transform.Find("hurtBoxes").transform.Find("hurtBox_a");
		}
		// Cleared on every enable, so asignaCC and the control handback act only if minoCC is
		// assigned again after enabling.
		minoCC = null;

		// Captured on each enable. Reset moves the projectile back to this position.
		posOriginal = transform.position;
		rotOriginal = transform.rotation;

		triggerCode = triggerTransform.GetComponent<TriggerProjectileMinoScript>();
		reactionComponent = GetComponentInChildren<ReactionAlone>();
		// This assignment replaces the one above, so the ReactionAlone in use is the one on
		// triggerTransform.
		reactionComponent = triggerTransform.GetComponent<ReactionAlone>();

        explotando = false;
		canMove = false;
	}
	
	void FixedUpdate () 
	{
		// Slerp turns the projectile by the homingSensivity fraction each step, where 0 never
		// turns and 1 snaps to the target. It then moves forward along local z, for example 10
		// speed × 0.02 s gives 0.2 units per step.
		if (canMove) {
			// Determine which direction to rotate towards
			Vector3 targetDirection = target.position - transform.position;
				
			Quaternion targetRotation = Quaternion.LookRotation(targetDirection);
			transform.rotation = Quaternion.Slerp(transform.rotation, targetRotation, homingSensivity);
			transform.Translate(0, 0, speed * Time.fixedDeltaTime, Space.Self);
		}
		// Checked every step, even before homing starts. explotando blocks a second explosion.
		if (reactionComponent.HitEfectivo && !explotando) {
			explota();
		}
	}
			
    void OnEnable()
    {
		inicializaComponentes();
		// enableLaunch stays false until the first OnDisable, so the first enable only initialises
		// and later enables launch. autodestruccion starts either way.
		if (enableLaunch) {
			Init();		    
		}
		
		StartCoroutine("autodestruccion");
    }
	
	void OnDisable()
	{	
		// Skipped on the first disable for the same reason. After this, every enable launches.
		if (enableLaunch) {
			Reset();
		}
		enableLaunch = true;
	}
	
	private void Init()
    {	
		transform.rotation = rotOriginal;
		siControlMinoCC = false;
		
		reactionComponent.HitEfectivo = false;
		explotando = false;
		triggerCode.isActive = false;
		triggerCode.hitio = false;
		triggerTransform.gameObject.SetActive(false);

		StartCoroutine("launching");
		StartCoroutine("activateTrigger");
    }
	
	private IEnumerator launching()
	{		
		float seconds = 0F;
		
		while (true) {
			// With launchTime 1 and a 0.02 s fixed step, the projectile flies straight for about
			// 50 steps before homing takes over.
			if (seconds >= launchTime) {
				canMove = true;
				break;
			}
			
			transform.Translate(0, 0, speed * Time.fixedDeltaTime, Space.Self);
			yield return new WaitForFixedUpdate();
			seconds += Time.fixedDeltaTime;
		}
	}
	
    private IEnumerator activateTrigger()
    {		
		float secs = 0F;
		
		while (true) {
			// The trigger arms after a fixed 1 second, independent of launchTime.
			if (secs >= 1F) {
				triggerTransform.gameObject.SetActive(true);
				if (minoCC != null) {
					minoCC.CancelHitToRecovery = true;
				}
				break;
			}
			yield return new WaitForFixedUpdate();
			secs += Time.fixedDeltaTime;
		}
    }

	public void asignaCC()
	{		
		// Takes control away only if the player had it, and records that so Reset gives it back.
		if (minoCC != null && minoCC.PLAYERCONTROLLED) {
			siControlMinoCC = true;
			minoCC.PLAYERCONTROLLED = false;
		}
	}
		
	private void explota()
	{
		GameObject tempObject = null;
		tempObject = Singleton<PoolFXManager>.Instance.GetPooledObject(fxExplotaName);
		if (tempObject != null) {
			tempObject.transform.localPosition = transform.position;
			tempObject.SetActive(true);
		}
		
		Reset();
	}
		
	private void Reset()
	{		
		triggerCode.isActive = false;
		// Setting explotando keeps FixedUpdate from exploding again before the object is
		// deactivated.
		explotando = true;
		canMove = false;
		
		if (minoCC != null) {
			minoCC.CancelHitToRecovery = true;
			if (siControlMinoCC) {
				minoCC.PLAYERCONTROLLED = true;
			}
		}
		
		transform.position = posOriginal;		

		// StartCoroutine needs an active object. The coroutine reparents at once, before its first
		// yield, and the deactivation below then ends it.
		if (gameObject.activeInHierarchy) {
			StartCoroutine("returnToParent");
		}
		gameObject.SetActive(false);
	}
	
	private IEnumerator returnToParent()
	{
		if (!transform.parent.Equals(Singleton<PoolFXManager>.Instance.transform)) {
			transform.parent = Singleton<PoolFXManager>.Instance.transform;
		}
		yield return new WaitForFixedUpdate();
		gameObject.SetActive(false);
	}
	
	private IEnumerator autodestruccion()
	{
		float seconds = 0F;
		
		while (true) {
			// Deactivation ends this coroutine, so it fires only if the projectile stays active
			// for lifetime seconds.
			if (seconds >= lifetime) {
				explota();
				break;
			}
			
			yield return new WaitForFixedUpdate();
			seconds += Time.fixedDeltaTime;
		}
	}
}
