/*
 * Builds a measurable path from a Ferr2D path terrain and converts between world positions and
 * positions along it. Initialize runs once, from Start or lazily on the first query. It uses a
 * Hermite path for smooth terrain and a polygonal one otherwise, closing it for the closed fill
 * modes. Queries convert into the terrain's local space, ask the path, and map the results back to
 * world space. Update keeps the path's debug flag matching the inspector.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[RequireComponent(typeof(Ferr2DT_PathTerrain))]
public class TerrainPath : MonoBehaviour {

	public bool debug;
	Ferr2DT_PathTerrain terrain;
	List<List<int>> segments;
	AbstractPath path;

	/// <summary>
	/// After the first successful Initialize, later calls return at once.
	/// </summary>
	bool initialized;

	void Start()
	{
		Initialize();
	}

	public void Initialize()
	{
		if(!initialized)
		{
			terrain = this.GetComponent<Ferr2DT_PathTerrain>();
			// Terrain with split corners is rejected with an exception.
			if(terrain.splitCorners) { throw new Exception("PlatformPath does not support splitCorners, yet."); }

			bool closed = false;
			// These four fill modes make the path loop from its last vertex back to the first.
			if(terrain.fill == Ferr2DT_FillMode.Closed || terrain.fill == Ferr2DT_FillMode.FillBelow || terrain.fill == Ferr2DT_FillMode.FillOnlyClosed || terrain.fill == Ferr2DT_FillMode.InvertedClosed)
			{
				closed = true;
			}	
			
			List<Vector2> verts = terrain.Path.GetVertsRaw();
			if(terrain.smoothPath) { path = new HermitePath(verts.ToArray(), closed);}
			else { path = new PolygonalPath(verts.ToArray(), closed);}

			path.debug = debug;
			path.terrain = terrain;
			// The path is measured once, after its debug flag and terrain are assigned.
			path.Measure();
			initialized = true;
		}
	}
	
	void Update()
	{
		// Start runs before the first Update, so the path already exists here.
		path.debug = debug;
	}

	/// <summary>
	/// Gets the position and tangents at a given path position.
	/// </summary>
	/// <param name="pathPosition">The position.</param>
	public Vector3 GetPosition(PathVector pathPosition)
	{
		// The tangent and normal are computed and then discarded.
		Vector2 dum1, dum2;
		return GetPosition(pathPosition, out dum1, out dum2);
	}
	public Vector3 GetPosition(PathVector pathPosition, out Vector2 tangent, out Vector2 normal)
	{
		Initialize();
		Vector3 local = path.GetPosition(pathPosition, out tangent, out normal);

		// Tangent and normal are transformed as directions, without translation, while the point
		// gets the full transform.
		Matrix4x4 trs = transform.localToWorldMatrix;
		tangent = trs.MultiplyVector(tangent);
		normal = trs.MultiplyVector(normal);
		
		return trs.MultiplyPoint3x4(local);
	}
	
	public PathVector GetPathPosition(Vector3 position, out Vector2 tangent, out Vector2 normal)
	{
		Initialize();
		Matrix4x4 trs = transform.worldToLocalMatrix;
		// The world point goes to local space, and its z is dropped when assigned to a Vector2.
		Vector2 localPosition = trs.MultiplyPoint3x4(position);
		
		PathVector pathPosition = path.GetPathPosition(localPosition, out tangent, out normal);
		
		trs = transform.localToWorldMatrix;
		tangent = trs.MultiplyVector(tangent);
		normal = trs.MultiplyVector(normal);
		
		return pathPosition;
	}

	void OnDrawGizmos()
	{
		if(path != null)
		{
			path.OnDrawGizmos();
		}
	}

	/// <summary>
	/// This reads the path without calling Initialize, so Start or a position query must have run
	/// first.
	/// </summary>
	public float TotalDistance
    {
        get
        {
            return path.TotalDistance;
        }
    }
}
