/*
 * Connects AdsModel to AppSession: entering the VideoAd state opens the video for the coin item
 * passed as the first state argument, and closing the video reports back through
 * OpenVideoAdResponse.
 */
using UnityEngine;
using System;

public class AdsModelController : MonoBehaviour
{
    public AppSession appSession;

    private AdsModel adsModel;

    private void Awake()
    {
        adsModel = GetComponent<AdsModel>();
        if (appSession == null)
            throw new InvalidOperationException("appSession can not be null. It must be assigned in the inspector.");

        appSession.OnStateStart += AppSession_OnStateStart;
        adsModel.OnCloseVideo += appSession.OpenVideoAdResponse;

    }

    private void OnDestroy()
    {
        // Removes both subscriptions so the session keeps no handler of this object after
        // destruction.
        appSession.OnStateStart -= AppSession_OnStateStart;
        adsModel.OnCloseVideo -= appSession.OpenVideoAdResponse;
    }

    private void AppSession_OnStateStart(AppSessionID id, params object[] args)
    {
        if (id == AppSessionID.VideoAd)
        {
            adsModel.OpenVideo((CoinsItemModel) args[0]);
        }
    }
}
