/*
 * Holds serializable data for platform routes and a PlatformSystem component that gathers its
 * Station children and their names. RepopulateStationList fills StationList from the direct
 * children carrying Station, in hierarchy order. SetEnum must run after it, copying those names in
 * the same order into ListNames and StationListNames.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;



[System.Serializable]
public class MovingPlatformObject
{

	public float vel;
	public Transform Point;
	public MovementPlatformEaseOptionsEnum Easetype;
	public float WaitTime;
}
[System.Serializable]
public class PlatformConnectionConfigData
{
	public float Traveltime;
	public bool Active;
	public string ConfigName;
	public MovementPlatformEaseOptionsEnum easeType;
	public float WaitTime;
    public bool ReiniciaSecuencia;

	public PlatformConnectionConfigData()
	{
		// Defaults for a new connection: travel time 1, easeInOutQuad, no wait and no restart;
		// Active stays false.
		Traveltime = 1;
		easeType = MovementPlatformEaseOptionsEnum.easeInOutQuad;
		WaitTime = 0.0f;
        ReiniciaSecuencia = false;
	}
}
[System.Serializable]
public class PlatformConnectionObject
{
	public string StationName;
	public int indiceSattion;
	public Transform stationPoint;
    public List<PlatformConnectionConfigData>ConfigList = new List<PlatformConnectionConfigData>();

	public PlatformConnectionObject(Transform _stationPoint)
	{
		// The name comes from the transform, so a null point throws here.
		StationName = _stationPoint.name;
		stationPoint = _stationPoint;
	}

	public void AddConfigList()
	{
		// Appends one entry carrying the constructor defaults.
		ConfigList.Add(new PlatformConnectionConfigData());
	}

}

public class PlatformSystem : MonoBehaviour
{
    public string[]StationListNames;
    public GameObject platformObj;
	public Vector3 thisTransform;
	public int StationCount;
	public bool galvovanBool;
	public float setValue;
	public GameObject platform;
	public Transform StartPoint;
	public List<GameObject> StationList = new List<GameObject>();
	public List<string> ListNames =new List<string>();

	static void InstantatePlatformPrefab()
	{

		var newPlatform = new GameObject("Platform System");
		newPlatform.AddComponent<PlatformSystem>();

	}
    void Start()
    {
        thisTransform = gameObject.transform.position;
    }

	void OnDrawGizmos()
	{
	}

	public void RepopulateStationList()
	{
		StationList.Clear();

		foreach (Transform child in transform)
		{
			// Only direct children are checked, so a Station on a grandchild is not collected.
			if (child.GetComponent<Station>())
			{
                    StationList.Add(child.gameObject);
			}
		}


	}

	public void SetEnum()
	{
        // A fresh list on each call, so names never pile up across calls.
        ListNames = new List<string>();
        for (int i = 0; i < StationList.Count;i++)
        {
            ListNames.Add(StationList[i].name);
        }

        StationListNames = ListNames.ToArray();
	}

}
