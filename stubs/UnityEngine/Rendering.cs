// Stand-in for UnityEngine rendering types (Mesh, Material, Renderer, Camera, Gizmos, GUILayout, RectTransformUtility):
// they keep their values and draw nothing.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Mesh : Object
    {
        public Vector3[] normals = new Vector3[0];
        readonly List<int[]> triangles = new List<int[]>();

        public int subMeshCount
        {
            get { return triangles.Count; }
            set
            {
                while (triangles.Count < value) triangles.Add(new int[0]);
                if (triangles.Count > value) triangles.RemoveRange(value, triangles.Count - value);
            }
        }

        public int[] GetTriangles(int submesh)
        {
            return (int[])triangles[submesh].Clone();
        }

        public void SetTriangles(int[] triangles, int submesh)
        {
            if (submesh >= subMeshCount) subMeshCount = submesh + 1;
            this.triangles[submesh] = (int[])triangles.Clone();
        }
    }

    public class Material : Object
    {
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();

        // Unity builds materials from a Shader; shaders do not exist here.
        public Material() { }

        public Color GetColor(string name)
        {
            Color c;
            colors.TryGetValue(name, out c);
            return c;
        }

        public void SetColor(string name, Color value)
        {
            colors[name] = value;
        }
    }

    public class Renderer : Component
    {
        // World-space box; settable as in Unity 2021.2+, there being no geometry to measure.
        public Bounds bounds { get; set; }
        // Per-renderer instances, kept as they are set.
        public Material[] materials { get; set; } = new Material[0];
    }

    public class MeshRenderer : Renderer
    {
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public float aspect = 16f / 9f;

        // The first enabled camera on an active object tagged "MainCamera", else the first enabled active camera.
        public static Camera main
        {
            get
            {
                Camera first = null;
                foreach (Camera c in FindObjectsOfType<Camera>())
                {
                    if (!c.enabled || !c.gameObject.activeInHierarchy) continue;
                    if (c.gameObject.tag == "MainCamera") return c;
                    if (first == null) first = c;
                }
                return first;
            }
        }
    }

    public static class Gizmos
    {
        public static Color color { get; set; }
        public static void DrawLine(Vector3 from, Vector3 to) { }
    }

    // Nothing is drawn; the host presses a button by its caption for one frame.
    public static class GUILayout
    {
        static string pressed;

        public static void Press(string caption) { pressed = caption; }
        public static void BeginArea(Rect screenRect) { }
        public static void EndArea() { }
        public static bool Button(string text) { return text == pressed; }
        internal static void EndFrame() { pressed = null; }
    }

    public static class RectTransformUtility
    {
        // No projection here: the screen point is taken as a point on the rectangle's plane.
        public static bool ScreenPointToWorldPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector3 worldPoint)
        {
            worldPoint = new Vector3(screenPoint.x, screenPoint.y, rect.position.z);
            return true;
        }
    }
}
