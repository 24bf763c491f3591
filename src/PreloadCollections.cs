/*
 * Inspector entries, each pairing a requested projectile or enemy class with a quantity.
 */
using UnityEngine;

#region Classes

[System.Serializable]
public class PreloadedProjectile
{
	public ProjectileClass 		RequestedClass;
	public int 					Quantity;
}

[System.Serializable]
public class PreloadedEnemy
{
	public EnemyClass 			RequestedClass;
	public int 					Quantity;
}

#endregion
