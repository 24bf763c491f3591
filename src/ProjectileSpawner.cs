/*
 * Fires projectiles from the GunCannon on this object at points spread horizontally around Origin,
 * either at random or evenly spaced. Each Generate call stores its parameters in fields, clears
 * Active and starts a coroutine. Calls made while Active is false are ignored, so only one run
 * happens at a time. The coroutine picks each x position, casts a ray upward to find a ceiling,
 * shoots from the hit point and waits in physics steps before the next shot, then sets Active
 * again. Start resets Origin to this object's position, so a caller must set Origin after Start.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ProjectileSpawner : MonoBehaviour {
	
	public List<ProjectileClass> ProjectileCollection;
	private bool _active = true;
	public bool Active {
		get{return _active;}
	}
	
	
	private GunCannon _cannon;
	private int _totProjectiles;
	private float _secondsDelay;
	public bool SpreadEvenly;
	private UnityEngine.Vector3 _nextPosition;
	private float _areaSpreadFromOrigin;
	private float _minSecondsDelay;
	private float _maxSecondsDelay;
	private Vector3 _origin;
	public float RayVerticalDistance = 2.0f;
	public Vector3 Origin {
		get{return _origin;}
		set{_origin = value;}
	}
	
	private UnityEngine.LayerMask _layerMask;
	
	
	// Use this for initialization
	void Start () {
		_origin = transform.position;
		_cannon = GetComponent<GunCannon>();
		
		// Builds a mask of the Randall and OmisionLasers layers and then inverts it, so raycasts
		// hit every layer except those two.
		_layerMask = (1 << LayerMask.NameToLayer("Randall") | 1 << LayerMask.NameToLayer("OmisionLasers"));
    	_layerMask = ~_layerMask;	
	}
	
	public void GenerateRandomlyOverArea(int minProjectiles, int maxProjectiles, float areaSpreadFromOrigin = 3.0f, float minSecondsBetweenProjectiles = 0.2f, float maxSecondsBetweenProjectiles = 0.5f){
		if(!_active)
			return;
		
		// Random.Range with int arguments excludes the maximum, so (6, 9) gives 6, 7 or 8
		// projectiles.
		_totProjectiles = UnityEngine.Random.Range(minProjectiles, maxProjectiles);
		_areaSpreadFromOrigin = areaSpreadFromOrigin;
		_minSecondsDelay = minSecondsBetweenProjectiles;
		_maxSecondsDelay = maxSecondsBetweenProjectiles;

		_active = false;
		StartCoroutine ("randomOverArea");
		
		
		
	}	
	
	public void GenerateSequentialOverArea(int numProjectiles, float areaSpreadFromOrigin, float secondsBetweenProjectiles){
		if(!_active)
			return;
		
		_totProjectiles = numProjectiles;
		_areaSpreadFromOrigin = areaSpreadFromOrigin;
		_minSecondsDelay = secondsBetweenProjectiles;
		
		_active = false;
		StartCoroutine("sequentialOverArea");
	}
	
	IEnumerator randomOverArea(){
		bool spreadSwitch = true;

		for (int i=0; i < _totProjectiles; i++){
			
			//Generate a random spawn point over the area
			if (spreadSwitch){
				// Sides alternate: even iterations pick x in [origin, origin+spread] and odd
				// iterations pick x in [origin-spread, origin]. The y value stays at the origin
				// height until ValidatePosition moves it.
				_nextPosition = new UnityEngine.Vector3(UnityEngine.Random.Range(_origin.x, _origin.x + _areaSpreadFromOrigin), _origin.y, 0);
			}else {
				_nextPosition = new UnityEngine.Vector3(UnityEngine.Random.Range(_origin.x - _areaSpreadFromOrigin, _origin.x), _origin.y, 0);
			}
			spreadSwitch = !spreadSwitch;   //fair distrubution over left and right
			// A position with no ceiling within RayVerticalDistance is skipped after one physics
			// step but still counts toward the total, so fewer projectiles than chosen may fire.
			if(ValidatePosition(AnchorPosition.OnTheCeiling, RayVerticalDistance)){
				//Select the projectile to fire
				int _nextProjectile = UnityEngine.Random.Range(0, ProjectileCollection.Count);
				
				_cannon.cProjectile = ProjectileCollection[_nextProjectile];
				_cannon.PosicionIndependiente = _nextPosition;
				_cannon.ShootWeapon(180, false);
				
				//Generate a random time for next shoot
				float _seconds = 0;
				float _delay = UnityEngine.Random.Range(_minSecondsDelay, _maxSecondsDelay);
				// The delay is counted in fixedDeltaTime steps, so it rounds up to whole physics
				// steps.
				while(_seconds < _delay){
					yield return new WaitForFixedUpdate();
					_seconds += Time.fixedDeltaTime;
				}
			}
			else{
				yield return new WaitForFixedUpdate();
			}
		}
		
		_active = true;
	}
	
	private IEnumerator sequentialOverArea(){
		
		
		// The full width of 2 times spread is split into equal gaps. For example, spread 3 with 4
		// projectiles gives a gap of 1.5 and shots at origin-3, -1.5, 0 and +1.5, so the right
		// edge itself is never used.
		float distBetweenProjectiles = (_areaSpreadFromOrigin * 2) / _totProjectiles;
		float dist = 0;
		for(int cont = 0; cont<_totProjectiles;cont++){
			_nextPosition = new UnityEngine.Vector3(_origin.x - _areaSpreadFromOrigin + dist, _origin.y, 0);
			if(ValidatePosition(AnchorPosition.OnTheCeiling, RayVerticalDistance)){
				// The loop index doubles as the projectile index, so the collection needs at least
				// numProjectiles entries.
				_cannon.cProjectile = ProjectileCollection[cont];
				_cannon.PosicionIndependiente = _nextPosition;
				_cannon.ShootWeapon(180, false);
				//Wait the fixed time for next shoot
				float _seconds = 0;
				float _delay = _minSecondsDelay;
				while(_seconds < _delay){
					yield return new WaitForFixedUpdate();
					_seconds += Time.fixedDeltaTime;
				}
			}
			else{
				yield return new WaitForFixedUpdate();
			}
			// The offset advances even when a position is skipped, which keeps the spacing fixed.
			dist +=distBetweenProjectiles;
		}
		
		_active = true;
	}
	
	/// <summary>
	/// Casts a ray from _nextPosition in the chosen direction. On a hit that is neither a trigger
	/// nor RandallCC, it adds the hit distance to _nextPosition.y and returns true. For
	/// OnTheCeiling this moves the shot up to the ceiling. It returns false for NONE, for a miss,
	/// or for a trigger or RandallCC hit.
	/// </summary>
	private bool ValidatePosition(AnchorPosition rayHeading, float rayDistance){
		bool isValid = false;
		float _distance =rayDistance;


		Vector3 _direction = new Vector3();
		
		if(rayHeading == AnchorPosition.NONE)
			return false;
		
		switch (rayHeading) {
		case AnchorPosition.OnTheCeiling:
				_direction =  UnityEngine.Vector3.up;
			
			break;
		case AnchorPosition.OnTheLeftWall:
			_direction =  UnityEngine.Vector3.left;
			
			break;
		case AnchorPosition.OnTheRightWall:
			_direction =  UnityEngine.Vector3.right;
			
			break;
		}
				
		
		
		UnityEngine.Vector3 _from = _nextPosition;

		RaycastHit hit;
        Ray ray = new Ray(_from, _direction);
       

        if (UnityEngine.Physics.Raycast(ray, out hit, _distance, _layerMask))
        {
            if (hit.collider.isTrigger == true || hit.collider.name == "RandallCC")
            {
                isValid = false;
            }
            else
            {
				_nextPosition.y += hit.distance;
                isValid = true;
            }
        }else{

			isValid = false;
		}
		
		return isValid;
	}
}
