using System;
using System.Collections.Generic;
using AdvancedInspector;

/// <summary>
/// String valued "enum": subclasses hold the options as static instances and give the inspector
/// the list of valid values. Two of them are equal when their values are.
/// </summary>
[Serializable]
public abstract class StringEnum
{
    [UnityEngine.SerializeField]
    protected string value;

    protected StringEnum()
    {
    }

    protected StringEnum(string value)
    {
        this.value = value;
    }

    protected abstract List<string> GetOptions();

    protected abstract Description GetValueDescription();

    public override string ToString()
    {
        return value;
    }

    public static bool operator ==(StringEnum a, StringEnum b)
    {
        return ReferenceEquals(a, null) ? ReferenceEquals(b, null) : a.Equals(b);
    }

    public static bool operator !=(StringEnum a, StringEnum b)
    {
        return !(a == b);
    }

    public override bool Equals(object obj)
    {
        StringEnum other = obj as StringEnum;
        return !ReferenceEquals(other, null) && value == other.value;
    }

    public override int GetHashCode()
    {
        return value == null ? 0 : value.GetHashCode();
    }
}
