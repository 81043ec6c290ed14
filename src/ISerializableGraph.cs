/// <summary>
/// A component or model that exports and imports its persistent state as a plain object graph,
/// which PersistentData writes with a BinaryFormatter.
/// </summary>
public interface ISerializableGraph
{
    object GetSerializableGraph();

    void SetSerializableGraph(object graph);
}
