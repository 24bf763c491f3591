/*
 * Rebuilds, once at start, every Ferr2DT path terrain under the object named "FerrLevel" by
 * calling RecreatePath(true) on each one.
 */
using UnityEngine;

public class RecreaPaths : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
		Transform levelFerroMundo = GameObject.Find("FerrLevel").transform;
		
		// Includes the root itself and its active descendants at any depth.
		Transform[] hijosLevelFerroMundo = levelFerroMundo.GetComponentsInChildren<Transform>();
		
		foreach (Transform go in hijosLevelFerroMundo)
		{
			if (go.GetComponent<Ferr2DT_PathTerrain>())
			{
				Ferr2DT_PathTerrain fer =  go.GetComponent<Ferr2DT_PathTerrain>();
				fer.RecreatePath(true);
			}
		}
	}
	
}
