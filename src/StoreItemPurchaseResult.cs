/// <summary>
/// Outcome of buying a store item with coins.
/// </summary>
public enum StoreItemPurchaseResult
{
    Successful,
    AlreadyPurchased,
    NotEnoughCoins
}
