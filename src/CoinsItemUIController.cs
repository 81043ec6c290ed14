/*
 * Shows the coin pack at CoinsIndex in the store model each time the object is enabled, and buys
 * that pack on click. The price text comes from UnityIAPController by sku.
 */
using UnityEngine;

using UnityEngine.UI;

public class CoinsItemUIController : MonoBehaviour 
{
  public Text priceText;
  public Text coinsText;
  public Text percentOffText;

  public int CoinsIndex;

  private string sku;
  private string name;

  void OnEnable()
  {
    CoinsItemModel model = MonoSingleton<StoreModel>.Get().coinsItemsModels[CoinsIndex];
    AttachModel(model);
  }
  
  void AttachModel(CoinsItemModel model)
  {
    // A percentOff of 20 shows "+20%"; zero or less leaves the text empty.
    if(model.percentOff > 0)
    {
      percentOffText.text = "+" + model.percentOff.ToString() + "%";
    }
    else
    {
      percentOffText.text = string.Empty;
    }

    coinsText.text = model.coinsAmount.ToString("N0");
    priceText.text = UnityIAPController.GetPriceText(model.coinsSku);

    // A price without a dollar sign gets one in front, for example "0.99" becomes "$0.99".
    if(!priceText.text.Contains("$"))
    {
      priceText.text = priceText.text.Insert(0,"$");
    }

    sku = model.coinsSku;
    name = model.name;
  }

  public void OnClick()
  {
    MonoSingleton<StoreModel>.Get().PurchaseCoins(sku,name,CoinsIndex);
  }
}
