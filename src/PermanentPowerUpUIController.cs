/*
 * Drives one store row for a permanent power-up chosen by id. Awake looks up the matching model in
 * the store model and subscribes to its purchase changes, which OnDestroy undoes. Start fills in
 * the name, description and price. UpdatePurchased switches between the check mark and the
 * price/coin icon. OnClick buys with real money through the store model, or with coins through the
 * app vars.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using AdvancedInspector;

[AdvancedInspector]
public class PermanentPowerUpUIController : MonoBehaviour
{
    public Text nameText;
    public Text descriptionText;
    public Text priceText;
    public Text checkText;
    public Image coinImage;


    /// <summary>
    /// The inspector draws id as a choice from GetIDOptions, so it should be one of the store
    /// model's permanent power-up ids.
    /// </summary>
    [Restrict("GetIDOptions")]
    public string id;

    AppModel appModel;
    PermanentPowerUpModel model;


	List<string> GetIDOptions() {
		if (GetAppModel() != null) {
            return GetAppModel().storeModel.GetPermanentPowerUpIDs();
		}
		// An empty list is returned when no AppModel exists in the scene, such as when editing a
		// scene without one.
		return new List<string> ();
	}


	/// <summary>
	/// Caches the first result. In play mode it uses the singleton, and in the editor it searches
	/// the loaded scene instead.
	/// </summary>
	AppModel GetAppModel() 
	{
		if (appModel == null)
		{
			if (Application.isPlaying)
			{
				appModel = MonoSingleton<AppModel>.Get();
			}
			else
			{
				appModel = FindObjectOfType<AppModel>();
			}
		}
		return appModel;
	}

	void Awake()
    {
        model = GetAppModel().storeModel.GetPermanentPowerUp(id);
        model.OnPurchasedChange += Model_OnPurchasedChange;
    }

    void Start()
    {
        nameText.text = model.name;
        descriptionText.text = model.description;

        if (model.useRealMoney)
        {
            // "C" formats as currency in the current culture. "N0" drops decimals and adds group
            // separators, so 1500 becomes "1,500" under en-US.
            priceText.text = model.priceRealMoney.ToString("C");
        }
        else
        {
            priceText.text = model.priceInCoins.ToString("N0");
        }

        UpdatePurchased();
    }

    void OnDestroy()
    {
        model.OnPurchasedChange -= Model_OnPurchasedChange;
    }

    void Model_OnPurchasedChange(bool obj)
    {
        UpdatePurchased();
    }

    void UpdatePurchased()
    {
        if (checkText != null)
        {
            checkText.gameObject.SetActive(model.Purchased);
        }

        if (priceText != null)
        {
            priceText.gameObject.SetActive(!model.Purchased);
        }

        if (coinImage != null)
        {
            coinImage.gameObject.SetActive(!model.Purchased);
        }

    }

    public void OnClick()
    {
        if (model.useRealMoney)
        {
            // The real-money path asks the store model directly whether the item is bought and
            // does nothing if it already is.
            if (!appModel.storeModel.GetPermanentPowerUp(id).Purchased)
            {
                appModel.storeModel.PurchasePermanentPowerUpRealMoney(id);
            }
        }
        else
        {
            // The coin path lets the app vars check and charge coins first. The store model only
            // marks the power-up purchased on Successful, while NotEnoughCoins opens the
            // more-coins request from the upgrades menu.
            StoreItemPurchaseResult storeResult = appModel.appVars.PurchaseStoreItem(model);

			switch (storeResult)
            {
                case StoreItemPurchaseResult.AlreadyPurchased:
                    break;
                case StoreItemPurchaseResult.Successful:                                        
                    appModel.storeModel.PurchasePermanentPowerUp(id);
                    break;
                case StoreItemPurchaseResult.NotEnoughCoins:
					appModel.appSession.RequestMoreCoins(AppSessionID.UpgradesMenu);
                    GoogleAnalyticsController.reportNotEnoughCoins("Powerups");
                    break;
            }
        }
    }
}
