/*
 * Defines four named values as static instances and gives their strings to the StringEnum base as
 * the option list. The parameterless constructor starts an instance at One's value, and the value
 * label is described as "Id".
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using AdvancedInspector;

[Serializable]
public class AStringEnum : StringEnum
{

    [HideInInspector]
    public static AStringEnum One = new AStringEnum("One");
    [HideInInspector]
    public static AStringEnum Two = new AStringEnum("Two");
    [HideInInspector]
    public static AStringEnum Three = new AStringEnum("Three");
    [HideInInspector]
    public static AStringEnum Four = new AStringEnum("Four");

    public AStringEnum() : base()
    {
        // The static fields exist before this runs, so One.value is available here. The statics
        // are built with the string constructor, so they never pass through this path.
        this.value = One.value;
    }

    public AStringEnum(string value) : base(value)
    {

    }

    protected override List<string> GetOptions()
    {
        return new List<string> { One.value, Two.value, Three.value, Four.value };
    }

    protected override Description GetValueDescription()
    {
        return new Description("Id");
    }
}
