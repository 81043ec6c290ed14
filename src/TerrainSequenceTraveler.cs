using UnityEngine;

/// <summary>
/// Moves its object along the chained terrain modules, in sequence coordinates: tangent = distance
/// along the whole sequence, normal = height. A traveler with PathKinematics (the rabbit) moves on to
/// the next module when it passes a module's end, and when it enters the last module the first one
/// is moved to the end of the chain, so the ground never runs out.
/// </summary>
[RequireComponent(typeof(PathTransform))]
public class TerrainSequenceTraveler : MonoBehaviour
{
    /// <summary>
    /// The modules of the sequence, in their starting order (at least three, so one can be moved
    /// ahead while the one behind the traveler stays).
    /// </summary>
    public TerrainModule[] modules;

    PathTransform PathTransform
    {
        get { return GetComponent<PathTransform>(); }
    }

    void Update()
    {
        if (GetComponent<PathKinematics>() == null) return;

        TerrainModule module = CurrentModule();
        if (module != null && PathTransform.PathPosition.tangentValue > module.Length)
        {
            TerrainModule next = GetModuleAt(module.EndDistance);
            if (next == LastModule())
            {
                FirstModule().PlaceAfter(next);
            }
            PathTransform.Path = next.Path;
        }
    }

    public PathVector GetPositionInSequence()
    {
        PathVector position = PathTransform.PathPosition;
        TerrainModule module = CurrentModule();
        if (module != null)
        {
            position.tangentValue += module.StartDistance;
        }
        return position;
    }

    /// <summary>
    /// Places the object on the module that holds the position and returns that module (the first
    /// or last one for positions before or after the chain), null when there are no modules.
    /// </summary>
    public TerrainModule SetPositionInSequence(PathVector position)
    {
        TerrainModule module = GetModuleAt(position.tangentValue);
        if (module == null) return null;

        PathTransform.Path = module.Path;
        PathTransform.PathPosition = new PathVector(position.tangentValue - module.StartDistance, position.normalValue);
        return module;
    }

    TerrainModule CurrentModule()
    {
        if (PathTransform.Path == null) return null;
        Chain();
        return PathTransform.Path.GetComponent<TerrainModule>();
    }

    void Chain()
    {
        if (modules.Length > 0 && !modules[0].Placed)
        {
            for (int i = 0; i < modules.Length; i++)
            {
                modules[i].PlaceAfter(i > 0 ? modules[i - 1] : null);
            }
        }
    }

    TerrainModule GetModuleAt(float distance)
    {
        Chain();
        foreach (TerrainModule module in modules)
        {
            if (distance >= module.StartDistance && distance < module.EndDistance) return module;
        }
        if (modules.Length == 0) return null;
        return distance < FirstModule().StartDistance ? FirstModule() : LastModule();
    }

    TerrainModule FirstModule()
    {
        TerrainModule first = null;
        foreach (TerrainModule module in modules)
        {
            if (first == null || module.StartDistance < first.StartDistance) first = module;
        }
        return first;
    }

    TerrainModule LastModule()
    {
        TerrainModule last = null;
        foreach (TerrainModule module in modules)
        {
            if (last == null || module.StartDistance > last.StartDistance) last = module;
        }
        return last;
    }
}
