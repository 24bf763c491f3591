// Stand-in for the Unity engine: UnityEngine.UI graphics (Graphic, Text, Image, RawImage) and ScrollRect; they keep what is set, draw nothing.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    [RequireComponent(typeof(CanvasRenderer))]
    public abstract class Graphic : UIBehaviour
    {
        public Color color = Color.white;
        public Material material;

        public RectTransform rectTransform { get { return transform as RectTransform; } }
        public CanvasRenderer canvasRenderer { get { return GetComponent<CanvasRenderer>(); } }
    }

    public abstract class MaskableGraphic : Graphic { }

    public class Text : MaskableGraphic
    {
        public string text = "";
        public Font font;
        public int fontSize = 14;
        public TextAnchor alignment;

        // Plain estimate without font metrics: half the font size per character of the longest line, one font size per line.
        public float preferredWidth
        {
            get
            {
                int longest = 0;
                foreach (string line in (text ?? "").Split('\n')) longest = Mathf.Max(longest, line.Length);
                return longest * fontSize * 0.5f;
            }
        }

        public float preferredHeight { get { return (text ?? "").Split('\n').Length * fontSize; } }
    }

    public class Image : MaskableGraphic
    {
        private Sprite overriding;
        public Sprite sprite;

        // The sprite shown: the override when one is set, else sprite.
        public Sprite overrideSprite
        {
            get { return overriding != null ? overriding : sprite; }
            set { overriding = value; }
        }
    }

    public class RawImage : MaskableGraphic
    {
        public Texture texture;
    }

    public class ScrollRect : UIBehaviour
    {
        public float verticalNormalizedPosition;
    }
}
