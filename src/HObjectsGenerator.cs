/*
 * Keeps a row of factory objects in whole-number slots spaced objectWidth apart, spanning
 * scopeWidth around the target's x. Each frame Update finds the slots in range, hands objects
 * outside it back to the factory and fetches objects for empty slots, sending OnDumpObject or
 * OnGetObject to this GameObject for each change. Start throws if no target is set.
 */
using System.Collections.Generic;
using System.Linq;
using AdvancedInspector;
using UnityEngine;

[AdvancedInspector (true)]
public class HObjectsGenerator : MonoBehaviour
{

	[Tooltip ("The factory to pull from and dump the objects to.")]
	public HObjectsFactory factory;

	[Expandable (false)]
	[Tooltip ("The center of the row of objects. This would normally be a camera.")]
	public Transform target;

	[Expandable (false)]
	public Transform objectSample;

	SortedList<int, GameObject> hObjects;

	[Tooltip ("How much distance must be covered by the row of objects with center at target.position?")]
	public float scopeWidth = 90f;

	[Tooltip ("The width of the object.")]
	public float objectWidth = 30f;

	[Descriptor (Comment = "Calculates the object width from the object sample.")]
	[Help (HelpType.Info, "Must assign an objectSample in order to calculate its width.")]
	[Inspect (1)]
	public void CalculateObjectWidthFromSample ()
	{
		if (objectSample != null) {
			objectWidth = GeomUtils.GetSize (objectSample.transform).x;
		} else {
			Debug.LogFormat ("No object sample is assigned.");
		}
	}

	bool IsThereObjectSample ()
	{
		return true;
	}

	void Awake ()
	{
		hObjects = new SortedList<int, GameObject> ();
	}

	void Start ()
	{
		if (target == null) {
			throw new System.InvalidOperationException ("target cannot be null.");
		}
	}

	void Update ()
	{
		float leftEdge = target.position.x - scopeWidth * 0.5f;
		// With the target at x 100, scopeWidth 90 and objectWidth 30: leftEdge 55 gives (55 - 15)
		// / 30 = 1.33, cast to 1, and rightEdge 145 gives (145 + 15) / 30 = 5.33, cast to 5, so
		// slots 1 to 5 sit at x 30 to 150.
		int firstIndex = (int)((leftEdge - objectWidth * 0.5f) / objectWidth);
		float rightEdge = target.position.x + scopeWidth * 0.5f;
		int lastIndex = (int)((rightEdge + objectWidth * 0.5f) / objectWidth);

		List<int> keys = new List<int> (hObjects.Keys);
		if (hObjects.Count > 0) {
			for (int i = keys.First (); i <= keys.Last (); i++) {
				if (i < firstIndex || i > lastIndex) {
					factory.DumpObject (hObjects [i]);
					SendMessage ("OnDumpObject", hObjects [i], SendMessageOptions.DontRequireReceiver);
					hObjects.Remove (i);
				}
			}
		}

		for (int i = firstIndex; i <= lastIndex; i++) {
			if (!hObjects.ContainsKey (i)) {
				hObjects [i] = factory.GetObject (i);
				Vector3 pos = hObjects [i].transform.position;
				pos.x = i * objectWidth;
				hObjects [i].transform.position = pos;
				SendMessage ("OnGetObject", hObjects [i], SendMessageOptions.DontRequireReceiver);
			}
		}
	}
}
