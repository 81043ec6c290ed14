/*
 * Drives Home's store flows by clicking through paths, and checks the AppSession state, the bank
 * and the store models after each step. Paid switches the billing controller to answer as paid for
 * just the commands it runs, so unpaid answers are the default. Several tests relaunch Home in the
 * same folder to check what was saved. Two of them write PlayerPrefs timestamps before that
 * relaunch to test lives and deals that advance with elapsed time.
 */
using System;
using UnityEngine;
using Xunit;
using static GameRun;

// Store, purchases and lives from Home after the start-up: coin purchases, the billing stand-in's answers, lives.
public class StoreTests
{
    /// <summary>
    /// Skin tiles are numbered, and tests append the index, so Skin1 pairs with storeSkinModels[1].
    /// </summary>
    const string Skins = "AppCanvas/SkinsStore/ScrollView/Content/Skin";

    /// <summary>
    /// These are looked up again on each read because LaunchHome rebuilds the scene, and a kept
    /// reference would point at the old object.
    /// </summary>
    static AppVars Vars
    {
        get { return GameRun.Get<AppVars>("AppModel/AppVars"); }
    }

    static StoreModel Store
    {
        get { return GameRun.Get<StoreModel>("AppModel/StoreModel"); }
    }

    static AppSessionID State
    {
        get { return GameRun.Get<AppSession>("AppModel/AppSession").CurrentState; }
    }

    // The billing stand-in answers paid while the commands run.
    static void Paid(params string[] commands)
    {
        // Reset in finally, so an exception inside the commands cannot leave later commands or
        // tests paying.
        UnityIAPController.Instance.SetPaidForTests(true);
        try
        {
            GameRun.Do(commands);
        }
        finally
        {
            UnityIAPController.Instance.SetPaidForTests(false);
        }
    }

    static string Text(string path)
    {
        return GameRun.Get<UnityEngine.UI.Text>(path).text;
    }

    [Fact]
    public void PromoFreeCoinsFillTheBankOnceAndStay()
    {
        LaunchHome();
        GameRun.Do("click MainMenu/PromoButton", "wait 1", "click AppCanvas/Promo/PromoButton", "wait 1");
        // The free-coins promo fills the empty bank with 5000 and hides its button, and the
        // relaunch shows that both are saved.
        Assert.Equal(5000, Vars.BankCoins);
        Assert.Equal(AppSessionID.InGame, State);
        Assert.False(GameRun.Find("MainMenu/PromoButton").activeSelf);

        LaunchHome(newFolder: false);
        Assert.Equal(5000, Vars.BankCoins);
        Assert.False(GameRun.Find("MainMenu/PromoButton").activeSelf);
    }

    [Fact]
    public void APaidPromoPurchaseCreditsItsCoinsOnce()
    {
        LaunchHome();
        // Switching the promo to a purchase sends the same button through billing.
        GlobalVars.Instance.Promo.PromoAction = "BuyCoins";
        GameRun.Do("click MainMenu/PromoButton", "wait 1");
        Paid("click AppCanvas/Promo/PromoButton", "wait 1");
        Assert.Equal(5000, Vars.BankCoins);
        Assert.Equal(AppSessionID.PromoResponse, State);
        Assert.Equal("You purchased 5000 coins successfully!", Text("AppCanvas/IAPResponse/MessageText"));
        GameRun.Do("click AppCanvas/IAPResponse/OkButton", "wait 1");
        Assert.Equal(AppSessionID.InGame, State);
    }

    [Fact]
    public void UpgradeLevelsAreBoughtWithCoinsUpToTheLastAndTheDoublerTileSellsADoubler()
    {
        LaunchHome();
        const string Freezer = "AppCanvas/UpgradesStore/FreezerItem";
        GameRun.Do("call AppModel/AppVars AppVars.DepositCoins 300", "click MainMenu/StoreButton", "click AppCanvas/Store/UpgradesButton",
            "wait 1", "click " + Freezer, "wait 1");
        Assert.Equal(1, Store.GetUpgradablePowerUp("Freezer").UpgradeLevel);
        // With 300 deposited and 50 left, the first Freezer level cost 250, and the next is priced
        // 500.
        Assert.Equal(50, Vars.BankCoins);
        Assert.Equal("Level 2/5", Text(Freezer + "/LevelText"));
        Assert.Equal("500", Text(Freezer + "/PriceText"));

        // Short of coins: the coins request, which cancels back to the upgrades.
        GameRun.Do("click " + Freezer, "wait 1");
        // With 50 coins the 500 price is out of reach.
        Assert.Equal(AppSessionID.CoinsRequest, State);
        GameRun.Do("click AppCanvas/CoinsRequest/CancelButton", "wait 1");
        Assert.Equal(AppSessionID.UpgradesMenu, State);

        // The last level shows as bought and is not sold again.
        GameRun.Do("call AppModel/AppVars AppVars.DepositCoins 5000", "click " + Freezer, "click " + Freezer, "click " + Freezer,
            "click " + Freezer, "wait 1");
        Assert.True(Store.GetUpgradablePowerUp("Freezer").IsFinal);
        // The bank held 5050 before the four clicks and 1550 after, so the last four levels cost
        // 3500 together.
        Assert.Equal(1550, Vars.BankCoins);
        Assert.True(GameRun.Find(Freezer + "/CheckText").activeSelf);
        Assert.False(GameRun.Find(Freezer + "/PriceText").activeSelf);

        GameRun.Do("click AppCanvas/UpgradesStore/DoublerItem", "wait 1");
        // The doubler tile adds one doubler to the consumables.
        Assert.Equal(1, Store.GetConsumablePowerUp("CoinsDoubler").AvailableQuantity);
    }

    [Fact]
    public void SkinBoughtWithCoinsIsSelectedPlaysItsMusicAndStaysAfterARestart()
    {
        LaunchHome();
        GameRun.Do("call AppModel/AppVars AppVars.DepositCoins 3000", "click MainMenu/StoreButton", "click AppCanvas/Store/SkinsButton",
            "click " + Skins + "1", "wait 1");
        Assert.True(Store.storeSkinModels[1].Purchased);
        Assert.Same(Store.storeSkinModels[1], Store.SelectedSkinModel);
        // With 3000 deposited and 500 left, skin 1 cost 2500.
        Assert.Equal(500, Vars.BankCoins);
        // Selecting the skin switches the background music to its track, index 1.
        Assert.True(GameRun.Get<BackgroundMusic>("AppModel/BackgroundMusic").tracks[1].isPlaying);

        // Already purchased: selected again, nothing paid.
        GameRun.Do("click " + Skins + "0", "click " + Skins + "1", "wait 1");
        // Selecting skin 0 and then skin 1 again leaves the bank at 500, because an owned skin is
        // not charged.
        Assert.Equal(500, Vars.BankCoins);

        LaunchHome(newFolder: false);
        Assert.True(Store.storeSkinModels[1].Purchased);
        Assert.True(Store.storeSkinModels[1].Selected);
        Assert.Equal(500, Vars.BankCoins);
    }

    [Fact]
    public void NotEnoughCoinsOpensTheCoinsRequestWhichReturnsToTheSkins()
    {
        LaunchHome();
        // Skin 4 costs more than the empty bank holds.
        GameRun.Do("click MainMenu/StoreButton", "click AppCanvas/Store/SkinsButton", "click " + Skins + "4", "wait 1");
        Assert.Equal(AppSessionID.CoinsRequest, State);
        GameRun.Do("click AppCanvas/CoinsRequest/CancelButton", "wait 1");
        Assert.Equal(AppSessionID.SkinsMenu, State);

        // Through the coins store: a paid pack is deposited and its response closes back to the skins.
        GameRun.Do("click " + Skins + "4", "click AppCanvas/CoinsRequest/BuyCoinsButton", "wait 1");
        // Pack 4, paid, deposits 40000 into the empty bank.
        Paid("click AppCanvas/CoinsStore/CoinsItem4", "wait 1");
        Assert.Equal(AppSessionID.IAPResponse, State);
        GameRun.Do("click AppCanvas/IAPResponse/OkButton", "wait 1");
        Assert.Equal(AppSessionID.SkinsMenu, State);
        Assert.Equal(40000, Vars.BankCoins);
    }

    [Fact]
    public void UnpaidCoinPackAndDealEndInTheirResponseAndCloseBack()
    {
        LaunchHome();
        GameRun.Do("click MainMenu/StoreButton", "click AppCanvas/Store/CoinsButton", "click AppCanvas/CoinsStore/CoinsItem0", "wait 1");
        Assert.Equal(AppSessionID.IAPResponse, State);
        // Under the default unpaid answer, billing reports purchases as unavailable.
        Assert.Equal("In-App purchases not available at this time. Please try later.", Text("AppCanvas/IAPResponse/MessageText"));
        GameRun.Do("click AppCanvas/IAPResponse/OkButton", "wait 1");
        Assert.Equal(AppSessionID.CoinsMenu, State);

        // The selected deal shows its offer and price.
        GameRun.Do("click AppCanvas/CoinsStore/CloseButton", "click AppCanvas/Store/DealsButton", "wait 1");
        Assert.Equal("+ Ninja\n+ 5,000 Coins", Text("AppCanvas/DealsStore/OfferText"));
        Assert.Equal("$1.99", Text("AppCanvas/DealsStore/PriceText"));
        GameRun.Do("click AppCanvas/DealsStore/BuyButton", "wait 1");
        Assert.Equal(AppSessionID.DealPurchaseResponse, State);
        GameRun.Do("click AppCanvas/DealResponse/OkButton", "wait 1");
        Assert.Equal(AppSessionID.DealsMenu, State);
        // The unpaid deal grants nothing: no coins, no skin, and no move to the next deal.
        Assert.Equal(0, Vars.BankCoins);
        Assert.False(Store.storeSkinModels[1].Purchased);
        Assert.False(GlobalVars.Instance.GoToNextDeal);
    }

    [Fact]
    public void PaidUnlockDoublerAndDealAreGrantedAndTheVideoPaysItsPack()
    {
        LaunchHome();
        // With no lives, Play opens the unlock request instead of the game.
        Vars.Lives = 0;
        GameRun.Do("click MainMenu/PlayButton", "wait 1");
        Paid("click AppCanvas/UnlockRequest/UnlockItem", "wait 1");
        Assert.Equal(AppSessionID.PermanentPurchaseResponse, State);
        Assert.True(Vars.IsUnlocked);
        GameRun.Do("click AppCanvas/PermanentResponse/OkButton", "click MainMenu/StoreButton", "click AppCanvas/Store/UpgradesButton");
        Paid("click AppCanvas/UpgradesStore/CoinsDoublerItem", "wait 1");
        Assert.Equal(1, GlobalVars.Instance.CoinDoublerUnlocked);
        Assert.Equal("You purchased Coins Doubler successfully!", GameRun.Get<UnityEngine.UI.Text>("AppCanvas/PermanentResponse/MessageText").text);
        // A purchase made closes its response to the main menu.
        GameRun.Do("click AppCanvas/PermanentResponse/OkButton", "wait 1");
        Assert.Equal(AppSessionID.InGame, State);

        // The selected deal (Ninja Deal): its skin and coins, and the next deal is due.
        GameRun.Do("click MainMenu/StoreButton", "click AppCanvas/Store/DealsButton");
        Paid("click AppCanvas/DealsStore/BuyButton", "wait 1");
        Assert.True(Store.storeSkinModels[1].Purchased);
        Assert.Equal(5000, Vars.BankCoins);
        // GoToNextDeal is set at purchase; the deal selection moves only when the response's OK is
        // clicked.
        Assert.True(GlobalVars.Instance.GoToNextDeal);

        GameRun.Do("click AppCanvas/DealResponse/OkButton", "click AppCanvas/DealsStore/CloseButton", "click AppCanvas/Store/CoinsButton",
            "click AppCanvas/CoinsStore/CoinsItem5", "wait 1", "click AppCanvas/VideoAd/CloseButton", "wait 1");
        // Closing the video ad pays pack 5's 250 coins, taking the bank from 5000 to 5250.
        Assert.Equal(5250, Vars.BankCoins);
        GameRun.Do("click AppCanvas/VideoAdResponse/OkButton", "wait 1");
        Assert.Equal(AppSessionID.CoinsMenu, State);

        LaunchHome(newFolder: false);
        Assert.True(Vars.IsUnlocked);
        Assert.True(Store.GetPermanentPowerUp("PermanentCoinsDoubler").Purchased);
        Assert.Equal(5250, Vars.BankCoins);
    }

    [Fact]
    public void NoLivesAskForTheUnlockAndRechargeRefillsThem()
    {
        LaunchHome();
        Vars.Lives = 0;
        GameRun.Do("call AppModel/AppVars AppVars.DepositCoins 600", "click MainMenu/PlayButton", "wait 1");
        Assert.Equal(AppSessionID.RequestingUnlock, State);
        // The unlock request opens over Home without any scene change.
        Assert.Equal("Home", Engine.ActiveScene);

        GameRun.Do("click AppCanvas/UnlockRequest/RechargeItem", "wait 1");
        Assert.Equal(5, Vars.Lives);
        // With 600 deposited and 100 left, the recharge cost 500 and refilled lives to 5.
        Assert.Equal(100, Vars.BankCoins);
        Assert.Equal(AppSessionID.InGame, State);
    }

    [Fact]
    public void LivesRefillByTheTimeElapsedSinceTheLastLaunch()
    {
        LaunchHome();
        Vars.Lives = 1;
        // 25 minutes ago at 10 minutes a life: two lives.
        PlayerPrefs.SetString("lastLoginString", DateTime.Now.AddMinutes(-25).ToString("G"));

        LaunchHome(newFolder: false);
        // 25 / 10 gives 2.5 lives, of which only the 2 whole ones are added: 1 + 2 = 3.
        Assert.Equal(3, Vars.Lives);
    }

    [Fact]
    public void APaidDealMovesTheSelectionOnPassingOverSkippedDeals()
    {
        LaunchHome();
        // With deal 1 skipped, the move after the $1.99 deal goes straight to the $4.99 one.
        GameRun.Get<DealsModel>("AppModel/DealsModel").deals[1].SkipThisDeal = true;
        GameRun.Do("click MainMenu/StoreButton", "click AppCanvas/Store/DealsButton");
        Paid("click AppCanvas/DealsStore/BuyButton", "wait 1");
        GameRun.Do("click AppCanvas/DealResponse/OkButton", "wait 1");
        Assert.Equal(AppSessionID.DealsMenu, State);
        Assert.Equal("$4.99", Text("AppCanvas/DealsStore/PriceText"));
        // The flag is cleared once OK has moved the selection.
        Assert.False(GlobalVars.Instance.GoToNextDeal);

        // Past the last deal the selection wraps around to the first.
        Paid("click AppCanvas/DealsStore/BuyButton", "wait 1");
        GameRun.Do("click AppCanvas/DealResponse/OkButton", "wait 1");
        // After the $4.99 deal the selection wraps back to the $1.99 deal.
        Assert.Equal("$1.99", Text("AppCanvas/DealsStore/PriceText"));
    }

    [Fact]
    public void DealPeriodsPassedSinceTheLastLaunchMoveTheDealAndRestartItsTime()
    {
        LaunchHome();
        // Nine hours ago at eight hours a deal: one period.
        PlayerPrefs.SetString("lastDealString", DateTime.Now.AddHours(-9).ToString("G"));

        LaunchHome(newFolder: false);
        GameRun.Do("click MainMenu/StoreButton", "click AppCanvas/Store/DealsButton", "wait 1");
        // One 8 h period has passed since the saved time, so the $1.99 deal has given way to the
        // $2.99 one.
        Assert.Equal("$2.99", Text("AppCanvas/DealsStore/PriceText"));
        // The new period starts at launch, so the time left reads 08:00:00 or a few seconds less.
        Assert.Matches(@"^(08:00:00|07:59:\d\d)$", Text("AppCanvas/DealsStore/TimeLeftText"));

        // The new selection and period are kept.
        LaunchHome(newFolder: false);
        GameRun.Do("click MainMenu/StoreButton", "click AppCanvas/Store/DealsButton", "wait 1");
        Assert.Equal("$2.99", Text("AppCanvas/DealsStore/PriceText"));
    }
}
