using UnityEngine;
using AdvancedInspector;

/// <summary>
/// This is an utilitary component that is designed to help you manage all persistent data objects in the
/// game. For it to be useful, you must maintain the array of persistent data updated. A way to do it, is removing this component
/// from the editor and calling the method UpdatePersistentDataObjects. After that, this components will list all PersistentData
/// components of the game and you can see very easily if any loadData or saveData checks were accidentaly removed.
/// </summary>
[RequireComponent(typeof(SelectionHelper))]
[AdvancedInspector(true)]
public class PersistentDataManager : MonoBehaviour, IDataChanged, ISelectable
{
    /// <summary>
    /// Raised after the array is refreshed, so listeners can react to the new list.
    /// </summary>
    public event GenericEventHandler OnDataChanged;

    [SerializeField]
    [Expandable(true)]
    [NoPicker]
    [Collection(0, Sortable = false)]
    private PersistentData[] persistentDataObjects;

    [Inspect]
    [Spacing(5, 10)]
    public void UpdatePersistentDataObjects()
    {
        // FindObjectsOfType returns only active objects in loaded scenes, so inactive
        // PersistentData components are not listed.
        persistentDataObjects = FindObjectsOfType<PersistentData>();
        Debug.LogFormat("Updated the persistent data objects array");
        if(OnDataChanged != null)
        {
            OnDataChanged();
        }
    }

    [Inspect]
    public void CheckLoadDataInAll()
    {
        // The bulk actions work on the array as last refreshed; components added since then stay
        // untouched until UpdatePersistentDataObjects runs again.
        foreach (var persistentData in persistentDataObjects)
        {
            persistentData.loadData = true;
        }
    }

    [Inspect]
    [Spacing(10)]
    public void CheckSaveDataInAll()
    {
        foreach (var persistentData in persistentDataObjects)
        {
            persistentData.saveData = true;
        }
    }

    [Inspect]
    public void UncheckLoadDataInAll()
    {
        foreach (var persistentData in persistentDataObjects)
        {
            persistentData.loadData = false;
        }
    }

    [Inspect]
    [Spacing(10)]
    public void UncheckSaveDataInAll()
    {
        foreach (var persistentData in persistentDataObjects)
        {
            persistentData.saveData = false;
        }
    }

    [Inspect]
    [Spacing(10)]
    public void ClearAllPersistentData()
    {
        // Deletes each component's data file; a component with no file only logs a message.
        foreach (var persistentData in persistentDataObjects)
        {
            persistentData.ClearData();
        }
    }

    /// <summary>
    /// These empty members exist to satisfy IDataChanged and ISelectable.
    /// </summary>
    public void DataChanged()
    {
        
    }

    public void OnSelect()
    {
        
    }

    public void OnDeselect()
    {
        
    }
}
