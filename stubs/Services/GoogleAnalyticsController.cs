// Stand-in for the analytics service (Google Analytics): each report is one log line, nothing is sent.
using UnityEngine;

public static class GoogleAnalyticsController
{
    static void Report(string name, params object[] values)
    {
        Debug.Log("Analytics: " + name + (values.Length > 0 ? " " + string.Join(", ", values) : ""));
    }

    public static void reportAchievementCollected(string stepName, int reward) { Report("reportAchievementCollected", stepName, reward); }
    public static void reportAchievementEarned(string stepName, int reward) { Report("reportAchievementEarned", stepName, reward); }
    public static void reportBannerButtonEvent(int index) { Report("reportBannerButtonEvent", index); }
    public static void reportBannerResultsButtonEvent(string url) { Report("reportBannerResultsButtonEvent", url); }
    public static void reportBuyCoinEvent(string name) { Report("reportBuyCoinEvent", name); }
    public static void reportBuyCoinSuccessEvent(string name) { Report("reportBuyCoinSuccessEvent", name); }
    public static void reportBuyCoinErrorEvent(string name) { Report("reportBuyCoinErrorEvent", name); }
    public static void reportBuyDealSuccessEvent(int dealIndex) { Report("reportBuyDealSuccessEvent", dealIndex); }
    public static void reportBuyDealErrorEvent(int dealIndex) { Report("reportBuyDealErrorEvent", dealIndex); }
    public static void reportCoinsEarned(int achieved, int pickedUp, int bounced) { Report("reportCoinsEarned", achieved, pickedUp, bounced); }
    public static void reportGameOver(int distance, string segment) { Report("reportGameOver", distance, segment); }
    public static void reportNotEnoughCoins(string where) { Report("reportNotEnoughCoins", where); }
    public static void reportPromoButtonEvent(string action) { Report("reportPromoButtonEvent", action); }
    public static void reportPromoSaleStartedEvent(string sku, int amount) { Report("reportPromoSaleStartedEvent", sku, amount); }
    public static void reportPurchaseSkinsEvent(string name, int priceInCoins) { Report("reportPurchaseSkinsEvent", name, priceInCoins); }
    public static void reportPurchaseConsumableEvent(string name, int priceInCoins) { Report("reportPurchaseConsumableEvent", name, priceInCoins); }
    public static void reportPurchaseUpgradeEvent(string name, int priceInCoins) { Report("reportPurchaseUpgradeEvent", name, priceInCoins); }
    public static void reportAchievementPauseButtonEvent() { Report("reportAchievementPauseButtonEvent"); }
    public static void reportAchievementResultsButtonEvent() { Report("reportAchievementResultsButtonEvent"); }
    public static void reportBannerCoinsStore() { Report("reportBannerCoinsStore"); }
    public static void reportBannerDealsStore() { Report("reportBannerDealsStore"); }
    public static void reportBannerPowerupsStore() { Report("reportBannerPowerupsStore"); }
    public static void reportBannerSkinsStore() { Report("reportBannerSkinsStore"); }
    public static void reportBuyMenuButtonEvent() { Report("reportBuyMenuButtonEvent"); }
    public static void reportBuyMenuPauseButtonEvent() { Report("reportBuyMenuPauseButtonEvent"); }
    public static void reportBuyMenuResultsButtonEvent() { Report("reportBuyMenuResultsButtonEvent"); }
    public static void reportGameplayFreeScreen() { Report("reportGameplayFreeScreen"); }
    public static void reportGameplayUnlockedScreen() { Report("reportGameplayUnlockedScreen"); }
    public static void reportHomePauseButtonEvent() { Report("reportHomePauseButtonEvent"); }
    public static void reportHomeResultsButtonEvent() { Report("reportHomeResultsButtonEvent"); }
    public static void reportLaunchAppEvent() { Report("reportLaunchAppEvent"); }
    public static void reportMainMenuScreen() { Report("reportMainMenuScreen"); }
    public static void reportMaintenanceScreen() { Report("reportMaintenanceScreen"); }
    public static void reportMoreGamesExitButtonEvent() { Report("reportMoreGamesExitButtonEvent"); }
    public static void reportReplayPauseButtonEvent() { Report("reportReplayPauseButtonEvent"); }
    public static void reportReplayResultsButtonEvent() { Report("reportReplayResultsButtonEvent"); }
    public static void reportResultsScreen() { Report("reportResultsScreen"); }
    public static void reportSettingsExitEvent() { Report("reportSettingsExitEvent"); }
    public static void reportSettingsPauseButtonEvent() { Report("reportSettingsPauseButtonEvent"); }
    public static void reportSettingsResultsButtonEvent() { Report("reportSettingsResultsButtonEvent"); }
    public static void reportSettingsScreen() { Report("reportSettingsScreen"); }
    public static void reportStoreScreen() { Report("reportStoreScreen"); }
    public static void reportTrophiesScreen() { Report("reportTrophiesScreen"); }
    public static void reportStoreCoinsScreen() { Report("reportStoreCoinsScreen"); }
    public static void reportStoreSkinsScreen() { Report("reportStoreSkinsScreen"); }
    public static void reportStoreUpgradesScreen() { Report("reportStoreUpgradesScreen"); }
    public static void reportStoreDealsScreen() { Report("reportStoreDealsScreen"); }
    public static void reportStoreExitButtonEvent() { Report("reportStoreExitButtonEvent"); }
    public static void reportStoreFromNotEnoughCoins() { Report("reportStoreFromNotEnoughCoins"); }
    public static void reportUnlockPopupScreen() { Report("reportUnlockPopupScreen"); }
    public static void reportVersionScreen() { Report("reportVersionScreen"); }
    public static void reportVersionButtonEvent() { Report("reportVersionButtonEvent"); }
}
