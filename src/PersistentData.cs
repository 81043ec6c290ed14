/*
 * Saves and restores the object graph of an ISerializableGraph component on the same object, using
 * a binary file under Application.persistentDataPath named by dataFileName. SaveData asks the
 * component for its graph and serializes it with BinaryFormatter. LoadData deserializes the file
 * and passes the result to SetSerializableGraph, and ClearData deletes the file. The loadData and
 * saveData flags gate loading and saving, and debug gates most log output. The target component is
 * found lazily and then cached.
 */
using System;
using UnityEngine;
using AdvancedInspector;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;

/// <summary>
/// Persistent game data that is to be loaded in the next game session.
/// </summary>
[RequireComponent(typeof(ISerializableGraph))]
[AdvancedInspector(true)]
public class PersistentData : MonoBehaviour
{
    private ISerializableGraph target;

    public bool loadData = true;

    public bool saveData = true;

    public bool debug = true;

    public string dataFileName = "data_file.dat";

    /// <summary>
    /// The component is looked up on the first call and reused after that. RequireComponent on the
    /// class places one on the same game object.
    /// </summary>
    private ISerializableGraph GetTarget()
    {
        if(target == null)
        {
            target = GetComponent<ISerializableGraph>();
        }
        return target;
    }

    [Inspect(1)]
    [Descriptor("Save Data", "Saves the data of the assigned ISerializableGraph component into the data file named dataFileName")]
    public void SaveData()
    {
        if (saveData)
        {
            BinaryFormatter formatter = new BinaryFormatter();
            // File.Create truncates an existing file, so each save replaces the whole previous
            // contents rather than appending.
            FileStream fileStream = File.Create(Application.persistentDataPath + "/" + dataFileName);
            object graph = GetTarget().GetSerializableGraph();
            if (debug)
            {
                Debug.LogFormat("Saving data at \"{0}\":\n{1}", dataFileName, graph);
            }
            // The check runs after the debug log, so a null graph is still logged as empty before
            // the exception is thrown.
            if(graph == null)
            {
                throw new InvalidOperationException("graph retrieved from GetSerializableGraph() can not be null.");
            }
            formatter.Serialize(fileStream, graph);
            fileStream.Close();

        }
        else
        {
            Debug.LogFormat("{0} is not saving becsuse saveData is not selected.", this);
        }

    }

    [Inspect(1)]
    [Descriptor("Load Data", "Loads the data from the specified dataFileName and sets into the assigned ISerializableGraph component.")]
    public bool LoadData()
    {
        // Returns true once an existing file was read and handed to the target. It returns false
        // when loadData is off or no file exists, and exceptions from reading propagate.
        if (loadData)
        {
            string path = Application.persistentDataPath + "/" + dataFileName;
            if (File.Exists(path))
            {
                BinaryFormatter formatter = new BinaryFormatter();
                FileStream fileStream = File.Open(path, FileMode.Open);
                // The finally block closes the stream even when deserialization or
                // SetSerializableGraph throws.
                try
                {
                    object graph = formatter.Deserialize(fileStream);
                    if (debug)
                    {
                        Debug.LogFormat("Loading data at \"{0}\":\n{1}", dataFileName, graph);
                    }
                    GetTarget().SetSerializableGraph(graph);
                }
                finally
                {
                    fileStream.Close();
                }
                return true;
            }
            else
            {
                if (debug)
                {
                    Debug.LogFormat("Not loading: There is not file in the specified path with name {0}", dataFileName);
                }
                return false;
            }
        }
        else
        {
            if (debug)
            {
                Debug.LogFormat("{0} is not loading becsuse loadData is not selected.", this);
            }
            return false;
        }
    }

    [Inspect(1)]
    [Descriptor("Clear Data", "Clears the data from the dataFileName.")]
    public void ClearData()
    {
        string path = Application.persistentDataPath + "/" + dataFileName;
        if (File.Exists(path))
        {
            // Deletes the same path that SaveData and LoadData build from persistentDataPath and
            // dataFileName.
            File.Delete(Application.persistentDataPath + "/" + dataFileName);
            if (debug)
            {
                Debug.LogFormat("Cleared data at: {0}", dataFileName);
            }
        }
        else
        {
            Debug.LogFormat("Not clearing data because no data was found at: {0}", dataFileName);
        }
    }

    /// <summary>
    /// Returns a string that represents the current object.
    /// </summary>
    /// <returns>A string that represents the current object.</returns>
    public override string ToString()
    {
        // The arguments are reordered so the object name comes last, for example "loadData=True,
        // saveData=False | Player".
        return string.Format("loadData={1}, saveData={2} | {0}", name, loadData, saveData);
    }
}
