using UnityEngine;
using System;
using UnityEngine.Assertions;

/// <summary>
/// Controller that manages the load and save data stuff for components.
/// This component must be used in order to load and save data into components (e.g.: ButtonRepeater).
/// </summary>
[RequireComponent(typeof(ISavableGraph))]
[RequireComponent (typeof(PersistentData))]
public class PersistentDataController : MonoBehaviour
{
    private PersistentData persistentData;
    private ISavableGraph savable;

    void Awake()
    {
        // Loading runs in Awake, so the savable holds restored data before Start runs on any
        // component.
        persistentData = GetComponent<PersistentData>();
        if (persistentData == null)
        {
            throw new InvalidOperationException("A PersistentData component must be added to this game object.");
        }
        //Load the data
        persistentData.LoadData();
        // Subscribing only after the load means an OnSave raised while the loaded graph is applied
        // does not write it straight back.
        savable = GetComponent<ISavableGraph>();
        if(savable == null)
        {
            throw new InvalidOperationException("An ISavable component must be added to this gameObject.");
        }
        savable.OnSave += Savable_OnSave;
        
    }

    /// <summary>
    /// Unsubscribing stops the savable from calling into a destroyed controller.
    /// </summary>
    void OnDestroy()
    {
        if (savable != null)
        {
            savable.OnSave -= Savable_OnSave;
        }
    }

    /// <summary>
    /// This is the event that listens if something was saved. If this happens, it saves the registered data.
    /// </summary>
    void Savable_OnSave()
    {
        persistentData.SaveData();
    }
}
