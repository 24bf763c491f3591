/*
 * When enabled, shakes the encounter at medium intensity and, 0.6 seconds later, points the shared
 * projectile spawner 12 units above this object and has it drop 6 to 8 projectiles over the area.
 */
using UnityEngine;
using System.Collections;

public class ChicaPunkGeneraRocas : MonoBehaviour {
	
	public float AreaSpreadFromCenter = 10.5f;
	
	void OnEnable () {
		EncounterController.Instance.DoTheShake(ShakeIntensity.Medium);
		StartCoroutine("rocks");
	}
	
	IEnumerator rocks() {
		yield return new WaitForSeconds(0.6f);
		
		Vector3 actualPos = transform.position;
        actualPos.y += 12.0f;
		EncounterController.Instance.MyProjectileSpawner.Origin = actualPos;
		EncounterController.Instance.MyProjectileSpawner.GenerateRandomlyOverArea(6, 9, AreaSpreadFromCenter, 0.08f,0.2f);
    }
}
