using UnityEngine;

// TODO: supplies and recycles the horizontally tiled objects of HObjectsGenerator.
public class HObjectsFactory : MonoBehaviour
{
    public GameObject GetObject(int index)
    {
        return null;
    }

    public void DumpObject(GameObject obj)
    {
    }
}
