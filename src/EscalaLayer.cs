/*
 * Scales this object's width and height up in proportion to its Z position, once, at Start.
 */
using UnityEngine;

public class EscalaLayer : MonoBehaviour {
	
	public float tilesW; 
	public float tilesH; 
	private float distZ;
	private float escW;
	private float escH;
	private float porc = 10.004378f;
		
	
	void Start () {
		
		// 10.004378 / 100 gives 0.10004378. With tilesW = 2 and z = 10, escW = 1 + 0.05002189 * 10
		// ≈ 1.5002.
		porc = porc/100;
		distZ = this.gameObject.transform.position.z; 
		escW = 1f +porc/tilesW*distZ; 
		escH = 1f +porc/tilesH*distZ; 
		this.gameObject.transform.localScale = new Vector3( escW , escH , 1); 
		
	}
}
