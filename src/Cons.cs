using UnityEngine;

/// <summary>
/// Console helper.
/// </summary>
public static class Cons
{
    public static void Log(string message)
    {
        Debug.Log(message);
    }
}
