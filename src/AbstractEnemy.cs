using UnityEngine;

// TODO: common enemy behaviour: freezing, defeat and the coins it gives.
public abstract class AbstractEnemy : MonoBehaviour
{
    public virtual void Freeze()
    {
    }

    public virtual void Unfreeze()
    {
    }

    public virtual void Defeat()
    {
    }

    public virtual int GetRandomCoinsAmount()
    {
        return 0;
    }
}
