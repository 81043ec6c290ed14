/*
 * Keeps a single intro-complete flag and converts it to and from an FTUEGraph for saving. Save
 * only raises OnSave so listeners can store the graph. SetSerializableGraph casts its argument and
 * throws InvalidCastException for any other type.
 */
using UnityEngine;


[System.Serializable]
public class FTUEGraph {
    public bool introComplete = false;
}

public class FTUE : MonoBehaviour, ISavableGraph, ISerializableGraph {

    public event System.Action OnSave;
    public bool introComplete = false;

    public void Reset ()
    {
        introComplete = false;
    }

    public void Save() {
        if(OnSave != null) {
            OnSave();
        }
    }

    public object GetSerializableGraph() {
        var tutorialGraph = new FTUEGraph() {
            introComplete = introComplete
        };

        return tutorialGraph;
    }

    public void SetSerializableGraph(object graph) {
        var tutorialGraph = (FTUEGraph)graph;
        introComplete = tutorialGraph.introComplete;
    }
}
