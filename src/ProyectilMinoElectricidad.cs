/*
 * Spawns a pooled electric projectile in front of the EnemigoMinoBoss, grows it in place, then
 * sends it along the boss's facing while it shrinks, and returns it to the pool. OnEnable finds
 * the boss and sets position and velocity; Grow runs the growth and pause, then starts Travel.
 * Travel drives the rigidbody each physics step for SecondsMovement before stopping it and calling
 * ReturnToPool. OnDisable resets scale, velocity and emission.
 */
using UnityEngine;
using System.Collections;

public class ProyectilMinoElectricidad :MonoBehaviour 
{
	public float Speed;
	public float StartSize;
	public float EndSize;
	public float StartEmission;
	public float EndEmission;
	
	public float SecondsMovement;
	public float SecondsPause;
	public ParticleSystem particles;
	
	private Vector3 _scale;
	private Vector3 _velocity;
	private Vector3 _position;
	private float _seconds;
	
	private float _speed;
	private float _emission;
	private float _tmpEmission;
	private float _size;
	
	private EnemyStateControllerBase bot;

	public ReturnToPool _returnToPool;
	public float yPosAdjustment;
	public float xPosAdjustment;
	
	void OnEnable()
	{
		_seconds = 0;
		_scale = new Vector3(0.1f,0.1f,1f);
		_velocity = Vector3.zero;
		
		// Stays -1 when there is no current encounter object or no boss; if several bosses are
		// listed, the last one sets position and direction.
		float direccion = -1;
        if (EncounterController.Instance.currentEncounterObject != null)
        {
            //Entering the list of enemies and detect wich one is the boss
            for (int i = 0; i < EncounterController.Instance.enemyCollection.Count; i++)
            {
                bot = EncounterController.Instance.enemyCollection[i].GetComponent<EnemyStateControllerBase>();
                if (bot.MyClass == EnemyClass.EnemigoMinoBoss)
                {
                    direccion = bot.bodyController.direction;
                    _position = bot.bodyController.transform.position;
                    _position.y += yPosAdjustment;
                    // The X offset is mirrored by facing: xPosAdjustment 0.5 with direction -1
                    // places it 0.5 units toward negative X.
                    _position.x += xPosAdjustment * direccion;
                    transform.position = _position;
                    transform.parent = EncounterController.Instance.transform;
                }
            }
        }
		// Speed 4 and direction -1 give an X velocity of -4.
		_velocity.x = (Speed * direccion);
		
		
		_emission = (EndEmission - StartEmission)/SecondsMovement;
		_size = (EndSize - StartSize)/SecondsMovement;
		
		StartCoroutine("Grow");
	}
	
	void OnDisable()
	{
		_seconds = 0;
		_scale = new Vector3(0.1f,0.1f,1f);
		_velocity = Vector3.zero;
		
		ParticleSystem.EmissionModule emission = particles.emission;
		emission.rate = new ParticleSystem.MinMaxCurve(StartEmission);
		particles.transform.localScale = _scale;
	}
	
	IEnumerator Grow()
	{
		_seconds = 0;
		while (_seconds < SecondsMovement)
		{
			_scale.x += + _size * Time.fixedDeltaTime;
			_scale.y = _scale.x;
			
			_tmpEmission += _emission * Time.fixedDeltaTime;
			
			ParticleSystem.EmissionModule emission = particles.emission;
			emission.rate = new ParticleSystem.MinMaxCurve(_tmpEmission);
			particles.transform.localScale = _scale;
			
			yield return new WaitForFixedUpdate();
			_seconds += Time.fixedDeltaTime;
		}
		yield return new WaitForSeconds(SecondsPause);
		StartCoroutine("Travel");
	}
	
	IEnumerator Travel()
	{
		_seconds = 0;
		
		while (_seconds < SecondsMovement)
		{
			// Velocity is reapplied every step, so any other change to it lasts only until the
			// next step.
			GetComponent<Rigidbody>().velocity = _velocity;
			
			
			_scale.x -=  _size * Time.fixedDeltaTime;
			_scale.y = _scale.x;
			
			_tmpEmission -= _emission * Time.fixedDeltaTime;
			
			ParticleSystem.EmissionModule emission = particles.emission;
			emission.rate = new ParticleSystem.MinMaxCurve(_tmpEmission);
			particles.transform.localScale = _scale;
			yield return new WaitForFixedUpdate();
			_seconds += Time.fixedDeltaTime;
		}
		
		_velocity *= 0;
		GetComponent<Rigidbody>().velocity = _velocity;
		_returnToPool.returnToPool();
		
	}
}
