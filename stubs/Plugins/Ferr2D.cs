// Stand-in for the Ferr2D terrain plug-in: the terrain's path vertices and settings, no mesh building.
// (Ferr2DT_SegmentDescription, also part of Ferr2D, is in src.)
using System.Collections.Generic;
using UnityEngine;

public enum Ferr2DT_FillMode
{
    None = 0,
    Closed = 1,
    FillBelow = 2,
    InvertedClosed = 3,
    FillOnlyClosed = 4
}

public enum Ferr2DT_TerrainDirection
{
    Top = 0,
    Left,
    Right,
    Bottom,
    None
}

public class Ferr2D_Path : MonoBehaviour
{
    public List<Vector2> pathVerts = new List<Vector2>();

    public List<Vector2> GetVertsRaw()
    {
        return new List<Vector2>(pathVerts);
    }
}

[RequireComponent(typeof(Ferr2D_Path))]
public class Ferr2DT_PathTerrain : MonoBehaviour
{
    public Ferr2DT_FillMode fill = Ferr2DT_FillMode.Closed;
    public bool splitCorners;
    public bool smoothPath;

    public Ferr2D_Path Path
    {
        get { return GetComponent<Ferr2D_Path>(); }
    }
}
