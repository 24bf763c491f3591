// Stand-in for the Unity engine: UnityEngine.EventSystems (the selected object and the handler interfaces; no pointer input).
namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }

    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }

    public interface ISelectHandler : IEventSystemHandler { void OnSelect(BaseEventData eventData); }

    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem) { }
    }

    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
    }

    public class UIBehaviour : MonoBehaviour { }

    public class EventSystem : UIBehaviour
    {
        private static EventSystem active;

        // The enabled event system; none once it is destroyed.
        public static EventSystem current { get { return active != null ? active : null; } set { active = value; } }

        public GameObject currentSelectedGameObject { get; private set; }

        void OnEnable() { if (current == null) current = this; }
        void OnDisable() { if (current == this) current = null; }

        // Selects the object and sends OnSelect to its enabled ISelectHandler components, as the engine does.
        public void SetSelectedGameObject(GameObject selected)
        {
            if (selected == currentSelectedGameObject) return;
            currentSelectedGameObject = selected;
            if (selected == null) return;
            foreach (ISelectHandler h in selected.GetComponents<ISelectHandler>())
            {
                Behaviour b = h as Behaviour;
                if (b == null || b.isActiveAndEnabled) h.OnSelect(new BaseEventData(this));
            }
        }
    }
}
