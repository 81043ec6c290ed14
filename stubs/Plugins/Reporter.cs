// Stand-in for the Reporter plug-in ("Unity Logs Viewer"): the in-game log viewer draws nothing here.
using UnityEngine;

public class Reporter : MonoBehaviour
{
    public void OnGUIDraw()
    {
    }
}
