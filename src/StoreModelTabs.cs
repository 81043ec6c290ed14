/// <summary>
/// Inspector tabs of StoreModel.
/// </summary>
public enum StoreModelTabs
{
    Skins,
    Consumables,
    Upgradables,
    Permanent,
    Coins
}
