using System;
using UnityEngine;

// TODO: the player root: speed ramp from startSpeed to maxSpeed over maxSpeedTime, collision routing to ItemsModel.
public class WokRabbit : MonoBehaviour
{
    public WokJumper wokJumper;

    public float startSpeed;

    public float maxSpeed;

    public float maxSpeedTime;

    public event Action<float> OnSpeedChange;

    public void Init(GameController gameController)
    {
    }
}
