/*
 * Every spawnTime seconds, takes one object from the pool until totalClones are out, then returns
 * the oldest one each tick until none are out, and repeats.
 */
using System.Collections.Generic;
using UnityEngine;

public class PoolTest : MonoBehaviour
{

    public PoolMono pool;

    List<GameObject> list;

    public float spawnTime = 0.5f;

    public float xDistance = 5;

    public Vector3 initialPosition = new Vector3(0, -5, 0);

    bool getting = true;

    // Use this for initialization
    void Start()
    {

        list = new List<GameObject>(pool.totalClones);

        InvokeRepeating("Spawn", 0, spawnTime);
    }

    void Spawn()
    {

        if (getting)
        {
            GameObject obj = pool.Get();
            list.Add(obj);
            // Objects line up in x by their count. With xDistance 5 and initial x 0, the third
            // object is placed at x 15.
            obj.transform.position = new Vector3(list.Count * xDistance + initialPosition.x, initialPosition.y, initialPosition.z);

        }
        else
        {
            GameObject obj = list[0];
            list.Remove(obj);
            pool.Dump(obj);
        }

        if (list.Count == pool.totalClones)
        {
            getting = false;
        }
        else if (list.Count == 0)
        {
            getting = true;
        }




    }

    // Update is called once per frame
    void Update()
    {

    }
}
