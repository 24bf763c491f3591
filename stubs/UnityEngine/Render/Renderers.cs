// Stand-in for the Unity engine: Renderer and its kinds (they keep what the game sets; nothing is drawn).
namespace UnityEngine
{
    public class Renderer : Component
    {
        private Material shared;

        public bool enabled = true;
        public string sortingLayerName = "Default";
        public int sortingOrder;

        // The first read of material gives this renderer its own copy, as the engine does.
        public Material material
        {
            get
            {
                if (shared == null || shared.owner != this) { shared = shared != null ? new Material(shared) : new Material(); shared.owner = this; }
                return shared;
            }
            set { shared = value; }
        }

        public Material sharedMaterial { get { return shared; } set { shared = value; } }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class MeshRenderer : Renderer { }

    public class SkinnedMeshRenderer : Renderer { }

    // Legacy particle renderer.
    public class ParticleRenderer : Renderer { }

    public class ParticleSystemRenderer : Renderer { }
}
