/*
 * Grows a pooled particle effect, holds it, then shrinks it and returns it to the pool. OnEnable
 * nudges it up, parents it to the encounter controller and works out per-second rates for scale
 * and emission. Grow applies them each physics step for SecondsMovement, waits SecondsPause,
 * applies them in reverse and calls ReturnToPool, while OnDisable puts scale and emission back.
 */
using UnityEngine;
using System.Collections;

public class ProyectilCabecitaElectricidad :MonoBehaviour 
{	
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
		
		_position = transform.position;
		_position.y += yPosAdjustment;
		transform.position = _position;
        transform.parent = EncounterController.Instance.transform;
		
		// Rates per second: StartSize 0.1 and EndSize 1.1 over 2 s give 0.5 per second, and the
		// scale climbs from 0.1 by about 1.0.
		_emission = (EndEmission - StartEmission)/SecondsMovement;
		_size = (EndSize - StartSize)/SecondsMovement;
		
		StartCoroutine("Grow");
	}
	
	void OnDisable()
	{
		_seconds = 0;
		_scale = new Vector3(0.1f,0.1f,1f);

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
			
			// Emission rises by about EndEmission − StartEmission from the current value of
			// _tmpEmission, and the second loop takes the same amount off.
			_tmpEmission += _emission * Time.fixedDeltaTime;
			
			ParticleSystem.EmissionModule emission = particles.emission;
			emission.rate = new ParticleSystem.MinMaxCurve(_tmpEmission);
			particles.transform.localScale = _scale;
			
			yield return new WaitForFixedUpdate();
			_seconds += Time.fixedDeltaTime;
		}
		yield return new WaitForSeconds(SecondsPause);
		_seconds = 0;
		
		while (_seconds < SecondsMovement)
		{
			_scale.x -=  _size * Time.fixedDeltaTime;
			_scale.y = _scale.x;
			
			_tmpEmission -= _emission * Time.fixedDeltaTime;
			
			ParticleSystem.EmissionModule emission = particles.emission;
			emission.rate = new ParticleSystem.MinMaxCurve(_tmpEmission);
			particles.transform.localScale = _scale;
			
			yield return new WaitForFixedUpdate();
			_seconds += Time.fixedDeltaTime;
		}
		
		_returnToPool.returnToPool();
	}
	
}
