/*
 * Marks a platform the warden can teleport to, holding the heading it faces on arrival, with
 * Position read from the transform cached in Start.
 */
using UnityEngine;

#region ENUMS
#endregion ENUMS

public class WardenPlatform : MonoBehaviour
{

	public HeadingState WardenWereToLook;

	#region VARIABLES
	private Transform mTransform;
    #endregion VARIABLES

    #region PROPERTIES
    public Vector3 Position { get { return mTransform.position; } }
    #endregion PROPERTIES


    #region UNITY_METHODS
    // Use this for initialization
    void Start ()
    {
        mTransform = gameObject.transform;
    }
    #endregion METHODS
}
