// TODO: the pools of one kind of item; hands out pooled instances.
public class PoolsGroup
{
    public SpawnedItemReference GetObject()
    {
        return null;
    }

    public PoolsGroup GetUndergroundAlternative()
    {
        return null;
    }
}
