/*
 * Bobs the object up and down through its CharacterController, moving at speedY each physics step
 * and reversing direction once local height reaches plus or minus maxminY.
 */
using UnityEngine;

public class MonedaMove : MonoBehaviour {
	[HideInInspector]public CharacterController character;
	private Vector3 velocity;
	public float speedY = 0.15f;
	public float maxminY = 5;

	// Use this for initialization
	void Start () {
		character = GetComponent<CharacterController>();
		velocity = Vector3.zero;
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void FixedUpdate(){
		velocity.y = speedY;
		character.Move(velocity * Time.fixedDeltaTime);
		if(transform.localPosition.y >= maxminY || transform.localPosition.y <= -maxminY){
			speedY *=-1;
		}
	}
}
