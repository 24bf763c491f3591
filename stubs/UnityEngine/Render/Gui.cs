// Stand-in for the Unity engine: legacy GUI pieces (GUIText, GUITexture, GUILayout, Gizmos); they keep colours, draw nothing.
namespace UnityEngine
{
    public class GUIElement : Behaviour { }

    public class GUIText : GUIElement
    {
        public Color color = Color.white;
    }

    public class GUITexture : GUIElement
    {
        public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
    }

    public static class GUILayout
    {
        public static void Label(string text) { }
        /// <summary>
        /// This stub never returns true, unlike Unity, which returns true when the button is
        /// clicked.
        /// </summary>
        public static bool Button(string text) { return false; }
        public static void BeginHorizontal() { }
        public static void EndHorizontal() { }
    }

    public static class Gizmos
    {
        public static Color color;
        public static void DrawLine(Vector3 from, Vector3 to) { }
        public static void DrawSphere(Vector3 center, float radius) { }
        public static void DrawIcon(Vector3 center, string name, bool allowScaling) { }
    }
}
