using UnityEngine;

// TODO: one piece of the terrain sequence; groups are its tags, e.g. "Underground".
public class TerrainModule : MonoBehaviour
{
    public string[] groups;
}
