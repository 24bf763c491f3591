/*
 * Whenever anything enters the trigger, walks the hierarchies under platformDanios and
 * contenedorParticulas and applies a damaged or calm look based on setDanios. Children named Danio
 * get a y-scale of 1.5 or 0.5, particle systems emit at emisionRate or 0, and lights shine at
 * intensityChange or 0.
 */
using UnityEngine;

public class PlatformSwitchDanio : MonoBehaviour {

	public Transform platformCollider;
	public Transform platformDanios;
	
	public bool setDanios;
	public float intensityChange = 6.21f;
	
	public Transform contenedorParticulas;
	public float emisionRate;

	// Use this for initialization
	void Start () {
	
	}
	
	void OnTriggerEnter(Collider col)
	{
		if(platformCollider != null)
		{
			if(col.transform == platformCollider)
			{
				
			}
		}
		
		if(platformDanios != null)
		{
			BuscaHijos(platformDanios);			
		}
		
		if(contenedorParticulas != null)
		{
			BuscaParticulas(contenedorParticulas);
		}
	}
	
	void BuscaParticulas(Transform contenedor)
	{
		foreach(Transform child in contenedor)
		{	
			if(child.GetComponent<ParticleSystem>())
			{
				if(setDanios)
				{
					child.GetComponent<ParticleSystem>().emissionRate = emisionRate;
				}else{
					child.GetComponent<ParticleSystem>().emissionRate = 0;
				}
			}
			
			if(child.GetComponent<Light>())
			{
				if(setDanios)
				{
					child.GetComponent<Light>().intensity = intensityChange;
				}else{
					child.GetComponent<Light>().intensity = 0;
				}
			}
			
			
			
			// Recursion runs after the checks, so each node and all of its descendants are set, at
			// any depth.
			BuscaParticulas(child);
		}
	}
	
	
	void BuscaHijos(Transform contenedor)
	{
		foreach(Transform child in contenedor)
		{	
			if(child.name == "Danio")
			{
				Vector3 tempScale = child.localScale;
				if(setDanios)
				{
					tempScale.y = 1.5f;
				}else{
					tempScale.y = 0.5f;
				}
				child.localScale = tempScale;
			}
			
			BuscaHijos(child);
		}
	}
}
