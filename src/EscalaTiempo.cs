using UnityEngine;
using System.Collections;

/// <summary>
/// Raising escale_intensity on a HitterCamera_Zooms hit, and a coroutine pair that waits 0.1
/// seconds and then eases Time.timeScale back to 1.
/// </summary>
public class EscalaTiempo : MonoBehaviour {
		
	private Vector3 originPosition;
	private Quaternion originRotation;
	
	public float escale_intensity;
	public bool deRegreso;
	public float escale_decay = 0.002f;
	public float coef_escale_intensity = 0.4f;
		
	
	void Start () {
	
	}
	
	private IEnumerator WaitReturnTimer()
	{
		yield return new WaitForSeconds(0.1f);
		
		StartCoroutine(RegresandoTiempo());
	}
	
	private IEnumerator RegresandoTiempo()
	{

		while (escale_intensity > 0.0f) 
		{
			// Each frame closes 40% of the gap to 1. From 0.5 the values are 0.7, 0.82, 0.892,
			// 0.935, 0.961, 0.977 and 0.986, and the last one snaps to 1.
			Time.timeScale += (1.0f - Time.timeScale) * 0.4f;
			escale_intensity -= escale_decay;
			// Snapping at 0.98 also zeroes the intensity, which ends the loop. Otherwise the loop
			// stops when the intensity decays to 0, after at most 200 frames with 0.4 and 0.002.
			if (Time.timeScale >= 0.98f) 
			{
				Time.timeScale = 1f;
				escale_intensity = (0f);
			}
			yield return 0;
		}
	}
	
	void OnTriggerEnter(Collider other) 
	{					
		if(other.gameObject.name == "HitterCamera_Zooms")
		{
            originPosition = this.transform.position;
            originRotation = this.transform.rotation;
			deRegreso = false;
			escale_intensity = coef_escale_intensity;
		}
	}
}
