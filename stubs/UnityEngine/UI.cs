// Stand-in for Unity's UI and EventSystems (not Unity itself): the widgets and pointer handler interfaces
// that the scripts bind; the host (or a test) raises pointer events by calling the handlers.
namespace UnityEngine.UI
{
    public class Graphic : Behaviour { }
    public class Text : Graphic { public string text = ""; }
    public class Image : Graphic { public Sprite sprite; public float fillAmount = 1; }
    public class Button : Behaviour { public bool interactable = true; }
    /// <summary>
    /// In this stub, value is a plain field, so nothing clamps it to a range or raises a change
    /// event, unlike Unity's Slider, whose value setter does both.
    /// </summary>
    public class Slider : Behaviour { public float value; }
    public class Toggle : Behaviour { public bool isOn; }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour { }
    public class BaseEventData { public BaseEventData(EventSystem eventSystem) { } }
    public class PointerEventData : BaseEventData
    {
        public Vector2 position;
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
    }
    public interface IEventSystemHandler { }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }
    public interface IDropHandler : IEventSystemHandler { void OnDrop(PointerEventData eventData); }
}
