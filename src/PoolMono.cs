/*
 * MonoBehaviour wrapper that builds a Pool_ in Awake from the inspector fields and forwards Get
 * and Dump to it.
 */
using UnityEngine;
using AdvancedInspector;



[AdvancedInspector(true)]
public class PoolMono : MonoBehaviour
{


    public GameObject[] prefabs;

    Pool_ pool;

    public int totalClones = 10;

    void Awake()
    {


        // Only null is checked here. An empty array or a totalClones below 1 makes the Pool_
        // constructor throw instead.
        if (prefabs == null)
        {
            throw new System.Exception("No prefab was assigned");
        }

        pool = new Pool_(totalClones, prefabs);

    }

    public GameObject Get()
    {
        return pool.Get();
    }

    public void Dump(GameObject obj)
    {
        pool.Dump(obj);
    }

}
