/*
 * Chooses which screen is active by calling SetState of the MonoStateMachine base with an
 * AppSessionID, often passing the payload that screen needs. Most screens close back to InGame,
 * while the store sub-menus return to the store top menu. When coins are requested from another
 * screen, requestCoinsOrigin remembers that screen so cancelling, a successful coin purchase or a
 * finished video ad can return there. The origin and purchase responses are recorded only when
 * SetState reports success.
 */
using UnityEngine;
using System;

public class AppSession : MonoStateMachine<AppSessionID, AppSessionState>
{

    /// <summary>
    /// Stays null unless RequestMoreCoins(origin) set it; cleared once a return to it succeeds.
    /// </summary>
    private AppSessionID? requestCoinsOrigin;

    private StoreModel.CoinsPurchaseResponse? purchaseResponse;

    private StoreModel.PromoPurchaseResponse? promoResponse;

    public void OpenSettings()
    {
        GoogleAnalyticsController.reportSettingsScreen();
        SetState(AppSessionID.Settings);
    }

    public void CloseSettings()
    {
        SetState(AppSessionID.InGame);
    }

    public void OpenPromo()
    {
        SetState(AppSessionID.Promo);
    }

    public void ClosePromo()
    {
        SetState(AppSessionID.InGame);
    }

    public void OpenStoreMenu()
    {
        GoogleAnalyticsController.reportStoreScreen();
        SetState(AppSessionID.StoreTopMenu);
    }

    public void CloseStoreMenu()
    {
        SetState(AppSessionID.InGame);
    }

    public void OpenCoinsStore()
    {
        SetState(AppSessionID.CoinsMenu);
    }

    public void CloseCoinsStore()
    {
        OpenStoreMenu();
    }


    public void OpenSkinsStore()
    {
        SetState(AppSessionID.SkinsMenu);
    }

    public void CloseSkinsStore()
    {
        OpenStoreMenu();
    }


    public void OpenUpgradesStore()
    {
        SetState(AppSessionID.UpgradesMenu);
    }

    public void CloseUpgradesStore()
    {
        OpenStoreMenu();
    }

    public void OpenDealsStore()
    {
        SetState(AppSessionID.DealsMenu);
    }

    public void CloseDealsStore()
    {
        OpenStoreMenu();
    }    
    
    public void OpenDealPurchaseResponse(DealsModel.DealPurchaseResponse dealPurchaseResponse)
    {
        SetState(AppSessionID.DealPurchaseResponse, dealPurchaseResponse);
    }

    public void CloseDealPurchaseResponse()
    {
        OpenDealsStore();
    }   

    /// <summary>
    /// Leaves requestCoinsOrigin as it is, so an origin kept from an earlier request still applies.
    /// </summary>
    public void RequestMoreCoins()
    {
        SetState(AppSessionID.CoinsRequest);
    }

    public void RequestMoreCoins(AppSessionID origin)
    {
        if(SetState(AppSessionID.CoinsRequest))
        {
            requestCoinsOrigin = origin;
        }
    }

    /// <summary>
    /// The origin is cleared only if the move back succeeds, so a rejected move can be tried again.
    /// </summary>
    public void CancelCoinsRequest()
    {
        if(requestCoinsOrigin.HasValue)
        {
            if(SetState(requestCoinsOrigin.Value))
            {
                requestCoinsOrigin = null;
            }
        }
        else
        {
            SetState(AppSessionID.InGame);
        }
    }

    public void OpenIAP_Response(StoreModel.CoinsPurchaseResponse purchaseResponse)
    {
        if(SetState(AppSessionID.IAPResponse, purchaseResponse))
        {
            this.purchaseResponse = purchaseResponse;
        }
    }

    public void OpenIAP_Response(StoreModel.PromoPurchaseResponse promoResponse)
    {
        if(SetState(AppSessionID.PromoResponse, promoResponse))
        {
            this.promoResponse = promoResponse;
        }
    }

    public void CloseIAP_Response()
    {
        // Reading Value of an empty nullable throws InvalidOperationException, which the catch
        // turns into opening the coins store; for example with no origin and no stored promo
        // response, promoResponse.Value throws and the coins store opens.
        try 
        {
            // Only a coins response with code 1 returns to the origin screen; any other code falls
            // through to the promo check.
            if (requestCoinsOrigin.HasValue && purchaseResponse.Value.code == 1)
            {
                if (SetState(requestCoinsOrigin.Value))
                {
                    requestCoinsOrigin = null;
                    purchaseResponse = null;
                }
            }
            else if (promoResponse.Value.code == 1)
            {
                
                // Unlike the coins path, state here is cleared without checking SetState's result.
                SetState(AppSessionID.InGame);
                requestCoinsOrigin = null;
                promoResponse = null;
            }
            else
            {
                OpenCoinsStore();
            }
        }
        catch (Exception)
        {
            OpenCoinsStore();

        }
    }

    public void OpenVideoAd(CoinsItemModel coinsItemModel)
    {
        SetState(AppSessionID.VideoAd, coinsItemModel);
    }

    public void OpenVideoAdResponse(CoinsItemModel coinsItemModel)
    {
        SetState(AppSessionID.VideoAdResponse, coinsItemModel);
    }

    public void CloseVideoAdResponse()
    {
        // Same return path as a cancelled request, and it also drops any stored coins purchase
        // response.
        if(requestCoinsOrigin.HasValue)
        {
            if(SetState(requestCoinsOrigin.Value))
            {
                requestCoinsOrigin = null;
                purchaseResponse = null;
            }
        }
        else
        {
            OpenCoinsStore();
        }
    }

    public void OpenPermanentPurchaseResponse(StoreModel.PermanentPurchaseResponse permanentPurchaseResponse)
    {
        SetState(AppSessionID.PermanentPurchaseResponse, permanentPurchaseResponse);
    }

    public void ClosePermanentPurchaseResponse(bool permanentSuccessHack)
    {
        // true goes back to InGame; false reopens the unlock request screen.
        if(permanentSuccessHack)
        {
            SetState(AppSessionID.InGame);
        }
        else
        {
            SetState(AppSessionID.RequestingUnlock);

        }
    }

    public void OpenAchievements()
    {
        GoogleAnalyticsController.reportTrophiesScreen();
        SetState(AppSessionID.Achievements);
    }

    public void CloseAchievements()
    {
        SetState(AppSessionID.InGame);
    }

    public bool CheckLivesOrStartLivesMenu(AppVars appVars)
    {
        // Play is blocked only when no lives remain and the game is not unlocked; the unlock
        // request screen opens and false is returned.
        if(appVars.Lives == 0 && !appVars.IsUnlocked)
        {
            SetState(AppSessionID.RequestingUnlock);
            return false;
        }

        return true;
    } 
    
    public void CloseLivesMenu()
    {
        SetState(AppSessionID.InGame);
    }

    public void OpenMoreGames()
    {
        SetState(AppSessionID.MoreGames);
    } 
    
    public void CloseMoreGames()
    {
        SetState(AppSessionID.InGame);
    }
}
