using System;
using System.Collections.Generic;
using AdvancedInspector;

/// <summary>
/// String valued "enum": subclasses hold the options as static instances and give the inspector
/// the list of valid values.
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
}
