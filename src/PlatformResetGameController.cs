/*
 * Walks each container's hierarchy and calls resetPlataforma on every MovingPlatform it finds.
 * Null containers are skipped.
 */
using UnityEngine;

public class PlatformResetGameController : MonoBehaviour {

	public Transform[] elContenedor;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void PlataformsResets()
	{
		foreach(Transform cont in elContenedor)
		{
			platReset(cont);
		}
	}
	
	void platReset(Transform contenedor){
		if(contenedor == null)
		{
			return;
		}
		foreach(Transform child in contenedor)
		{
			// Recursion stops at a MovingPlatform, so platforms nested under it are not reached.
			if(child.GetComponent<MovingPlatform>())
			{
				child.GetComponent<MovingPlatform>().resetPlataforma();
			}else{
				platReset(child);
			}
		}
	}
}
