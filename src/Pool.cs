/*
 * Object pool that builds all clones up front, disabled, from one or more prefabs. Get takes the
 * oldest free clone from the front of the list and activates it. Dump deactivates an object and
 * appends it to the back. When the list is empty, Get logs a warning listing the prefab names and
 * builds 10 more before returning one.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds information refering a total amount of clones and the prefabs for that pool.
/// </summary>
[System.Serializable]
public struct PoolInfo_
{
    public int totalClones;
    public GameObject[] prefabs;

    public PoolInfo_(int totalClones, params GameObject[] prefabs)
    {
        this.totalClones = totalClones;
        this.prefabs = prefabs;
    }
}

[System.Serializable]
public class Pool_ {


    GameObject[] prefabs;

    List<GameObject> clones;

    public Pool_(PoolInfo_ info)
    {
        Initialize(info.totalClones, info.prefabs);
    }

    public Pool_(int totalClones, params GameObject[] prefabs)
    {
        Initialize(totalClones, prefabs);
    }

    /// <summary>
    /// Throws when totalClones is below 1, or when prefabs is null or empty, so the loop below
    /// always has a prefab to index.
    /// </summary>
    void Initialize(int totalClones, params GameObject[] prefabs)
    {
        if (totalClones <= 0)
        {
            throw new System.Exception("totalClones must be at least 1.");

        }

        if (prefabs == null)
        {
            throw new System.Exception("Prefabs can not be null.");
        }

        if (prefabs.Length == 0)
        {
            throw new System.Exception("Must provide at least 1 prefab to create the clones from.");
        }

        this.prefabs = prefabs;

        clones = new List<GameObject>(totalClones);

        int totalPrefabTypes = prefabs.Length;
        int currentPrefabIndex = 0;

        // The prefab index is advanced and passed to RepeatInt with the prefab count before the
        // next clone, so clones draw from the prefabs in turn. Each clone is named after its
        // prefab plus its loop number.
        for (int i = 0; i < totalClones; i++)
        {

            GameObject prefab = prefabs[currentPrefabIndex];

            GameObject clone =  GameObject.Instantiate(prefab) as GameObject;
            clone.name = prefab.name + "_" + i;
            clone.SetActive(false);
            clones.Add(clone);

            currentPrefabIndex = MathfExtensions.RepeatInt(++currentPrefabIndex, totalPrefabTypes);
            
        }



    }


    /// <summary>
    /// The returned object is no longer in the list until Dump hands it back.
    /// </summary>
    public GameObject Get()
    {

        if (clones.Count > 0)
        {
            GameObject gameObject = clones[0];
            clones.RemoveAt(0);
            gameObject.SetActive(true);

            return gameObject;
        }
        else
        {

            // Builds a list such as "A, B." for the warning, with a period after the last name.
            int totalPrefabTypes = prefabs.Length;
            string prefabsNames = string.Empty;
            for (int i = 0; i < totalPrefabTypes; i++)
            {
                prefabsNames += prefabs[i].name;
                if (i < totalPrefabTypes - 1) prefabsNames += ", ";
                else prefabsNames += ".";

            }
            Debug.LogWarning("No remaining clone of any of these prefabs was found: " + prefabsNames + " Will create 10 more!");

            // The growth batch restarts at prefab index 0 and number 0, so its names repeat the
            // ones used at startup.
            int currentPrefabIndex = 0;
            //If we ever pass this point it means we need to make more in order to not to crash. But we will alert about this in the message.
            for (int i = 0; i < 10; i++)
            {

                GameObject prefab = prefabs[currentPrefabIndex];

                GameObject clone = GameObject.Instantiate(prefab) as GameObject;
                clone.name = prefab.name + "_" + i;
                clone.SetActive(false);
                clones.Add(clone);

                currentPrefabIndex = MathfExtensions.RepeatInt(++currentPrefabIndex, totalPrefabTypes);

            }

            GameObject gameObject = clones[0];
            clones.RemoveAt(0);
            gameObject.SetActive(true);

            return gameObject;
        }
    }

    /// <summary>
    /// There is no duplicate check: dumping the same object twice lists it twice, and Get could
    /// then hand it out twice.
    /// </summary>
    public void Dump(GameObject gameObject)
    {
        if (gameObject == null)
        {
            throw new System.Exception("gameObject can not be null");

        }

        gameObject.SetActive(false);
        clones.Add(gameObject);
    }
}
