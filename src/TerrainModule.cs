using UnityEngine;

/// <summary>
/// One piece of the terrain sequence: its TerrainPath and its groups (tags such as "Underground").
/// The modules of a sequence are laid end to end; StartDistance is where this one begins along the
/// whole sequence.
/// </summary>
[RequireComponent(typeof(TerrainPath))]
public class TerrainModule : MonoBehaviour
{
    public string[] groups;

    float startDistance;
    bool placed;

    public TerrainPath Path
    {
        get { return GetComponent<TerrainPath>(); }
    }

    public float Length
    {
        get
        {
            Path.Initialize();
            return Path.TotalDistance;
        }
    }

    public float StartDistance
    {
        get { return startDistance; }
    }

    public float EndDistance
    {
        get { return startDistance + Length; }
    }

    public bool Placed
    {
        get { return placed; }
    }

    /// <summary>
    /// Puts this module at the end of previous: in the sequence right after it, and in the world so
    /// that this path's start meets previous' path end. With no previous the module starts the
    /// sequence where it stands.
    /// </summary>
    public void PlaceAfter(TerrainModule previous)
    {
        if (previous != null)
        {
            startDistance = previous.EndDistance;
            Vector3 joint = previous.Path.GetPosition(new PathVector(previous.Length, 0));
            Vector3 start = Path.GetPosition(PathVector.zero);
            transform.position += joint - start;
        }
        else
        {
            startDistance = 0f;
        }
        placed = true;
    }
}
