using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Shared part of the enemy behaviour systems: the search and patrol profiles they run, the
/// positions of the enemy, Randall and the search limits, and the flags the encounter and the
/// sensors read. The subclasses choose what to do each physics step.
/// </summary>
public abstract class BehaviourSystemBase : MonoBehaviour
{
	[HideInInspector] public EnemyStateControllerBase botController;
	[HideInInspector] public randallCharacterController myBodyController;
	[HideInInspector] public InputControlObject myIObj;

	public PerfilPrefab_Busqueda PerfilPrefabBusqueda;
	public PerfilPrefab_Busqueda SearchProfileAfterFirstContact;
	public PerfilPrefab_Patrullaje PerfilPrefabPatrullaje;
	private PerfilPrefab_Busqueda _originalBusqueda;
	private PerfilPrefab_Busqueda _originalAfterFirstContact;
	private PerfilPrefab_Patrullaje _originalPatrullaje;

	// Search values, copied from PerfilPrefabBusqueda.
	[HideInInspector] public bool UsarSistemaDeBusqueda;
	[HideInInspector] public bool DetectarOrillaBusqueda;
	[HideInInspector] public List<PerfilAccionMovimiento> AccionesParaBusqueda;
	[HideInInspector] public List<PerfilAccionMovimiento> AccionesLimiteBusquedaInterna;
	[HideInInspector] public List<PerfilAccionMovimiento> AccionesOrillaBusqueda;
	[HideInInspector] public bool LimitesInfinitos;
	[HideInInspector] public float LimiteSuperiorAreaBusqueda;
	[HideInInspector] public float LimiteInferiorAreaBusqueda;
	[HideInInspector] public float LimiteAreaBusquedaExterna;
	[HideInInspector] public float LimiteAreaBusquedaInterna;
	[HideInInspector] public float LimiteAreaBusquedaTrasero = -0.5f;

	// Patrol values, copied from PerfilPrefabPatrullaje.
	[HideInInspector] public bool UsarSistemaDePatrullaje;
	[HideInInspector] public bool DetectarOrillaPatrullaje;
	[HideInInspector] public List<PerfilAccionMovimiento> AccionesMovimientoPatrullaje;
	[HideInInspector] public List<PerfilAccionMovimiento> AccionesOrillaPatrullaje;
	[HideInInspector] public bool PatrullajePorArea;
	[HideInInspector] public float AreaDePatrullaje;
	[HideInInspector] public float AreaDePatrullajeMinimo;
	[HideInInspector] public float AreaLibreEnEsquina;
	[HideInInspector] public bool PatrullajeFisico;
	[HideInInspector] public OpcionDireccionPatrullaje ComoCalculaDireccionEnPatrullaje = OpcionDireccionPatrullaje.LadoMasLargo;

	public List<PerfilAccionMovimiento> AccionesIdle;
	public List<PerfilAccionMovimiento> AccionesPerfilEmergenteHostil;

	// Written by DeterminarDistanciaYDireccion.
	protected float posXRandall;
	protected float posYRandall;
	protected float miPosX;
	protected float miPosY;
	protected float DireccionRelativaDeRandall;
	protected float posXLimiteExterno;
	protected float posXLimiteInterno;
	protected float posXLimiteTrasero;
	protected float posYLimiteSuperior;
	protected float posYLimiteInferior;

	[HideInInspector] public HeadingState DireccionActualMovimiento = HeadingState.HeadingZero;
	[HideInInspector] public Transform InstanciaPlataforma;
	[HideInInspector] public InputAction PreviousAction;
	[HideInInspector] public bool HaciendoBusqueda;
	protected bool _haciendoPatrullaje;
	[HideInInspector] public bool HaciendoIdle;
	protected bool _isAttacking;
	[HideInInspector] public bool ShootingGun;
	[HideInInspector] public bool ActivateInterruptor;
	[HideInInspector] public bool ReturningFromReaction;
	[HideInInspector] public bool ProcesandoPerfilEscapePared;
	[HideInInspector] public bool EnemigoMareado;
	[HideInInspector] public bool HostileInRange;
	[HideInInspector] public bool HostileInRangeInmune;
	[HideInInspector] public bool RandallDetected;
	[HideInInspector] public bool MoveToSpawnPoint;
	[HideInInspector] public bool RandallCaughtOnDashAttack;
	[HideInInspector] public bool RandallHasEscapedDashAttack;

	public bool HaciendoPatrullaje
	{
		get { return _haciendoPatrullaje; }
		set { _haciendoPatrullaje = value; }
	}

	public bool IsAttacking
	{
		get { return _isAttacking; }
		set { _isAttacking = value; }
	}

	/// <summary>
	/// Copies the values of the profiles given. A null profile is skipped; a profile whose
	/// CambiarValores flag is off is skipped too unless forzar is set (as at Start).
	/// </summary>
	public void UpdateProperties(PerfilPrefab_Busqueda busqueda, PerfilPrefab_Patrullaje patrullaje = null, bool forzar = false)
	{
		if (busqueda != null && (forzar || busqueda.CambiarValoresBusqueda))
		{
			UsarSistemaDeBusqueda = busqueda.UsarSistemaDeBusqueda;
			DetectarOrillaBusqueda = busqueda.DetectarOrillaBusqueda;
			AccionesParaBusqueda = busqueda.AccionesParaBusqueda;
			AccionesLimiteBusquedaInterna = busqueda.AccionesLimiteBusquedaInterna;
			AccionesOrillaBusqueda = busqueda.AccionesOrillaBusqueda;
			LimitesInfinitos = busqueda.LimitesInfinitos;
			LimiteSuperiorAreaBusqueda = busqueda.LimiteSuperiorAreaBusqueda;
			LimiteInferiorAreaBusqueda = busqueda.LimiteInferiorAreaBusqueda;
			LimiteAreaBusquedaExterna = busqueda.LimiteAreaBusquedaExterna;
			LimiteAreaBusquedaInterna = busqueda.LimiteAreaBusquedaInterna;
			LimiteAreaBusquedaTrasero = busqueda.LimiteAreaBusquedaTrasero;
		}
		if (patrullaje != null && (forzar || patrullaje.CambiarValoresPatrullaje))
		{
			UsarSistemaDePatrullaje = patrullaje.UsarSistemaDePatrullaje;
			DetectarOrillaPatrullaje = patrullaje.DetectarOrillaPatrullaje;
			AccionesMovimientoPatrullaje = patrullaje.AccionesMovimientoPatrullaje;
			AccionesOrillaPatrullaje = patrullaje.AccionesOrillaPatrullaje;
			PatrullajePorArea = patrullaje.PatrullajePorArea;
			AreaDePatrullaje = patrullaje.AreaDePatrullaje;
			AreaDePatrullajeMinimo = patrullaje.AreaDePatrullajeMinimo;
			AreaLibreEnEsquina = patrullaje.AreaLibreEnEsquina;
			PatrullajeFisico = patrullaje.PatrullajeFisico;
			ComoCalculaDireccionEnPatrullaje = patrullaje.ComoCalculaDireccionEnPatrullaje;
		}
	}

	/// <summary>
	/// Remembers the profiles the enemy was made with, so a pooled enemy can get them back.
	/// </summary>
	public void setOriginalProfiles()
	{
		_originalBusqueda = PerfilPrefabBusqueda;
		_originalAfterFirstContact = SearchProfileAfterFirstContact;
		_originalPatrullaje = PerfilPrefabPatrullaje;
	}

	public void resetToOriginalProfiles()
	{
		PerfilPrefabBusqueda = _originalBusqueda;
		SearchProfileAfterFirstContact = _originalAfterFirstContact;
		PerfilPrefabPatrullaje = _originalPatrullaje;
		RandallDetected = false;
		UpdateProperties(PerfilPrefabBusqueda, PerfilPrefabPatrullaje, true);
	}

	/// <summary>
	/// Positions of Randall and of this enemy's body, Randall's side (-1 left, 1 right) and the
	/// search limits around the body for its facing: the outer and inner limits ahead, the back
	/// limit behind (a negative LimiteAreaBusquedaTrasero puts it ahead), the Y limits above and
	/// below. LimitesInfinitos leaves the outer, back and Y limits open.
	/// </summary>
	protected void DeterminarDistanciaYDireccion()
	{
		Vector3 randall = EncounterController.Instance.ThePlayerBody.transform.position;
		Vector3 mine = myBodyController.transform.position;
		posXRandall = randall.x;
		posYRandall = randall.y;
		miPosX = mine.x;
		miPosY = mine.y;
		DireccionRelativaDeRandall = posXRandall < miPosX ? -1f : 1f;
		float dir = myBodyController.direction;
		posXLimiteInterno = miPosX + dir * LimiteAreaBusquedaInterna;
		if (LimitesInfinitos)
		{
			posXLimiteExterno = dir * Mathf.Infinity;
			posXLimiteTrasero = -dir * Mathf.Infinity;
			posYLimiteSuperior = Mathf.Infinity;
			posYLimiteInferior = Mathf.NegativeInfinity;
			return;
		}
		posXLimiteExterno = miPosX + dir * LimiteAreaBusquedaExterna;
		posXLimiteTrasero = miPosX - dir * LimiteAreaBusquedaTrasero;
		posYLimiteSuperior = miPosY + LimiteSuperiorAreaBusqueda;
		posYLimiteInferior = miPosY - LimiteInferiorAreaBusqueda;
	}

	public abstract void DirectControl();
	public abstract void setEnemigoMareado(bool state);
	public abstract void ShutDownSystems();
	public abstract void catchedByShield();
	public abstract void SetSensor(sensorTypeEnumeration SensorType, bool state, PerfilAccionAtaque perfil);
}
