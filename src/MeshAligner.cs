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

			// Passing true also searches inactive children. If a mesh object has no MeshRenderer,
			// mr is null.
			MeshRenderer mr = meshObjects [i].gameObject.GetComponentInChildren<MeshRenderer> (true);
			Bounds bounds = mr.bounds;

			Vector3 newLocalPosition = meshObjects [i].position - bounds.center;

			meshObjects [i].localPosition = newLocalPosition;



		}
	}
}
