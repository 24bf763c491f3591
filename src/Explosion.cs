using UnityEngine;

// this is a basic script that takes care of an explosion expanding then retracting.

public class Explosion : MonoBehaviour {
	/// <summary>
	/// After explosion_delay seconds, this trigger sphere grows by explosion_rate every physics
	/// step up to explosion_max_size, then destroys its parent.
	/// </summary>
	public float current_radius;
	public float explosion_delay = 1;
	public float explosion_rate = 1;
	public float explosion_max_size = 10;
	public float explosion_speed = 1;

	private SphereCollider explosion_radius;
	private bool exploded = false;

	void Start () {

		explosion_radius = gameObject.GetComponent<SphereCollider>();

	}
	void Update () {
		// Counts down in frame time. The explosion goes off once the delay drops below zero.
		explosion_delay -= Time.deltaTime;
		if(explosion_delay<0){
			exploded = true;
		}
	}
	void FixedUpdate () {

		//once the 'grenade' blows up...
		if (exploded){
			//if the idicator is smaller than the explosion size add the explosion rate.
			if(current_radius < explosion_max_size){
				// With rate 1 and max size 10, it takes about ten physics steps to reach full
				// size.
				current_radius += explosion_rate;
				//if it's grown, kill it.
			} else {
				Destroy(gameObject.transform.parent.gameObject);
			}
			//ok, now for the actual size update...

			explosion_radius.radius = current_radius;
		}
	}



	void OnTriggerEnter (Collider col) {
		//if the explosion has been activated and the gameobject has a 'Rigidbody' element, start breaking it apart
		if(exploded && col.gameObject.GetComponent<Rigidbody>() != null){
			Vector2 posicion_target = col.gameObject.transform.position;
			Vector2 explos_posicion = gameObject.transform.position;
			Vector2 newForce = 15000 * (posicion_target-explos_posicion);
			// Every Rigidbody reached after the explosion must also carry a BajadaExplosion.
			col.gameObject.GetComponent<BajadaExplosion>().SetCorrutins();
		}
	}
}
