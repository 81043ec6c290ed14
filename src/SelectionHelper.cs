using UnityEngine;

/// <summary>
/// This components must be attached to any gameobject that is to be rect selectable.
/// </summary>
public class SelectionHelper : MonoBehaviour
{
    /// <summary>
    /// Components are fetched on every call, so ISelectable components added later are included
    /// too.
    /// </summary>
    public void OnSelect()
    {
        var selectables = GetComponents<ISelectable>();
        foreach(var selectable in selectables)
        {
            selectable.OnSelect();
        }
    }
    public void OnDeselect()
    {
        var selectables = GetComponents<ISelectable>();
        foreach(var selectable in selectables)
        {
            selectable.OnDeselect();
        }
    }
}
