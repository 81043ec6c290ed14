/*
 * Measures the axis-aligned box around every renderer's bounds under a transform. A recursive
 * depth-first walk grows shared min and max corners. The found flag marks whether the first box
 * has been taken yet.
 */
using System;
using UnityEngine;

/// <summary>
/// Geometry helpers.
/// </summary>
public static class GeomUtils
{
    /// <summary>
    /// Size of the combined renderer bounds of target and its children; Vector3.zero when none of
    /// them has a Renderer.
    /// </summary>
    public static Vector3 GetSize(Transform target)
    {
        bool found = false;
        Vector3 min = Vector3.zero;
        Vector3 max = Vector3.zero;
        Encapsulate(target, ref min, ref max, ref found);
        return max - min;
    }

    static void Encapsulate(Transform target, ref Vector3 min, ref Vector3 max, ref bool found)
    {
        Renderer renderer = target.GetComponent<Renderer>();
        if (renderer != null)
        {
            Bounds bounds = renderer.bounds;
            Vector3 boundsMin = bounds.center - bounds.size * 0.5f;
            Vector3 boundsMax = bounds.center + bounds.size * 0.5f;
            // Without found, the zero start would join the union: a lone renderer spanning x from
            // 2 to 5 would give size 5 instead of 3.
            if (found)
            {
                min = new Vector3(Math.Min(min.x, boundsMin.x), Math.Min(min.y, boundsMin.y), Math.Min(min.z, boundsMin.z));
                max = new Vector3(Math.Max(max.x, boundsMax.x), Math.Max(max.y, boundsMax.y), Math.Max(max.z, boundsMax.z));
            }
            else
            {
                min = boundsMin;
                max = boundsMax;
                found = true;
            }
        }

        // Children are walked even when this object has no Renderer, so empty group objects still
        // pass on their descendants' bounds.
        for (int i = 0; i < target.childCount; i++)
        {
            Encapsulate(target.GetChild(i), ref min, ref max, ref found);
        }
    }
}
