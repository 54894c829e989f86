// Stand-in for the Unity engine (not the real engine): EventSystem, pointer event data and the handler interfaces.
namespace UnityEngine.EventSystems
{
    public class EventSystem : Behaviour
    {
        public int pixelDragThreshold = 10;
        // The first live, active and enabled EventSystem.
        public static EventSystem current { get { return Object.FindObjectOfType<EventSystem>(); } }
    }

    public class BaseEventData
    {
        /// <summary>
        /// The event system passed in is dropped, unlike Unity, whose BaseEventData keeps it.
        /// </summary>
        public BaseEventData(EventSystem eventSystem) { }
    }

    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
        public Vector2 position;
    }

    public interface IEventSystemHandler { }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }
}
