using UnityEngine;

public class TriggerEspecial : MonoBehaviour {
	void OnTriggerEnter(Collider col) {
		// Matches objects tagged RandallCC whose name differs; the parent must hold both
		// components.
		if (col.tag == "RandallCC" && col.name != "RandallCC") {
			// Cancelamos ataque si Randall es aplastado por el cc
			col.gameObject.transform.parent.GetComponent<EnemyStateControllerBase>().gameObject.GetComponent<BehaviourSystemEscudo>().CancelaAccionesAtaque();
		}
		
	}
}
