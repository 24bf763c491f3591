// Stand-in for the Unity engine: Camera (keeps its settings; screen points by plain projection along +z, no rotation).
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public float orthographicSize = 5f;
        public bool orthographic;

        // The enabled camera on the object tagged "MainCamera".
        public static Camera main
        {
            get
            {
                GameObject go = GameObject.FindWithTag("MainCamera");
                if (go == null) return null;
                Camera cam = go.GetComponent<Camera>();
                return cam != null && cam.enabled ? cam : null;
            }
        }

        public float aspect { get { return (float)Screen.width / Screen.height; } }

        // Half the visible height in world units at the given distance in front of the camera.
        private float HalfHeight(float depth)
        {
            return orthographic ? orthographicSize : depth * (float)System.Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 cam = transform.position;
            float depth = position.z - cam.z;
            float half = HalfHeight(depth);
            if (half == 0f) return new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, depth);
            return new Vector3(
                Screen.width * 0.5f + (position.x - cam.x) / (half * aspect) * Screen.width * 0.5f,
                Screen.height * 0.5f + (position.y - cam.y) / half * Screen.height * 0.5f,
                depth);
        }
    }
}
