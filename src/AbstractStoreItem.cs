using AdvancedInspector;
using System;

/// <summary>
/// Abstract store item.
/// </summary>
[Serializable]
public abstract class AbstractStoreItem
{
    /// <summary>
    /// The class is Serializable, so Unity stores name and description inside each subclass's
    /// inspector data.
    /// </summary>
    public string name;

    public string description;
}
