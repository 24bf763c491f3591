using UnityEngine;

/// <summary>
/// Hands a pooled effect or projectile back to PoolFXManager: it goes back under the pool and is
/// deactivated, which is what makes GetPooledObject hand it out again.
/// </summary>
public class ReturnToPool : MonoBehaviour
{
	public void returnToPool()
	{
		PoolFXManager pool = PoolFXManager.Instance;
		if (pool != null)
		{
			transform.parent = pool.transform;
		}
		gameObject.SetActive(false);
	}
}
