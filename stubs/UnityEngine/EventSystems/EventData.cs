// Stand-in for UnityEngine.EventSystems event data and handler interfaces.
namespace UnityEngine.EventSystems
{
    /// <summary>
    /// Empty here, unlike Unity's event data, which carries the event system and the pointer's
    /// data.
    /// </summary>
    public class BaseEventData
    {
    }

    public class PointerEventData : BaseEventData
    {
    }

    public interface IEventSystemHandler
    {
    }

    public interface IPointerClickHandler : IEventSystemHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }

    public interface ISelectHandler : IEventSystemHandler
    {
        void OnSelect(BaseEventData eventData);
    }

    public interface IDeselectHandler : IEventSystemHandler
    {
        void OnDeselect(BaseEventData eventData);
    }
}
