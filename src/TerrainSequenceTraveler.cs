using UnityEngine;

// TODO: moves the object along the chained terrain modules (tangent = distance along the sequence, normal = height).
public class TerrainSequenceTraveler : MonoBehaviour
{
    public PathVector GetPositionInSequence()
    {
        return default(PathVector);
    }

    public TerrainModule SetPositionInSequence(PathVector position)
    {
        return null;
    }
}
