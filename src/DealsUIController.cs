using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The deals store: shows the selected deal's image, offer, price and time left, and buys that deal. On showing, the
/// selection moves on one deal for each period passed (NumberOfDealSkips) and one after a paid deal (GoToNextDeal).
/// </summary>
public class DealsUIController : MonoBehaviour
{
    public Image DealImage;
    public Text offerText;
    public Text priceText;
    public Text timeLeftText;

    AppModel appModel;

    void Awake()
    {
        appModel = MonoSingleton<AppModel>.Get();
    }

    void OnEnable()
    {
        GlobalVars vars = GlobalVars.Instance;
        List<DealsModel.DealModel> deals = appModel.dealsModel.deals;
        int moves = vars.NumberOfDealSkips + (vars.GoToNextDeal ? 1 : 0);
        for (int i = 0; i < moves; i++)
        {
            // Deals marked SkipThisDeal are passed over, wrapping around the list.
            int next = vars.DealsSelection;
            do
            {
                next = (next + 1) % deals.Count;
            } while (deals[next].SkipThisDeal && next != vars.DealsSelection);
            vars.DealsSelection = next;
        }
        if (vars.NumberOfDealSkips > 0)
        {
            vars.ResetDealTime();
        }
        if (moves > 0)
        {
            vars.GoToNextDeal = false;
            vars.NumberOfDealSkips = 0;
            vars.SaveData();
        }

        DealsModel.DealModel deal = appModel.dealsModel.GetDeal(GlobalVars.Instance.DealsSelection);
        if (deal.DealsImage != null)
        {
            DealImage.sprite = Sprite.Create(deal.DealsImage, new Rect(0, 0, deal.DealsImage.width, deal.DealsImage.height), new Vector2(0, 0));
        }
        offerText.text = deal.GetOfferText();
        priceText.text = deal.price;
    }

    void Update()
    {
        timeLeftText.text = GlobalVars.Instance.GetTimeLeftString(GlobalVars.Instance.getDealSecondsLeft());
    }

    public void OnBuyButtonClick()
    {
        appModel.dealsModel.PurchaseDeal(appModel.dealsModel.GetDeal(GlobalVars.Instance.DealsSelection).sku);
    }
}
