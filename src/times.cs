/*
 * Each physics step, casts a short ray left from this object at a fixed depth. When the ray hits a
 * collider named "Area" while the controller's activity time is positive and no restart is
 * pending, the controller's timing is logged once and restartTime is set.
 */
using UnityEngine;


public class times : MonoBehaviour {

	public GameObject _randallCC;
	public randallCharacterController _randallControl;
	public float rayDistance = 0.5f;


	private bool restart;
		// Use this for initialization
	void Start () {
		_randallCC = GameObject.FindGameObjectWithTag("RandallCC");
		_randallControl = _randallCC.GetComponent<randallCharacterController>();
		// Hides this object's own renderer.
		GetComponent<Collider>().GetComponent<Renderer>().enabled = false;
	}
	
	// Update is called once per frame
	void Update () {

	}
	void FixedUpdate(){
		Vector3 direccion = transform.position;
		// The depth is pinned so the ray runs in the fighter's plane whatever this object's z is.
		direccion.z = -0.275f;
		RaycastHit hit;
		Ray r = new Ray(direccion, Vector3.left);
		if (Physics.Raycast(r, out hit, rayDistance)) 
		{
			if (hit.collider.name == "Area")
			{
				// Setting restartTime stops repeated logging until the controller clears it.
				if(_randallControl.timeActivity>0f && !_randallControl.restartTime){
					Debug.Log(string.Empty);
					Debug.Log("Time "+ _randallControl.timeActivity + " " + _randallControl.ANIM_NAME + " " + _randallControl.restartTime);

					_randallControl.restartTime = true;
				}
			}
		}
	}
}
