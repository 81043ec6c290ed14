/*
 * Stores the size that GeomUtils.GetSize reports for target in size whenever CalculateSize is
 * invoked.
 */
using UnityEngine;
using AdvancedInspector;

[AdvancedInspector(true)]
public class SizeCalculator : MonoBehaviour
{
    [Expandable(false)]
    public Transform target;

    public Vector3 size;

    [Inspect(1)]
    public void CalculateSize()
    {
        size = GeomUtils.GetSize(target);
    }
}
