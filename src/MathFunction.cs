/*
 * Plain helper object, not a component. It gives a per-call step toward a target value and the
 * sine or cosine of the time elapsed since initialTime.
 */
using UnityEngine;

public class MathFunction
{	
	public float initialTime;
	public float currentTime;
	public float targetPosition;
	
	public MathFunction()
	{
		initialTime = Time.time;
		currentTime = Time.time;
	}
	
	/// <summary>
	/// This constructor leaves initialTime at 0, so NextSin and NextCos count from game start until
	/// RestartFunction is called.
	/// </summary>
	public MathFunction(float targetPosition)
	{
		this.targetPosition = targetPosition;
	}
	
	public void RestartFunction()
	{
		initialTime = Time.time;
		currentTime = Time.time;
	}
	
	public float NextPosition(float currentPosition)
	{
		float direccion = targetPosition - currentPosition;
		
		// The step is the distance to the target, with a magnitude of at least 0.1. A distance of
		// 0.05 becomes 0.1, -0.03 becomes -0.1, and exactly 0 gives Sign 1, so 0.1.
		if (Mathf.Abs(direccion) < 0.1f)
		{
			direccion = Mathf.Sign(direccion) * 0.1f;
		}
		
		return direccion;
	}
	
	public float NextSin()
	{
		return NextSin(1.0f);
	}
	
	public float NextSin(float angleSpeed)
	{
		currentTime = Time.time;
	
		float seno = Mathf.Sin((currentTime - initialTime) * angleSpeed);
		
		return seno;
	}
	
	public float NextCos()
	{
		return NextCos(1.0f);
	}
	
	public float NextCos(float angleSpeed)
	{
		currentTime = Time.time;
		
		float seno = Mathf.Cos((currentTime - initialTime) * angleSpeed);
		
		return seno;
	}
}
