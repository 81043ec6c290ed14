using System.Collections.Generic;
using AdvancedInspector;
using UnityEngine;

/// <summary>
/// Supplies and recycles the horizontally tiled objects of HObjectsGenerator. The samples take the
/// slots in turn (slot index wrapped over the samples, negatives included), so a slot always shows
/// the same kind of object however often it is dumped and filled again.
/// </summary>
[AdvancedInspector (true)]
public class HObjectsFactory : MonoBehaviour
{

	[Tooltip ("The objects that are cloned for the slots, in the order they tile.")]
	public GameObject[] samples;

	// Dumped objects of each sample, handed out again before any new clone is made.
	List<GameObject>[] dumped;

	Dictionary<GameObject, int> sampleIndices;

	void Awake ()
	{
		dumped = new List<GameObject>[samples.Length];
		for (int i = 0; i < samples.Length; i++) {
			dumped [i] = new List<GameObject> ();
		}
		sampleIndices = new Dictionary<GameObject, int> ();
	}

	public GameObject GetObject (int index)
	{
		int sampleIndex = MathfExtensions.RepeatInt (index, samples.Length);
		GameObject obj;
		if (dumped [sampleIndex].Count > 0) {
			obj = dumped [sampleIndex] [0];
			dumped [sampleIndex].RemoveAt (0);
		} else {
			obj = Instantiate (samples [sampleIndex]);
			// Clones are kept under the factory; the generator places them in world space.
			obj.transform.SetParent (transform, true);
			sampleIndices [obj] = sampleIndex;
		}
		obj.SetActive (true);
		return obj;
	}

	/// <summary>
	/// The object is deactivated and kept for the next slot of its sample.
	/// </summary>
	public void DumpObject (GameObject obj)
	{
		obj.SetActive (false);
		dumped [sampleIndices [obj]].Add (obj);
	}
}
