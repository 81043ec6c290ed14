using System;

/// <summary>
/// A serializable graph that asks to be saved by raising OnSave; PersistentDataController
/// listens and saves it.
/// </summary>
public interface ISavableGraph : ISerializableGraph
{
    event Action OnSave;
}
