using UnityEngine;

/// <summary>
/// Common enemy behaviour: the enemy moves each frame (Move) unless frozen or defeated; a defeat
/// switches its colliders off so it is met once; it pays between minCoins and maxCoins. An enemy
/// that moves in cycles (a hanging spider, a prairie dog) times them by period. A pooled enemy
/// starts afresh each time it is taken from its pool.
/// </summary>
[RequireComponent(typeof(TerrainSequenceTraveler))]
public abstract class AbstractEnemy : MonoBehaviour
{
    public int minCoins = 1;
    public int maxCoins = 3;
    public float period = 2f;

    bool frozen;
    bool defeated;

    // The angle, in radians, of the enemy's cycle.
    protected float phase;

    protected TerrainSequenceTraveler Traveler
    {
        get { return GetComponent<TerrainSequenceTraveler>(); }
    }

    void OnEnable()
    {
        frozen = false;
        defeated = false;
        phase = 0f;
        SetCollidersEnabled(true);
    }

    void Update()
    {
        if (!frozen && !defeated)
        {
            Move(Time.deltaTime);
        }
    }

    protected abstract void Move(float deltaTime);

    public virtual void Freeze()
    {
        frozen = true;
    }

    public virtual void Unfreeze()
    {
        frozen = false;
    }

    public virtual void Defeat()
    {
        defeated = true;
        SetCollidersEnabled(false);
    }

    public virtual int GetRandomCoinsAmount()
    {
        return Random.Range(minCoins, maxCoins + 1);
    }

    void SetCollidersEnabled(bool value)
    {
        foreach (Collider2D collider in GetComponentsInChildren<Collider2D>(true))
        {
            collider.enabled = value;
        }
    }

    /// <summary>
    /// Advances the enemy's cycle by deltaTime, one turn of the phase per period.
    /// </summary>
    protected void AdvancePhase(float deltaTime)
    {
        phase += 2f * Mathf.PI * deltaTime / period;
    }

    /// <summary>
    /// Moves the enemy along the sequence by the given path offset.
    /// </summary>
    protected void MoveBy(PathVector offset)
    {
        Traveler.SetPositionInSequence(Traveler.GetPositionInSequence() + offset);
    }
}
