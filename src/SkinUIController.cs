/*
 * Binds one store skin entry, chosen by ID from the store model's skin list, to its UI. Awake
 * fills in the name, description and price, the model's purchased and selected events redraw the
 * badges, and a click tries to buy the skin or selects it if already owned.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

using System;
public class SkinUIController : MonoBehaviour, ISelectHandler
{
    public Text nameText;
    public Text descriptionText;
    public Image coinImage;
    public Text priceText;
	public Text checkText;
	public Text selectText;

    public int ID;
	private StoreSkinModel model;

	void Awake()
	{
        model = MonoSingleton<AppModel>.Get().storeModel.storeSkinModels[ID];
		model.OnPurchasedChange += Model_OnPurchasedChange;
		model.OnSelectedChange += Model_OnSelectedChange;

		nameText.text = model.name;
		descriptionText.text = model.description;

		// The price comes from GlobalVars.skins when it has an entry for this ID; int.Parse throws
		// on a non-numeric price string.
		if (ID < GlobalVars.Instance.skins.Count)
        {
            model.priceInCoins = int.Parse(GlobalVars.Instance.skins[ID].price);
        }
		priceText.text = model.priceInCoins.ToString("N0");
    }

    void Start()
    {
        UpdateUI();
    }
    void OnDestroy()
    {
        model.OnPurchasedChange -= Model_OnPurchasedChange;
        model.OnSelectedChange -= Model_OnSelectedChange;
    }
    void Model_OnPurchasedChange(bool value)
    {
        UpdateUI();
    }

    void Model_OnSelectedChange(bool value)
    {
        UpdateUI();
    }

    /// <summary>
    /// Three display states: not purchased shows the price and coin; purchased and selected shows
    /// the check; purchased but not selected shows select.
    /// </summary>
    void UpdateUI()
    {
        priceText.gameObject.SetActive(!model.Purchased);
        coinImage.gameObject.SetActive(!model.Purchased);
        checkText.gameObject.SetActive(model.Purchased && model.Selected);
        selectText.gameObject.SetActive(model.Purchased && !model.Selected);
    }

    public void OnClick()
    {
        AppModel app = MonoSingleton<AppModel>.Get();
		switch (app.appVars.PurchaseStoreItem(model))
        {
			case StoreItemPurchaseResult.Successful:
                app.storeModel.PurchaseSkin(model);
                app.storeModel.SelectSkin(model);
                break;
            case StoreItemPurchaseResult.AlreadyPurchased:
                app.storeModel.SelectSkin(model);
                break;
			case StoreItemPurchaseResult.NotEnoughCoins:
				app.appSession.RequestMoreCoins(AppSessionID.SkinsMenu);
                GoogleAnalyticsController.reportNotEnoughCoins("Skins");
                break;
		}
    }
    /// <summary>
    /// Reports the selected entry's local position so the store list can scroll to it.
    /// </summary>
    public void OnSelect(BaseEventData eventData)
    {
        GlobalVars.Instance.OnStoreScrollTrigger(gameObject, transform.localPosition);
    }
}
