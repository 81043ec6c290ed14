using AdvancedInspector;
using UnityEngine;

[AdvancedInspector (true)]
public class MeshAligner : MonoBehaviour
{

	[Expandable (false)]
	public Transform[] meshObjects;

	/// <summary>
	/// Pone el pivot en el centro del objeto visible.
	/// </summary>
	[Inspect (1)]
	public void Center ()
	{
		for (int i = 0; i < meshObjects.Length; i++) {

			// Passing true also searches inactive children. A mesh object with no MeshRenderer is
			// skipped.
			MeshRenderer mr = meshObjects [i].gameObject.GetComponentInChildren<MeshRenderer> (true);
			if (mr == null) continue;
			Bounds bounds = mr.bounds;

			// The offset is in world space, so it moves the world position onto the parent's.
			Vector3 newPosition = meshObjects [i].position + meshObjects [i].parent.position - bounds.center;

			meshObjects [i].position = newPosition;



		}
	}
}
