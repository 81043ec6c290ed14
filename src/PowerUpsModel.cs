/*
 * A state machine over PowerUpID whose named methods each switch to one power-up state. The
 * current state's TargetTimeScale gives the gameplay time scale, and only NoPowerUp counts as none
 * enabled.
 */
using UnityEngine;

public class PowerUpsModel : MonoStateMachine<PowerUpID, PowerUp>
{
    public void SetNoPowerUp()
    {
        SetState(PowerUpID.NoPowerUp);
    }

    public void SetGlidingWok()
    {
        SetState(PowerUpID.GlidingWok);
    }

    public void SetInvincibility()
    {
        SetState(PowerUpID.Invincibility);
    }

    public void FreezeEnemies()
    {
        SetState(PowerUpID.EnemiesFreezer);
    }

    public void AccelerateTime()
    {
        SetState(PowerUpID.TimeAcceleration);
    }

    public void DecelerateTime()
    {
        SetState(PowerUpID.TimeDeceleration);
    }

    public float GetGameplayTimeScale()
    {
        return GetState(CurrentState).TargetTimeScale;
    }

    /// <summary>
    /// Sets the duration on that state's component, whether or not it is the current state.
    /// </summary>
    public void SetPowerUpUpgrade(PowerUpID id, float duration)
    {
        GetState(id).SetDuration(duration);
    }

    public bool IsAnyPowerUpEnabled
    {
        get { return CurrentState != PowerUpID.NoPowerUp; }
    }
}
