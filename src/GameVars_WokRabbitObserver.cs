/*
 * Requires a GameVars component on the same object, and Awake throws when wokRabbit is unassigned,
 * so setup stops at once.
 */
using UnityEngine;
using System;

[RequireComponent(typeof(GameVars))]
public class GameVars_WokRabbitObserver : MonoBehaviour
{
    public WokRabbit wokRabbit;
    public float fuelConsumptionAtStartSpeed = 0.035f;

    void Awake()
    {
        if (wokRabbit == null)
            throw new InvalidOperationException("wokRabbit can not be null. It must be assigned in the inspector.");
    }
}
