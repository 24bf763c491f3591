/*
 * Drives an orthographic camera that shows the game map. Awake starts it disabled at the middle of
 * the zoom range, and ShowMap and HideMap switch it on and off. Movement and zoom calls keep its
 * view inside the bounds of the controller's current map. Every clamp and size calculation derives
 * the visible area from orthographicSize and the screen aspect ratio. ZoomScaleDelta reports the
 * current view width relative to the width measured in Awake. MapController must be assigned
 * before any position or zoom call, since clamping reads its CurrentMap.
 */
using UnityEngine;

public class GameMapCamera : MonoBehaviour
{

    /// <summary>
    /// Smallest orthographic size allowed, so the closest zoom; it is the lower bound handed to
    /// Mathf.Clamp and needs to stay at or below minZoom.
    /// </summary>
    public float maxZoom = 5.0f;
    /// <summary>
    /// Largest orthographic size allowed, so the farthest zoom and the upper clamp bound.
    /// </summary>
    public float minZoom = 10.0f;

    public float cameraSpeed = 10.0f;
    public float zoomSpeed = 10.0f;

    private float currentZoom;

    private Camera cameraComponent;
    private bool isShowingMap;

    private Transform mTransform;
    private GameMapController mapController;
    private float initialWidth;
    private float currentScaleDelta;
    private randallCharacterController randallCC;

    public bool IsShowingMap{
        get{ return isShowingMap; }
    }

    public GameMapController MapController{
        get{ return mapController;}
        set{ mapController = value; }
    }

    public float ZoomScaleDelta{
        get{ return currentScaleDelta; }
    }

    // Use this for initialization
    protected void Awake()
    {

        mTransform = gameObject.transform;

        // Starts halfway through the range: with the defaults, (5 + 10) / 2 gives an orthographic
        // size of 7.5.
        currentZoom = (maxZoom + minZoom) / 2f;
        cameraComponent = gameObject.GetComponent<Camera>();
        if(cameraComponent != null)
        {
            cameraComponent.orthographicSize = currentZoom;
            cameraComponent.enabled = false;
        }

        isShowingMap = false;

        float height;
        // The width at the starting zoom becomes the reference for ZoomScaleDelta, so the
        // CalculateScaleDelta call right after yields 1.
        CalculateCameraSize(out initialWidth, out height);
        CalculateScaleDelta();
    }

    public void ShowMap()
    {
        cameraComponent.enabled = true;
        isShowingMap = true;
    }

    private void CalculateScaleDelta()
    {
        float newWidth, newHeight;
        CalculateCameraSize(out newWidth, out newHeight);

        // On a fixed screen, width grows linearly with orthographicSize, so zooming from 7.5 to 5
        // gives 5 / 7.5 ≈ 0.67.
        currentScaleDelta = newWidth / initialWidth;
    }

    public void RelocateCameraToMapCenter(GameSceneMap map)
    {
        Vector3 minBounds, maxBounds;
        map.GetMapBounds(out minBounds, out maxBounds);
        // The camera takes the midpoint of the bounds on all three axes, including z, and this
        // placement is not clamped.
        mTransform.position = (maxBounds + minBounds) / 2.0f;
    }

    public void HideMap()
    {

        if(cameraComponent)
        {
            cameraComponent.enabled = false;
        }
        
        isShowingMap = false;
    }

    // input related functions
    public void SetCameraPosition(Vector3 position)
    {
        Vector3 newPosition = position;
        LimitCameraLocationToMapBounds(ref newPosition);
        mTransform.position = newPosition;
    }

    public void MoveCamera(Vector3 direction)
    {


        // Scaled by Time.deltaTime, so the distance covered per second is cameraSpeed times the
        // direction, whatever the frame rate.
        Vector3 delta = direction * cameraSpeed * Time.deltaTime;
        Vector3 newPosition = mTransform.position + delta;
        LimitCameraLocationToMapBounds(ref newPosition);
        mTransform.position = newPosition;
    }

    void LimitCameraLocationToMapBounds(ref Vector3 refLocation)
    {

        // Without a current map, the location snaps to the origin, including z.
        if(MapController.CurrentMap == null)
        {
            refLocation = Vector3.zero;
            return;
        }

        Vector3 minBounds, maxBounds;
        MapController.CurrentMap.GetMapBounds(out minBounds, out maxBounds);

        float width, height;

        CalculateCameraSize(out width, out height);
        Vector3 halfDeltaSize = new Vector3(width / 2.0f, height / 2.0f, 0);

        // Shrinking the bounds by half the view keeps the view's edges inside the map: a
        // 40-unit-wide map seen through a 26.67-unit-wide view leaves the centre x a band of 13.33
        // units; z is untouched because halfDeltaSize has no z.
        minBounds += halfDeltaSize;
        maxBounds -= halfDeltaSize;

        // If the view is wider than the map, the shrunk bounds cross, and x always ends on one of
        // the two shrunk edges.
        if(refLocation.x < minBounds.x)
        {
            refLocation.x = minBounds.x;
        }
        else if(refLocation.x > maxBounds.x)
        {
            refLocation.x = maxBounds.x;
        }

        if(refLocation.y < minBounds.y)
        {
            refLocation.y = minBounds.y;
        }
        else if(refLocation.y > maxBounds.y)
        {
            refLocation.y = maxBounds.y;
        }
    }

    public void ChangeCameraZoom(float direction)
    {
        // Uses the fixed timestep, which Time.timeScale does not change, so each call moves the
        // size by the same step: direction 1 with zoomSpeed 10 and a 0.02 step adds 0.2, zooming
        // out.
        float delta = direction * zoomSpeed * Time.fixedDeltaTime;

        float newZoom = currentZoom + delta;

        currentZoom = Mathf.Clamp(newZoom, maxZoom, minZoom);
        cameraComponent.orthographicSize = currentZoom;
        // The view size just changed, so the current position is clamped again against the new
        // shrunk bounds before the scale delta is refreshed.
        SetCameraPosition(mTransform.position);
        CalculateScaleDelta();
    }

    public void CalculateCameraSize(out float width, out float height)
    {

        // A perspective camera has no usable orthographic size, so a 1 by 1 size is returned after
        // logging.
        if(cameraComponent.orthographic == false)
        {
            Debug.Log(string.Format("The camera {0} is not Orthographic!", cameraComponent.name), cameraComponent);
            width = 1;
            height = 1;
            return;
        }

        // orthographicSize is half the view height; at 7.5 on a 1920x1080 screen this gives 15
        // units high and about 26.67 wide.
        float diameter = cameraComponent.orthographicSize * 2.0f;

        width = diameter * Screen.width / Screen.height;
        height = diameter;
    }
}
