using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The deals store: shows the selected deal's image, offer and price, and buys that deal.
/// </summary>
public class DealsUIController : MonoBehaviour
{
    public Image DealImage;
    public Text offerText;
    public Text priceText;

    AppModel appModel;

    void Awake()
    {
        appModel = MonoSingleton<AppModel>.Get();
    }

    void OnEnable()
    {
        DealsModel.DealModel deal = appModel.dealsModel.GetDeal(GlobalVars.Instance.DealsSelection);
        if (deal.DealsImage != null)
        {
            DealImage.sprite = Sprite.Create(deal.DealsImage, new Rect(0, 0, deal.DealsImage.width, deal.DealsImage.height), new Vector2(0, 0));
        }
        offerText.text = deal.GetOfferText();
        priceText.text = deal.price;
    }

    public void OnBuyButtonClick()
    {
        appModel.dealsModel.PurchaseDeal(appModel.dealsModel.GetDeal(GlobalVars.Instance.DealsSelection).sku);
    }
}
