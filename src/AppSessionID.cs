/// <summary>
/// State ids of AppSession, the menu flow. InGame is the state with no menu open.
/// </summary>
public enum AppSessionID
{
    InGame,
    StandBy,
    Settings,
    Promo,
    PromoResponse,
    StoreTopMenu,
    CoinsMenu,
    SkinsMenu,
    UpgradesMenu,
    DealsMenu,
    DealPurchaseResponse,
    CoinsRequest,
    IAPResponse,
    VideoAd,
    VideoAdResponse,
    PermanentPurchaseResponse,
    RequestingUnlock,
    Achievements,
    MoreGames,
    ResultsMenu
}
