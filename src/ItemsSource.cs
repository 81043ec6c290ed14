using System.Collections.Generic;

// TODO: registry of the item pools, grouped by id ("Coin", ...).
public class ItemsSource : MonoSingleton<ItemsSource>
{
    public List<string> GetPoolsGroupsIDs()
    {
        return null;
    }

    public PoolsGroup GetPoolsGroup(string id)
    {
        return null;
    }
}
