/*
 * Instantiates the prefab only on the first Awake of any loader, because the static field is
 * shared by every loader.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class PersistentObjectLoader : MonoBehaviour
{
    private static GameObject persistentObject;

    public GameObject prefab;

    void Awake()
    {
        if (persistentObject == null)
        {
            persistentObject = Instantiate(prefab);
        }
    }
}
