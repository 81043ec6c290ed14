using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Registry of the item pools, grouped by id ("Coin", ...).
/// </summary>
public class ItemsSource : MonoSingleton<ItemsSource>
{
    public List<PoolsGroup> poolsGroups;

    public List<string> GetPoolsGroupsIDs()
    {
        return poolsGroups.Select(g => g.id).ToList();
    }

    /// <summary>
    /// The group with that id, null when none.
    /// </summary>
    public PoolsGroup GetPoolsGroup(string id)
    {
        return poolsGroups.FirstOrDefault(g => g.id == id);
    }
}
