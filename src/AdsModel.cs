/*
 * Shows the video ad object for a coin item; closing hides it, raises OnCloseVideo with that item,
 * then forgets the item.
 */
using UnityEngine;
using System;

public class AdsModel : MonoBehaviour
{
    public GameObject videoAd;

    private CoinsItemModel coinsItemModel;

    public event Action<CoinsItemModel> OnCloseVideo;

    public void OpenVideo(CoinsItemModel coinsItemModel)
    {
        this.coinsItemModel = coinsItemModel;
        videoAd.SetActive(true);
    }

    public void CloseVideo()
    {
        videoAd.SetActive(false);
        if(OnCloseVideo != null)
        {
            OnCloseVideo(coinsItemModel);
        }
        coinsItemModel = null;
    }


}
