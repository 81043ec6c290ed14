using UnityEngine;
using static SceneKit;

// The terrain of the Game scene: three hilly modules (open Ferr2D paths with smoothPath on), the third an underground
// cave. Each starts and ends flat; the travelers chain them end to end at run time.
public static partial class GameScene
{
    static TerrainModule[] BuildTerrain()
    {
        GameObject root = Obj("Terrain");
        TerrainModule[] modules =
        {
            // The first module starts with a straight run-up: the rabbit starts 74.1 along it.
            Module(root, "Meadow", new Vector3(0f, 0f, 0f), 20f,
                0, 0, 0, 0, 0, 0, 0, 0, 4, 10, 6, 0, -6, -2, 5, 12, 8, 0, 0),
            Module(root, "Hills", new Vector3(360f, 0f, 0f), 20f,
                0, 0, 6, 14, 18, 12, 4, -4, -10, -6, 2, 10, 16, 10, 0, 0),
            Module(root, "Cave", new Vector3(660f, 0f, 0f), 20f,
                0, 0, -4, -10, -14, -12, -6, -8, -14, -10, -4, 0, 0),
        };
        modules[2].groups = new[] { "Underground" };
        return modules;
    }

    static TerrainModule Module(GameObject parent, string name, Vector3 position, float step, params float[] heights)
    {
        GameObject obj = Obj(name, parent);
        obj.transform.position = position;
        Ferr2D_Path path = Add<Ferr2D_Path>(obj);
        for (int i = 0; i < heights.Length; i++)
        {
            path.pathVerts.Add(new Vector2(i * step, heights[i]));
        }
        Ferr2DT_PathTerrain terrain = Add<Ferr2DT_PathTerrain>(obj);
        terrain.smoothPath = true;
        terrain.fill = Ferr2DT_FillMode.None;
        Add<TerrainPath>(obj);
        TerrainModule module = Add<TerrainModule>(obj);
        module.groups = new string[0];
        return module;
    }
}
