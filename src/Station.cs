/*
 * A stop on a platform path. Its connections name neighbouring stations, and SetNextPoint picks
 * the one whose StationName matches, storing its point as NextPoint and the connection as
 * ActiveConnection. The travel time, wait time, ease type and restart flag are then read from the
 * first Active entry in that connection's ConfigList, with defaults when no entry is active. When
 * a StationCross sits on the same object, PlatformArrived asks it for the next station.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
[ExecuteInEditMode]
public class Station : MonoBehaviour {

	
	public Transform NextPoint;
	public PlatformConnectionObject ActiveConnection;
	
	public List<PlatformConnectionObject> connections = new List<PlatformConnectionObject>();
	private GameObject parentObject;
	public float simon = 1.0f;
	private StationCross stationCross;
	
	public bool carpetaOpen = true;
	public bool platformVisibleToInit = true;
	
	// Use this for initialization
	void Start () {
		
		// Start needs the station to have a parent transform.
		parentObject = transform.parent.gameObject;
		if(GetComponent<StationCross>() != null){
			stationCross = GetComponent<StationCross>();
		}
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	void OnDisable(){
		
	}
	void OnDrawGizmos(){
		
		Gizmos.DrawIcon(transform.position,"StationGizmo.png",true);
		
	}
	public void DeleteConnection(PlatformConnectionObject conn){
		connections.Remove(conn);
		
	}
	public Transform GetNextPoint(){
		
		return NextPoint;
		
	}
	
	/// <summary>
	/// These getters read ActiveConnection, which SetNextPoint assigns. Example: with no active
	/// entry, GetTravelTime returns 0.
	/// </summary>
	public float GetTravelTime(){
		foreach(PlatformConnectionConfigData co in ActiveConnection.ConfigList){
			if(co.Active){
				return co.Traveltime;
			}
		}
		return 0.0f;
		
	}
	public MovementPlatformEaseOptionsEnum GetEaseType(){
		foreach(PlatformConnectionConfigData co in ActiveConnection.ConfigList){
			if(co.Active){
				return co.easeType;
			}
		}
		return MovementPlatformEaseOptionsEnum.linearTween;
		
	}
	
	public float GetWaitTime(){
		foreach(PlatformConnectionConfigData co in ActiveConnection.ConfigList){
			if(co.Active){
				return co.WaitTime;
			}
		}
		return 0.0f;
		
	}
	
	
	public void SetNextPoint(string PointName){
		
		foreach(PlatformConnectionObject c in connections){
			// There is no break, so with duplicate names the last match wins. A name with no match
			// keeps the previous NextPoint and ActiveConnection.
			if(PointName == c.StationName){
				NextPoint = c.stationPoint;
				ActiveConnection = c;
			}
		}
	}
	public bool GetNextPointReiniciaSecuencia(){
		foreach(PlatformConnectionConfigData co in ActiveConnection.ConfigList){
			if(co.Active){
				return co.ReiniciaSecuencia;
			}
		}
		return false;
	}
	
	public void PlatformArrived(Station station){
		//se pide un nuevo path de salida de la estacion actual.
		
		if(stationCross != null){
			// The returned station's GameObject name is matched against each connection's
			// StationName.
			SetNextPoint(stationCross.CalculateNextPath(station).name);
		}
	}
	
}
