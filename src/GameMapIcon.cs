/*
 * Map marker that stays hidden until a map location comes within its unlock radius, then shows
 * itself and rescales with the map camera's zoom.
 */
using UnityEngine;

public class GameMapIcon : MonoBehaviour
{
	public int iconId;
	public float unlockRadius = 10.0f;

	private Transform mTransform;
	private Vector3 initialScale;

	public bool WasFound {
		get; set;
	}
	
	public GameSceneMap MapOwner {
		get; set;
	}

	private void Awake()
	{
		mTransform = gameObject.transform;
		initialScale = mTransform.localScale;
	}

	public void LateUpdate()
	{
		if(WasFound)
		{
			float zoomScale = GameMapController.Instance.MapCamera.ZoomScaleDelta;
			
			// The zoom is clamped to 0.1, so the icon never shrinks below a tenth of its authored
			// scale.
			if(zoomScale < 0.1f)
			{
				zoomScale = 0.1f;
			}

			mTransform.localScale = initialScale * zoomScale;
		}
	}		
	
	public virtual void VerifyIconVisibility()
	{
		if(WasFound)
		{
			gameObject.SetActive(true);
		}else{
			HideIcon();
		}
	}

	public void HideIcon()
	{
		gameObject.SetActive(false);
	}

	public virtual void TryUnlockIcon(Vector3 mapLocation)
	{
		Vector3 myPosition = transform.position;
		
		// Squared distances are compared to avoid a square root: with the default radius of 10, a
		// squared distance below 100 unlocks the icon.
		if( (mapLocation - myPosition).sqrMagnitude < (unlockRadius * unlockRadius) )
		{
			WasFound = true;
		}
	}
}
