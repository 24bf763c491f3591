using UnityEngine;

/// <summary>
/// Caches its own transform and the target's randallCharacterController on Awake. LateUpdate is
/// empty, so nothing moves.
/// </summary>
public class SmoothFollow : MonoBehaviour {

	// The target we are following
	public Transform target;
	public float followSpeed = 2.0f;
	
	public Transform transform;
	public Vector3 cameraOffset;
	public randallCharacterController _playerController;
	
	void Awake () {
		transform = gameObject.transform;
		// target must be assigned before Awake, or GetComponent is called on null.
		_playerController = target.GetComponent<randallCharacterController>();
	}
	
	public void	LateUpdate ()
	{	

	}	
}
