// TODO: handle to a pooled instance; Dump returns it to its pool.
public class SpawnedItemReference
{
    public TerrainSequenceTraveler Traveler
    {
        get { return null; }
    }

    public void Dump()
    {
    }
}
