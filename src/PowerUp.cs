/*
 * A power-up state carrying a display colour and the time scale reported for it; SetDuration
 * overwrites the base state's duration.
 */
using UnityEngine;
using AdvancedInspector;
using Vectrosity;

public class PowerUp : MonoState<PowerUpID>
{
    public Color FillColor = Color.white;

    public float TargetTimeScale = 1;

    public void SetDuration(float duration)
    {
        stateDuration = duration;
    }
}
