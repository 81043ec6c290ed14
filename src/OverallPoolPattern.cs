using System.Collections.Generic;

/// <summary>
/// Pattern whose items all come from one pools group, whatever group each item lists.
/// </summary>
public class OverallPoolPattern : ItemsPattern
{
    public string poolsGroupID;

    protected override List<ItemInfo> GetItemsInfo()
    {
        foreach (var itemInfo in itemsInfo)
        {
            itemInfo.poolsGroupID = poolsGroupID;
        }
        return itemsInfo;
    }
}
