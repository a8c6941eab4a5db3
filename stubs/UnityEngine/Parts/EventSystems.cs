// Stand-in for Unity's event system: pointer handlers, PointerEventData, EventSystem (written from the project's calls).
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }

    public class PointerEventData
    {
        public Vector2 position;
        public PointerEventData(EventSystem eventSystem) { }
    }

    public struct RaycastResult
    {
        public GameObject gameObject;
    }

    // The pointer is where the host put it (Host.Press/MoveTo/Hover): over one object, or over none.
    public class EventSystem : MonoBehaviour
    {
        static EventSystem s_Current;

        // The scene's EventSystem; null while there is none.
        public static EventSystem current
        {
            get => s_Current != null ? s_Current : (s_Current = FindObjectOfType<EventSystem>());
            set => s_Current = value;
        }

        public bool IsPointerOverGameObject() => Host.PointerOver != null && Host.PointerOver.activeInHierarchy;

        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            raycastResults.Clear();
            if (IsPointerOverGameObject()) raycastResults.Add(new RaycastResult { gameObject = Host.PointerOver });
        }

        internal static void Reset() => s_Current = null;
    }
}
