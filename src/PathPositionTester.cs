/*
 * Debug helper with a Set button that maps the object's position to path coordinates and back,
 * moving the object to the point GetPosition returns, so any mismatch between the two mappings
 * shows as a jump.
 */
using UnityEngine;

public class PathPositionTester : MonoBehaviour
{
    public TerrainPath path;

    // Use this for initialization
    void Start()
    {

    }

    void OnGUI()
    {
        float buttonPadding = 50;
        Rect groupRect = new Rect(new Vector2(10, buttonPadding), new Vector2(Screen.width - 20, Screen.height - buttonPadding - 10));

        GUILayout.BeginArea(groupRect);
        if (GUILayout.Button("Set"))
        {
            Vector2 tangent, normal;
            PathVector pv = this.path.GetPathPosition(transform.position, out tangent, out normal);
            this.transform.position = this.path.GetPosition(pv, out tangent, out normal);
        }
        GUILayout.EndArea();
    }


    // Update is called once per frame
    void Update()
    {

    }
}
