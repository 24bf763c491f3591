/*
 * Rotates the object about z toward a target angle that builds up across Rotate calls. FixedUpdate
 * eases from the angle at the time of the call over RotatingTime, then stops.
 */
using UnityEngine;

public class RotatingPlatform : MonoBehaviour {
	
	
	public float RotatingTime;
	public float gradesToAdd;
	public bool DoRotation;
	public float targetGrades;
	private float InitialGrade;
	public MovementPlatformEaseOptionsEnum easeType;
	
	private float t;
	
	private easeEquations Ease = new easeEquations();
	
	private float rota;
	// Use this for initialization
	void Start () {
		
		rota = transform.rotation.eulerAngles.z;
		targetGrades = rota;
		
		
		
	}
	
	public void Rotate(float _gradesToAdd, float _RotatingTime, MovementPlatformEaseOptionsEnum _easeType)
	{
		gradesToAdd = _gradesToAdd;
		RotatingTime = _RotatingTime;
		easeType = _easeType;
		// The new target adds to the previous target, not to the current angle. For example, two
		// Rotate(90, ...) calls starting from 0 aim at 180.
		targetGrades = targetGrades + gradesToAdd;
		InitialGrade = rota;
		
		DoRotation = true;
	}
	
	
	
	
	void FixedUpdate () 
	{
		if(DoRotation)
		{
			print(rota+"     "+targetGrades+"   "+t);
			// Rotation ends within 0.2 degrees of the target once t reaches RotatingTime. A result
			// near 360 is folded back to 0, so the next turn starts from 0.
			if(rota > (targetGrades-0.2f) && rota < (targetGrades+0.2f) &&  t >= RotatingTime)
			{
				t=0;
				DoRotation = false;
				if(rota > 359.8f && rota < 360.2f) {
					rota=0;
					targetGrades=0;
					Quaternion r = Quaternion.Euler(new Vector3(0, 0, 0));
            				transform.rotation = r;
				}
					
			}else{
				
				
				rota = MoveWithEase(easeType,targetGrades,RotatingTime);
				
				Quaternion r = Quaternion.Euler(new Vector3(0, 0, rota));

            	transform.rotation = r;
            	
				
				
				
				t += Time.fixedDeltaTime;
				
				
				
			}
			
		}
		
		
	}
	
	
	
	private float MoveWithEase(MovementPlatformEaseOptionsEnum easeType,float grades, float vel)
	{
		
		if(easeType == MovementPlatformEaseOptionsEnum.linearTween)
		{
			return Ease.linearTween(t,InitialGrade,(grades-InitialGrade),vel);
		}
		
		
		// Only linearTween is eased here. Any other ease type returns 0.
		return 0;
	}
	
	
}
