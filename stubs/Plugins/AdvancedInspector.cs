// Stand-in for the AdvancedInspector editor plug-in: inspector attributes (inert at run time) and the few
// run-time types the game's scripts use (ComponentMonoBehaviour.Owner, IDataChanged, HelpItem, RangeFloat, ...).
using System;
using UnityEngine;

namespace AdvancedInspector
{
    public delegate void GenericEventHandler();

    public interface IDataChanged
    {
        void DataChanged();
        event GenericEventHandler OnDataChanged;
    }

    // A component owned by another behaviour, which runs its coroutines.
    public class ComponentMonoBehaviour : MonoBehaviour
    {
        public MonoBehaviour Owner { get; set; }
    }

    public enum HelpType { None = 0, Info = 1, Warning = 2, Error = 3 }

    public class HelpItem
    {
        public HelpType Type { get; private set; }
        public string Message { get; private set; }

        public HelpItem(HelpType type, string message)
        {
            Type = type;
            Message = message;
        }
    }

    public class Description
    {
        public string name;
        public string description;

        public Description(string name) : this(name, "") { }

        public Description(string name, string description)
        {
            this.name = name;
            this.description = description;
        }
    }

    [Serializable]
    public struct RangeFloat
    {
        public float min;
        public float max;

        public RangeFloat(float min, float max)
        {
            this.min = min;
            this.max = max;
        }
    }

    public enum TextFieldType { Standard = 0, Area = 2 }

    public class AdvancedInspectorAttribute : Attribute
    {
        public AdvancedInspectorAttribute() { }
        public AdvancedInspectorAttribute(bool inspectDefaultItems) { }
        public bool ShowScript { get; set; }
    }

    public class InspectAttribute : Attribute
    {
        public InspectAttribute() { }
        public InspectAttribute(int priority) { }
        public InspectAttribute(string methodName) { }
        public InspectAttribute(string methodName, int priority) { }
    }

    public class ExpandableAttribute : Attribute
    {
        public ExpandableAttribute() { }
        public ExpandableAttribute(bool expanded) { }
        public ExpandableAttribute(bool expanded, bool expandable) { }
    }

    public class GroupAttribute : Attribute
    {
        public GroupAttribute(string name) { }
        public GroupAttribute(string name, int priority) { }
    }

    public class HelpAttribute : Attribute
    {
        public HelpAttribute(string methodName) { }
        public HelpAttribute(HelpType type, string message) { }
    }

    public class CollectionAttribute : Attribute
    {
        public CollectionAttribute() { }
        public CollectionAttribute(int size) { }
        public int Size { get; set; }
        public bool Sortable { get; set; }
        public bool AlwaysExpanded { get; set; }
    }

    public class BackgroundAttribute : Attribute
    {
        public BackgroundAttribute(string methodName) { }
    }

    public class CreateDerivedAttribute : Attribute { }

    public class NoPickerAttribute : Attribute { }

    public class DescriptorAttribute : Attribute
    {
        public DescriptorAttribute() { }
        public DescriptorAttribute(string name, string description) { }
        public string Comment { get; set; }
    }

    public class SpacingAttribute : Attribute
    {
        public SpacingAttribute(int after) { }
        public SpacingAttribute(int before, int after) { }
    }

    /// <summary>
    /// Like every attribute in this stub, this one drops its argument, so reflection finds no
    /// method name, priority or size on it; Advanced Inspector's own attributes keep these, and its
    /// Restrict uses the named method to fill the inspector's picker.
    /// </summary>
    public class RestrictAttribute : Attribute
    {
        public RestrictAttribute(string methodName) { }
    }

    public class TabAttribute : Attribute
    {
        public TabAttribute(object tab) { }
    }

    public class ReadOnlyAttribute : Attribute { }

    public class RangeValueAttribute : Attribute
    {
        public RangeValueAttribute(float min, float max) { }
    }

    public class ConstructorAttribute : Attribute
    {
        public ConstructorAttribute(string methodName) { }
    }

    public class TextFieldAttribute : Attribute
    {
        public TextFieldAttribute(TextFieldType type) { }
    }

    public class AngleAttribute : Attribute
    {
        public AngleAttribute(float snap) { }
    }

    public class DisplayAsParentAttribute : Attribute { }
}
