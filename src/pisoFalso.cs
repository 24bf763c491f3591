/*
 * Hidden floor piece that shows itself only while something named "Area" lies within six units
 * straight above it. Start hides both this object and its sibling "PisoExtraDash". Each physics
 * step casts an upward ray to decide whether to turn this object's collider and renderer on. While
 * it is on, collisions with every enemy body are ignored. Touching it hands the sibling's collider
 * to the character controller found by the "RandallCC" tag, but only when the controller has none
 * yet.
 */
using UnityEngine;

public class pisoFalso : MonoBehaviour {
	public GameObject _randallCC;
	public randallCharacterController _randallControl;
	GameObject _parent;

	void Awake() {
		// Needs a parent, and the parent must hold a child named "PisoExtraDash".
		_parent = transform.parent.gameObject;
	}
	// Use this for initialization
	void Start () {
		transform.GetComponent<Collider>().enabled = false;
		transform.GetComponent<Renderer>().enabled = false;
		_randallCC = GameObject.FindGameObjectWithTag("RandallCC");
		_randallControl = _randallCC.GetComponent<randallCharacterController>();
		_parent.transform.Find("PisoExtraDash").gameObject.GetComponent<Collider>().enabled = false;
		_parent.transform.Find("PisoExtraDash").gameObject.GetComponent<Collider>().GetComponent<Renderer>().enabled = false;
		Vector3 dir = new Vector3(_parent.transform.position.y, -_parent.transform.position.x, 0);
	}
	
	void FixedUpdate () {

		float distance = 6;
		Vector3 origin = transform.position;
		origin.y = transform.position.y + transform.localScale.y/2;
		// The x offset scales by the parent's x scale too, so a parent scale of 2 and an own scale
		// of 3 start the ray 3 units to the right.
		origin.x = transform.position.x + _parent.transform.localScale.x*transform.localScale.x/2;
		// Sits just inside the back face, 0.05 in from half the depth.
		origin.z = transform.position.z - transform.localScale.z/2 + 0.05f;
		float cosonoro = 25; 
		Vector3 direction = new Vector3(0, Mathf.Sin(Mathf.Deg2Rad * cosonoro), Mathf.Cos(Mathf.Deg2Rad * cosonoro));
		RaycastHit hit;
		Ray ray =new Ray(origin, Vector3.up);
				
		// Any hit past 6 units, or no hit at all, hides and disables the floor.
		if (Physics.Raycast(ray, out hit, distance)) {
			//Si estoy pisando el elevador lo habilito
			if (hit.collider.gameObject.name=="Area" && _randallCC.name=="RandallCC"){
				transform.GetComponent<Collider>().enabled = true;
				transform.GetComponent<Renderer>().enabled = true;
				// Runs on every step the floor is enabled, so enemies added later are also
				// excluded; each enemy needs an EnemyStateControllerBase whose body has a
				// Collider.
				foreach(GameObject en in EncounterController.Instance.enemyCollection) {
					Physics.IgnoreCollision(en.GetComponent<EnemyStateControllerBase>().body.GetComponent<Collider>(), transform.GetComponent<Collider>());
				}
			} else {
				//Deshabilito el uso
				transform.GetComponent<Collider>().enabled = false;
				transform.GetComponent<Renderer>().enabled = false;
			}

		}
		else {
			//Deshabilito el uso
			transform.GetComponent<Collider>().enabled = false;
			transform.GetComponent<Renderer>().enabled = false;
		}
		
	}
	
	#region Collisions
	// Choque
	void OnCollisionEnter(Collision collision) {
		// The first contact sets the field and later contacts leave it unchanged.
		if (_randallControl.PisoDashExtra == null) {
			_randallControl.PisoDashExtra = _parent.transform.Find("PisoExtraDash").gameObject.GetComponent<Collider>();
		}
	}
	// Choque estatico.
	void OnCollisionStay(Collision collisionInfo) {	
		if (_randallControl.PisoDashExtra == null) {
			_randallControl.PisoDashExtra = _parent.transform.Find("PisoExtraDash").gameObject.GetComponent<Collider>();
		}
	}
	#endregion
}
