// Stand-in for Unity's UnityEngine.EventSystems (UIBehaviour, EventSystem, PointerEventData and the
// handler interfaces) (the engine is not on this machine). No input module runs: whoever plays the
// player's fingers builds a PointerEventData and calls the handlers of the object touched.
namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour
    {
        protected virtual void OnEnable()
        {
        }
    }

    public class EventSystem : UIBehaviour
    {
    }

    public class PointerEventData
    {
        public PointerEventData(EventSystem eventSystem)
        {
        }

        // Screen point of the pointer, in pixels from the lower left corner.
        public Vector2 position { get; set; }

        // Null for a canvas drawn over the screen.
        public Camera pressEventCamera { get; set; }
    }

    public interface IEventSystemHandler
    {
    }

    public interface IPointerDownHandler : IEventSystemHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IPointerUpHandler : IEventSystemHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }

    public interface IPointerClickHandler : IEventSystemHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }

    public interface IBeginDragHandler : IEventSystemHandler
    {
        void OnBeginDrag(PointerEventData eventData);
    }

    public interface IDragHandler : IEventSystemHandler
    {
        void OnDrag(PointerEventData eventData);
    }

    public interface IEndDragHandler : IEventSystemHandler
    {
        void OnEndDrag(PointerEventData eventData);
    }
}
