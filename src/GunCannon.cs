/*
 * Fires configurable volleys of pooled projectiles from an enemy gun. ShootWeapon hides
 * ObjetosOcultables and records the aim. After StartupTime, FirstShot resets the counters and
 * calls shoot. Each shoot call spawns ProjectilesPerRepetition projectiles fanned DispersionAngle
 * apart around the current angle, applies recoil, and schedules the next call through nextBullet
 * after SecondsBetweenBurst. Once Repetition volleys are spent, CoolWeaponDown waits StartupTime
 * again, clears ShootingGun and shows the hidden objects again. CancelNextBullet aborts the chain
 * at any point. Angles are degrees wrapped to -180..180; projectilePosition treats 0 as up, with
 * positive values leaning toward +x.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GunCannon : MonoBehaviour {
	/// <summary>
	/// Aim of the next volley; recoil shifts it, and the recoil reset returns it to InitialAngle.
	/// </summary>
	private float _currentAngle;

	public int Repetition = 1;
	public float InitialAngle;
	/// <summary>
	/// Volleys left in the current sequence, reloaded from Repetition by FirstShot.
	/// </summary>
	private int repetition = 1;

	public float SecondsBetweenBurst = 0.2f;
	public float DispersionAngle;
	private float currentDispersion;

	public int ProjectilesPerRepetition = 1;

	public int MaxRecoilCount = 1;
	/// <summary>
	/// Recoil steps taken since the last reset to InitialAngle.
	/// </summary>
	private int recoilCount = 0;
    [Header("-------------------------------------")]
	public float RecoilAngle;

	private GameObject currentProjectile;

	public List<GameObject> ObjetosOcultables;
	public float StartupTime;
	private bool _shootingGun = false; 

	private bool LockingIn;

	public ProjectileClass cProjectile;
	public ProjectileClass cProjectileWhileControlled;
	public GameObject Projectile;
	public GameObject ProjectileWhileControlled;

	public bool UsarPosicionAsignada;
	private Vector3 _posicionAsignada;
	public bool usarPosProj = false;

	public float GunLenght = 1;

	public GameObject posProj;

	#region ChangeProjectileVariables
    [Header("-- Modificar Propiedades de Proyectil")]
    public bool ChangeProjectileParameters;
	public float MaxLiveSeconds;
	public float ProjectileSpeed;
	public float Gravity;
	public bool  UseGravity = false;
    public bool CanBounce = false;
    public int bounceTimes = 0;
    public bool ExplodeAfterBounce = false;
    public float DiametroExplosion;
    #endregion
	public bool ProyectilesVariados = false;
	public float PorcentajeProyectilesVariados;


	public Vector3 PosicionAsignada{
		get { return _posicionAsignada; }
		set { _posicionAsignada = value; }
	}

	public float CurrentAngle {
		set { _currentAngle = value; }
	}

	public bool ShootingGun{get {return _shootingGun;}}

	EnemyStateControllerBase botController;

	void Start() {
		currentProjectile = Projectile;
		botController = this.GetComponent<EnemyStateControllerBase>();
	}

	GameObject _gunMuzzle;
	public GameObject GunMuzzle
	{
		set { _gunMuzzle = value; }
	}

	private bool _Controlado = false;
	

	/// <summary>
	/// This also overwrites InitialAngle, so recoil resets return to this call's aim. controlado
	/// picks cProjectileWhileControlled over cProjectile for every projectile in the sequence.
	/// </summary>
	public void ShootWeapon(float angle, bool controlado = false) {
		if (ObjetosOcultables != null) {
			foreach (GameObject obj in ObjetosOcultables) {
				obj.SetActive (false);
			}
		}
		_shootingGun = true;
		_Controlado = controlado;
		this.InitialAngle = angle;
		this._currentAngle = angle;
		StartCoroutine("StartShootingWeapon");
	}

	IEnumerator StartShootingWeapon () {
		yield return new WaitForSeconds(StartupTime);
		FirstShot();
	}

	/// <summary>
	/// Being public, calling it directly skips the StartupTime delay and the hiding of
	/// ObjetosOcultables.
	/// </summary>
	public void FirstShot() {
		repetition = Repetition;
		recoilCount = 0;
		shoot();
	}

	public void CancelNextBullet() {
		StopAllCoroutines();
		_shootingGun = false;
		if (ObjetosOcultables != null) {
			foreach (GameObject obj in ObjetosOcultables) {
				obj.SetActive (true);
			}
		}
	}

	public Vector3 PosicionIndependiente
	{
	  set { _posicionIndependiente = value; }
	}

	public bool UsarPosicionIndependiente;
	Vector3 _posicionIndependiente;
	/// <summary>
	/// Converts the gun angle to a counterclockwise-from-+x rotation, effectively 90 minus the
	/// angle. For example, -30 becomes 120, 30 becomes 60 and 120 becomes 330. Angles outside
	/// -180..180 keep 270, which points straight down. The spawn point is GunLenght along that
	/// direction from the first base that applies: the independent position, then the assigned
	/// position, then this transform.
	/// </summary>
	Vector3 projectilePosition(float ang){
			float angleReferencia = 270;
			Vector3 ReturnPosition = new Vector3(0, 0, 0);
			if (ang <= 0 && ang > -180) {
				angleReferencia = Mathf.Abs(ang) + 90;
			} else if (ang > 0 && ang <= 90 ){
				angleReferencia = Mathf.Abs(ang - 90);
			} else if (ang > 90 && ang <= 180)  {
				angleReferencia = 360 - (ang - 90);
			}
			Quaternion rotation = Quaternion.AngleAxis(angleReferencia, Vector3.forward);

			if (UsarPosicionIndependiente) {
				ReturnPosition  = _posicionIndependiente + (rotation * Vector3.right) * GunLenght;
			}else if(UsarPosicionAsignada){
					if(usarPosProj){
						// With usarPosProj, the assigned position is refreshed from posProj on
						// each shot so it tracks that object; z is then forced to 0.
						_posicionAsignada = posProj.transform.position;
					}
				ReturnPosition  = _posicionAsignada + (rotation * Vector3.right) * GunLenght;
				ReturnPosition.z = 0f;
			}else{ReturnPosition  = this.transform.position + (rotation * Vector3.right) * GunLenght;}

			return ReturnPosition;
	}

	void shoot() {
		if (repetition > 0 && ProjectilesPerRepetition > 0) {

			// These steps centre the fan on the aim. With 3 projectiles and 10 degrees: div is 1
			// and dispersion 10, giving angles -10, 0 and +10 around the aim. With 4: div is 2 and
			// modulo 0.5, so dispersion is 15 and the angles are -15, -5, 5 and 15.
			float modulo = ProjectilesPerRepetition % 2;
			if (modulo == 0) {
				modulo = 0.5f;
			}else {
				modulo = 0f;
			}

			int div = Mathf.FloorToInt(ProjectilesPerRepetition / 2);
			currentDispersion = DispersionAngle * div;
			currentDispersion -= DispersionAngle * modulo;
			float shotAngle = _currentAngle - currentDispersion;
			float inv = 0f;
			for (int i = 0; i < ProjectilesPerRepetition; i++)	{
				Vector3 position = projectilePosition(shotAngle);
				GameObject p = null;

				if (_Controlado) {
					// Projectiles come from EncounterController's pool; which class is requested
					// depends on the flag stored by ShootWeapon.
					p = EncounterController.Instance.getProjectile(cProjectileWhileControlled);
				} else {
					p = EncounterController.Instance.getProjectile(cProjectile);
				}
				p.transform.position = position;
				p.layer = 17;
				p.transform.parent = EncounterController.Instance.transform;

				ProjectileController proj = p.GetComponent<ProjectileController>();
				// The muzzle given to every projectile is posProj, replacing whatever GunMuzzle
				// last set.
				this._gunMuzzle = this.posProj;
				proj.GunMuzzle = this._gunMuzzle;
                p.SetActive(true);

                #region ChangeProyectileVariables
                // These overrides happen before the variation below, so the random spread applies
                // to these values.
                if ((ChangeProjectileParameters)) {
                    proj.ProjectileSpeed = ProjectileSpeed;
                    proj.MaxLiveSeconds = MaxLiveSeconds;
                    proj.UseGravity = UseGravity;
                    proj.Gravity = Gravity;
                    proj.CanBounce = CanBounce;
                    proj.BounceTimes = bounceTimes;
                    proj.explodeAfterBounce = ExplodeAfterBounce;
                    proj.diametroExplosion = DiametroExplosion;
                }
                #endregion

                if (ProyectilesVariados) {
					// Each value is drawn within plus or minus the given fraction of itself; speed
					// 10 with 0.2 gives 8 to 12.
					proj.ProjectileSpeed = Random.Range(proj.ProjectileSpeed - (proj.ProjectileSpeed * PorcentajeProyectilesVariados), proj.ProjectileSpeed + (proj.ProjectileSpeed * PorcentajeProyectilesVariados));
					proj.Gravity = Random.Range(proj.Gravity - (proj.Gravity * PorcentajeProyectilesVariados), proj.Gravity + (proj.Gravity * PorcentajeProyectilesVariados));
					proj.MaxLiveSeconds = Random.Range(proj.MaxLiveSeconds - (proj.MaxLiveSeconds * PorcentajeProyectilesVariados), proj.MaxLiveSeconds + (proj.MaxLiveSeconds * PorcentajeProyectilesVariados));
				}
				proj.StartProjectile (shotAngle);

				shotAngle += DispersionAngle;
				// Wraps the angle back into -180..180: 190 gives inv 10 and becomes -170, and -190
				// becomes 170.
				inv = Mathf.Abs(180 - Mathf.Abs(shotAngle));

				if (shotAngle > 180) {
					shotAngle = -180 + inv;
				} else if (shotAngle <= -180) {
					shotAngle = 180 - inv;
				}
			}

			repetition--;
			// Recoil shifts a non-negative initial aim down, and a negative one up, by RecoilAngle
			// per volley, then snaps back after MaxRecoilCount steps. With InitialAngle 30,
			// RecoilAngle 5 and MaxRecoilCount 2, the volleys fire at 30, 25, 20, 30, 25 and so
			// on.
			if (RecoilAngle > 0) {
				if (recoilCount >= MaxRecoilCount) {
					_currentAngle = InitialAngle;
					recoilCount = 0;
				} else {
					if (InitialAngle < 0) {
						_currentAngle += RecoilAngle;
					} else {
						_currentAngle -= RecoilAngle;
					}
					inv = Mathf.Abs(180 - Mathf.Abs(_currentAngle));

					if (_currentAngle < -179) {
						_currentAngle = 180 - inv;
					} else if (_currentAngle > 180) {
						_currentAngle = -180+ inv;
					}
					recoilCount++;
				}
			}

		// Each volley schedules the next, so the chain ends only when repetition reaches 0 or the
		// coroutines are stopped.
		StartCoroutine(nextBullet());
		}else{
			StartCoroutine("CoolWeaponDown");
		}
	}
		
	/// <summary>
	/// Counts fixed steps rather than using WaitForSeconds, so the gap follows physics time.
	/// </summary>
	IEnumerator nextBullet() {
		float seconds = 0;
		while (seconds < SecondsBetweenBurst) {
			yield return new WaitForFixedUpdate();
			seconds += Time.fixedDeltaTime;
		}
		shoot();
	}
	/// <summary>
	/// The same StartupTime used before the first volley serves as the wind-down after the last.
	/// </summary>
	IEnumerator CoolWeaponDown() {
		yield return new WaitForSeconds(StartupTime);
		_shootingGun = false;
		if (ObjetosOcultables != null) {
			foreach (GameObject obj in ObjetosOcultables) {
				obj.SetActive (true);
			}
		}
	}

}
