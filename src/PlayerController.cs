/*
 * Turns the character about y to face the raw horizontal and vertical input on the XZ plane, with
 * the turn rate capped by rotationSpeed; nothing in Update moves it.
 */
using UnityEngine;

[RequireComponent(typeof(CharacterController))]
public class PlayerController : MonoBehaviour {
	
	public float rotationSpeed = 450;
	public float walkSpeed = 5;
	public float runSpeed = 8;
	
	[HideInInspector]
	public float movementDirectionX;
	
	
	private Quaternion targetRotation;
	private CharacterController controller;
	
	// Use this for initialization
	void Start () {
		controller = GetComponent<CharacterController>();
	}
	
	// Update is called once per frame
	void Update () {
		var moveDirection = new Vector3(RandallInputManager.Instance.CharacterActions.Horozontal.RawValue, 0, RandallInputManager.Instance.CharacterActions.Vertical.RawValue);
		
		
		// Zero input is skipped, so the character keeps its last heading instead of passing a zero
		// vector to LookRotation.
		if(moveDirection != Vector3.zero) {
			targetRotation = Quaternion.LookRotation(moveDirection);
			// Example: rotationSpeed 450 and deltaTime 0.02 allow at most 9 degrees this frame,
			// taken the short way round.
			transform.eulerAngles = Vector3.up * Mathf.MoveTowardsAngle(transform.eulerAngles.y, targetRotation.eulerAngles.y, rotationSpeed * Time.deltaTime);
		}
	}
}
