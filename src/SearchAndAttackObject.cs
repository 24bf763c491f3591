/*
 * Serializable configuration data for enemy search, patrol and attack-sensor behaviour. Movement
 * profiles pair a selection percentage with a list of timed input actions. The attack profile
 * extends that with boolean flags named per state, a start delay and runtime-only target, sensor
 * and range values. The MonoBehaviour profiles hold these lists and tuning values as components,
 * and SearchAndAttackObject repeats most search fields as a plain class.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
/// <summary>
/// DEPRECATED
/// </summary>
public class ObjetoPerfilAtaque
{
	/// <summary>
	/// TEMPORALMENTE VARIABLE PÚBLICA. Se deberían añadir modificadores de Set/Add pero por ahora no son necesarios.
	/// </summary>
	public PerfilPrefab_SensorAtaque PerfilAtaque;
	
	//Creación de sensores
	public bool CrearYSobreescribirTrigger;
	/// <summary>
	/// Both vectors start at zero. The profile itself is referenced as a PerfilPrefab_SensorAtaque
	/// component.
	/// </summary>
	public Vector3 TriggerPosition = new Vector3();
	public Vector3 TriggerScale = new Vector3();
}

/// <summary>
/// Inherits PorcentajeSeleccion and AccionesEnPerfil, so an attack profile is a weighted list of
/// timed actions plus the fields below.
/// </summary>
[Serializable]
public class PerfilAccionAtaque : PerfilAccionMovimiento
{
	/// <summary>
	/// These three are private without SerializeField, so Unity does not save them. They hold
	/// runtime values reached through the properties.
	/// </summary>
	private GameObject _objetoAtacado;
	private int _sensorID;
	private int _rango;
	public float SegundosParaComenzar = 0.03f;
	
	/// <summary>
	/// One flag per named state, all false by default.
	/// </summary>
	public bool reaccionaStand;
	public bool reaccionaRun;
	public bool reaccionaCrouch;
	public bool reaccionaJump;
	public bool reaccionaDash;
	public bool reaccionaHop;
	
	public bool reaccionaFighting;
	public bool reaccionaFightingAir;
	public bool reaccionaReaction;
	public bool reaccionaReactionAir;
	
	public GameObject ObjetoAtacado
	{
		get {return _objetoAtacado;}
		set {_objetoAtacado = value;}
	}
	
	public int SensorID
	{
		get {return _sensorID;}
		set {_sensorID = value;}
	}
	
	public int Rango
	{
		get {return _rango;}
		set {_rango = value;}
	}
}

[Serializable]
public class PerfilAccionMovimiento
{
	/// <summary>
	/// Serialized although private, so the value persists with the asset and is read and written
	/// through IsCollapsed.
	/// </summary>
	[SerializeField]
	private bool _isCollapsed;
	public int PorcentajeSeleccion;
	/// <summary>
	/// Has no initializer, so an instance made with new in code starts with this list null.
	/// </summary>
	public List<AccionMovimiento> AccionesEnPerfil;	
	
	public bool IsCollapsed
	{
		get{return _isCollapsed;}
		set{_isCollapsed = value;}
	}
}

[Serializable]
public class AccionMovimiento
{	
	public InputAction ActionType;	
	public int WonkieID;
	
	public bool StartCountingOnMaxSpeed;
	public bool StopsOnGrounded;
	
	/// <summary>
	/// The defaults give a half-second action headed HaciaRandall.
	/// </summary>
	public ActionHeading DireccionParaAccion = ActionHeading.HaciaRandall;
	
	public float SecondsForAction = 0.5f;
}

[Serializable]
public class DireccionXTiempo
{
	public HeadingState Direccion;
	public float Segundos;
}

/// <summary>
/// Component grouping attack profiles, affected enemy classes and references to the search and
/// patrol components.
/// </summary>
[Serializable]
public class PerfilPrefab_SearchAndAttack : MonoBehaviour
{	
	/// <summary>
	/// TEMPORALMENTE VARIABLE PÚBLICA. Se deberían añadir modificadores de Set/Add pero por ahora no son necesarios.
	/// </summary>
	/// DEPRECATED
	public List<ObjetoPerfilAtaque> ColeccionPerfiles;
	/// <summary>
	/// END DEPRECATED
	/// </summary>
	
	/// <summary>
	/// TEMPORALMENTE VARIABLE PÚBLICA. Se deberían añadir modificadores de Set/Add pero por ahora no son necesarios.
	/// </summary>
	public List<EnemyClass> TipoDeEnemigosAfectados;
	/// DEPRECATED
	public PerfilPrefab_Busqueda BUSQUEDA;
	
	/// DEPRECATED
	public PerfilPrefab_Patrullaje PATRULLAJE;
}

[Serializable]
public class PerfilPrefab_Busqueda : MonoBehaviour
{
	public bool CambiarValoresBusqueda;
	public bool DetectarOrillaBusqueda;
	public bool UsarSistemaDeBusqueda;
	
	public List<PerfilAccionMovimiento> AccionesParaBusqueda;
	public bool LimitesInfinitos;
	public float LimiteSuperiorAreaBusqueda;
	public float LimiteInferiorAreaBusqueda;
    public float LimiteAreaBusquedaExterna;
    public float LimiteAreaBusquedaInterna;
	/// <summary>
	/// Defaults to -0.5, matching the same field in SearchAndAttackObject.
	/// </summary>
	public float LimiteAreaBusquedaTrasero =  - 0.5f;
		
	public List<PerfilAccionMovimiento> AccionesLimiteBusquedaInterna;
	public List<PerfilAccionMovimiento> AccionesOrillaBusqueda;
	
	/// <summary>
	/// Both strings start empty rather than null.
	/// </summary>
	public string NombreDescriptivo = string.Empty;
	public string Descripcion = string.Empty;
}

[Serializable]
public class PerfilPrefab_Patrullaje : MonoBehaviour
{	public bool CambiarValoresPatrullaje;
	public bool DetectarOrillaPatrullaje;
	public bool UsarSistemaDePatrullaje;
	
	public List<PerfilAccionMovimiento> AccionesMovimientoPatrullaje;
	public List<PerfilAccionMovimiento> AccionesOrillaPatrullaje;
	
	public bool PatrullajePorArea;
	public float AreaDePatrullaje;
	public float AreaDePatrullajeMinimo;
	public float AreaLibreEnEsquina;
	
	public bool PatrullajeFisico;
	/// <summary>
	/// Defaults to LadoMasLargo unless changed on the component.
	/// </summary>
	public OpcionDireccionPatrullaje ComoCalculaDireccionEnPatrullaje = OpcionDireccionPatrullaje.LadoMasLargo;
}

[Serializable]
public class PerfilPrefab_SensorAtaque : MonoBehaviour
{
	public sensorTypeEnumeration SensorType;
	public bool InterrumpirCombo;
	public int FramesActivoInterrumpirCombo;
	public bool DesactivarNunca;
	public bool DesactivarAlIniciarComportamiento;
	public bool ActivarAlFinalizarComportamiento;
	
	public bool CancelaComportamientoAnterior;
	/// <summary>
	/// Each entry is a PerfilAccionAtaque, so the state flags and start delay are set per attack.
	/// </summary>
	public List<PerfilAccionAtaque> AccionesAtaque;
}

/// <summary>
/// Plain class repeating the search fields of PerfilPrefab_Busqueda with matching defaults. It
/// leaves out LimitesInfinitos, AccionesOrillaBusqueda and the two strings, and adds
/// ColeccionPerfiles, TipoDeEnemigosAfectados and a BUSQUEDA component reference.
/// </summary>
[Serializable]
public class SearchAndAttackObject
{
	public List<ObjetoPerfilAtaque> ColeccionPerfiles;
	public List<EnemyClass> TipoDeEnemigosAfectados;
	public PerfilPrefab_Busqueda BUSQUEDA;
	
	public bool CambiarValoresBusqueda;
	public bool DetectarOrillaBusqueda;
	public bool UsarSistemaDeBusqueda;
	
	public List<PerfilAccionMovimiento> AccionesParaBusqueda;
	public float LimiteSuperiorAreaBusqueda;
	public float LimiteInferiorAreaBusqueda;
	public float LimiteAreaBusquedaExterna;
	public float LimiteAreaBusquedaInterna;
	public List<PerfilAccionMovimiento> AccionesLimiteBusquedaInterna;
	public float LimiteAreaBusquedaTrasero = -0.5f;
}

