// Stand-in for the Unity engine: RectTransform, Canvas and CanvasRenderer (UI layout kept as plain rectangles; nothing is drawn).
namespace UnityEngine
{
    public class RectTransform : Transform
    {
        public Vector2 anchorMin = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMax = new Vector2(0.5f, 0.5f);
        public Vector2 pivot = new Vector2(0.5f, 0.5f);
        public Vector2 sizeDelta = new Vector2(100f, 100f);

        // The rectangle in local space: the parent's size between the anchors plus sizeDelta, placed by the pivot.
        // A canvas at the root covers the screen.
        public Rect rect
        {
            get
            {
                Rect p = ParentRect();
                float w = p.width * (anchorMax.x - anchorMin.x) + sizeDelta.x;
                float h = p.height * (anchorMax.y - anchorMin.y) + sizeDelta.y;
                if (!(parent is RectTransform) && GetComponent<Canvas>() != null) { w = Screen.width; h = Screen.height; }
                return new Rect(-pivot.x * w, -pivot.y * h, w, h);
            }
        }

        private Rect ParentRect()
        {
            RectTransform p = parent as RectTransform;
            return p != null ? p.rect : new Rect(0f, 0f, 0f, 0f);
        }

        // The point in the parent's space that anchoredPosition is measured from.
        private Vector2 AnchorReference()
        {
            Rect p = ParentRect();
            return new Vector2(p.x + p.width * Mathf.Lerp(anchorMin.x, anchorMax.x, pivot.x),
                               p.y + p.height * Mathf.Lerp(anchorMin.y, anchorMax.y, pivot.y));
        }

        public Vector2 anchoredPosition
        {
            get { Vector3 l = localPosition; Vector2 r = AnchorReference(); return new Vector2(l.x - r.x, l.y - r.y); }
            set { Vector2 r = AnchorReference(); localPosition = new Vector3(r.x + value.x, r.y + value.y, localPosition.z); }
        }

        public Vector3 anchoredPosition3D
        {
            get { Vector2 a = anchoredPosition; return new Vector3(a.x, a.y, localPosition.z); }
            set { anchoredPosition = new Vector2(value.x, value.y); localPosition = new Vector3(localPosition.x, localPosition.y, value.z); }
        }

        public Vector2 offsetMin
        {
            get { Vector2 a = anchoredPosition; return new Vector2(a.x - sizeDelta.x * pivot.x, a.y - sizeDelta.y * pivot.y); }
            set
            {
                Vector2 old = offsetMin, a = anchoredPosition;
                float dx = value.x - old.x, dy = value.y - old.y;
                sizeDelta = new Vector2(sizeDelta.x - dx, sizeDelta.y - dy);
                anchoredPosition = new Vector2(a.x + dx * (1f - pivot.x), a.y + dy * (1f - pivot.y));
            }
        }

        public Vector2 offsetMax
        {
            get { Vector2 a = anchoredPosition; return new Vector2(a.x + sizeDelta.x * (1f - pivot.x), a.y + sizeDelta.y * (1f - pivot.y)); }
            set
            {
                Vector2 old = offsetMax, a = anchoredPosition;
                float dx = value.x - old.x, dy = value.y - old.y;
                sizeDelta = new Vector2(sizeDelta.x + dx, sizeDelta.y + dy);
                anchoredPosition = new Vector2(a.x + dx * pivot.x, a.y + dy * pivot.y);
            }
        }

        // Bottom-left, top-left, top-right, bottom-right, in world space.
        public void GetWorldCorners(Vector3[] corners)
        {
            // A null array, or one with fewer than four slots, throws here, unlike Unity, which
            // logs an error and returns without writing any corner.
            Rect r = rect;
            corners[0] = TransformPoint(new Vector3(r.x, r.y, 0f));
            corners[1] = TransformPoint(new Vector3(r.x, r.y + r.height, 0f));
            corners[2] = TransformPoint(new Vector3(r.x + r.width, r.y + r.height, 0f));
            corners[3] = TransformPoint(new Vector3(r.x + r.width, r.y, 0f));
        }
    }

    [RequireComponent(typeof(RectTransform))]
    public class Canvas : Behaviour
    {
        public string sortingLayerName = "Default";
        public int sortingOrder;
    }

    public class CanvasRenderer : Component
    {
        /// <summary>
        /// The value is dropped in this stub, unlike Unity, where SetAlpha sets the alpha that
        /// GetAlpha returns and that fades the drawn graphic.
        /// </summary>
        public void SetAlpha(float value) { }
    }
}
