/*
 * Forwards store and deals results to AppSession: each purchase response event starts a coroutine
 * that waits a short real-time delay and then opens the matching response screen, while video ad
 * requests go straight to OpenVideoAd. All subscriptions are made in Awake and removed in
 * OnDestroy.
 */
using UnityEngine;
using System.Collections;
using System;

[RequireComponent(typeof(AppSession))]
public class AppSessionController : MonoBehaviour
{
    public StoreModel storeModel;

    public DealsModel dealsModel;

    private AppSession appSession;

    private void Awake()
    {
        appSession = GetComponent<AppSession>();

        // Only storeModel is checked here; dealsModel is subscribed below as well, so it must also
        // be assigned.
        if (storeModel == null)
            throw new InvalidOperationException("storeModel can not be null. It must be assigned in the inspector.");

        storeModel.OnPermanentPowerUpPurchaseResponse += StoreModel_OnPermanentPowerUpPurchaseResponse;
        storeModel.OnPurchaseCoinsResponse += StoreModel_OnPurchaseCoinsResponse;
        storeModel.OnPurchasePromoResponse += StoreModel_OnPurchasePromoResponse;
        storeModel.OnRequestVideoAd += appSession.OpenVideoAd;

        dealsModel.OnDealPurchaseResponse += DealsModel_OnDealPurchaseResponse;
    }

    private void OnDestroy()
    {
        storeModel.OnPermanentPowerUpPurchaseResponse -= StoreModel_OnPermanentPowerUpPurchaseResponse;
        storeModel.OnPurchaseCoinsResponse -= StoreModel_OnPurchaseCoinsResponse;
        storeModel.OnPurchasePromoResponse -= StoreModel_OnPurchasePromoResponse;
        storeModel.OnRequestVideoAd -= appSession.OpenVideoAd;

        dealsModel.OnDealPurchaseResponse -= DealsModel_OnDealPurchaseResponse;
    }

    private void StoreModel_OnPermanentPowerUpPurchaseResponse(StoreModel.PermanentPurchaseResponse response)
    {
        StartCoroutine(_ScheduleOpenPermanentPurchaseResponse(response));
    }

    private IEnumerator _ScheduleOpenPermanentPurchaseResponse(StoreModel.PermanentPurchaseResponse response)
    {
        // WaitForSecondsRealtime ignores Time.timeScale, so the delay still elapses while the game
        // is paused with a zero time scale.
        yield return new WaitForSecondsRealtime(.3f);
        appSession.OpenPermanentPurchaseResponse(response);
    }

    private void StoreModel_OnPurchaseCoinsResponse(StoreModel.CoinsPurchaseResponse response)
    {
        StartCoroutine(_ScheduleOpenIAP_Response(response));
    }

    private IEnumerator _ScheduleOpenIAP_Response(StoreModel.CoinsPurchaseResponse purchaseResponse)
    {
        yield return new WaitForSecondsRealtime(.3f);
        appSession.OpenIAP_Response(purchaseResponse);
    }

    private void StoreModel_OnPurchasePromoResponse(StoreModel.PromoPurchaseResponse response)
    {
        // Calls the overload of _ScheduleOpenIAP_Response chosen by the promo argument type.
        StartCoroutine(_ScheduleOpenIAP_Response(response));
    }

    private IEnumerator _ScheduleOpenIAP_Response(StoreModel.PromoPurchaseResponse purchaseResponse)
    {
        yield return new WaitForSecondsRealtime(.3f);
        appSession.OpenIAP_Response(purchaseResponse);
    }

    private void DealsModel_OnDealPurchaseResponse(DealsModel.DealPurchaseResponse dealPurchaseResponse)
    {
        StartCoroutine(_ScheduleOpenDealResponse(dealPurchaseResponse));
    }

    private IEnumerator _ScheduleOpenDealResponse(DealsModel.DealPurchaseResponse dealPurchaseResponse)
    {
        // Deal responses wait 0.2 seconds instead of the 0.3 used for the store responses.
        yield return new WaitForSecondsRealtime(.2f);
        appSession.OpenDealPurchaseResponse(dealPurchaseResponse);
    }
}
