// Stand-in for UnityEngine.UI.ScrollRect: the content and the horizontal scroll position, kept as set.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class ScrollRect : UIBehaviour
    {
        public RectTransform content { get; set; }
        public float horizontalNormalizedPosition { get; set; }
    }
}
