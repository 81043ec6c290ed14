/*
 * Shows the configurable promo popup. OnEnable sizes, places and labels PromoButton from
 * GlobalVars.Instance.Promo and sets the image when one is provided. On Fire TV it flags the promo
 * as displayed and selects the button a frame later. A click runs the promo's action string.
 * OnPromoClose clears the flag, closes the promo through the app session and restores button
 * selection and back-button state.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.EventSystems;
using System.Collections.Generic;
using UnityEngine.UI;

public class PromoController : MonoBehaviour {
    public Button PromoButton;
	public Text PromoButtonText;
    public Image PromoImage;
    AppModel appModel;

    void Awake ()
    {
        appModel = MonoSingleton<AppModel>.Get();

    }

    void OnDestroy()
    {
    }

    void OnEnable()
    {
        RectTransform t = PromoButton.GetComponent<RectTransform>();
        // Width, height and anchored position all come from the promo settings, and they are
        // reapplied on each enable.
        t.sizeDelta = new Vector2(GlobalVars.Instance.Promo.PromoButtonWidth, GlobalVars.Instance.Promo.PromoButtonHeight);
        t.anchoredPosition = new Vector2(GlobalVars.Instance.Promo.PromoButtonX, GlobalVars.Instance.Promo.PromoButtonY);
		PromoButtonText.text = GlobalVars.Instance.Promo.PromoButtonText;

        // With no promo texture, PromoImage keeps whatever sprite it already had.
        if (GlobalVars.Instance.Promo.PromoImage != null)
        {
            PromoImage.sprite = Sprite.Create(GlobalVars.Instance.Promo.PromoImage, new Rect(0, 0, GlobalVars.Instance.Promo.PromoImage.width, GlobalVars.Instance.Promo.PromoImage.height), new Vector2(0, 0));

        }
		if (GlobalVars.Instance.FIRETV)
		{
			GlobalVars.Instance.PromoDisplayed = true;
			StartCoroutine(SelectButtonLater());
		}


    }

	IEnumerator SelectButtonLater()
	{
		yield return null; // wait for end of frame

		EventSystem.current.SetSelectedGameObject(null);
			Debug.Log("Buttondebug promo reset");
		EventSystem.current.SetSelectedGameObject(PromoButton.gameObject);
	}

	void PersistentVars_OnTotalCoinsChange(int value)
    {
    }

    /// <summary>
    /// PromoAction picks the behavior. "BuyCoins" starts a purchase of PromoSKU. "FreeCoins" grants
    /// coins at once. Each store value opens that store with the back state set to Store and the
    /// previous state set to MainMenu. Any other string does nothing, but it is still reported
    /// after the switch.
    /// </summary>
    public void OnPromoButtonClicked()
    {
        Debug.Log("PromoAction" + GlobalVars.Instance.Promo.PromoAction);
        switch (GlobalVars.Instance.Promo.PromoAction)
        {
            case "BuyCoins":
                GoogleAnalyticsController.reportPromoSaleStartedEvent(GlobalVars.Instance.Promo.PromoSKU, GlobalVars.Instance.Promo.PromoAmount);
                MonoSingleton<StoreModel>.Get().PurchasePromo(GlobalVars.Instance.Promo.PromoSKU);
                break;
            case "FreeCoins":
                ClaimFreeCoins();
                break;
            case "Store":
                appModel.appSession.OpenStoreMenu();
                BackButtonController.Instance.SetStore();
                BackButtonController.Instance.SetPrevMainMenu();
                GoogleAnalyticsController.reportBuyMenuButtonEvent();
                break;
            case "CoinsStore":
                appModel.appSession.OpenCoinsStore();
                BackButtonController.Instance.SetStore();
                BackButtonController.Instance.SetPrevMainMenu();
                GoogleAnalyticsController.reportBuyMenuButtonEvent();
                break;
            case "SkinsStore":
                appModel.appSession.OpenSkinsStore();
                BackButtonController.Instance.SetStore();
                BackButtonController.Instance.SetPrevMainMenu();
                GoogleAnalyticsController.reportBuyMenuButtonEvent();
                break;
            case "UpgradesStore":
                appModel.appSession.OpenUpgradesStore();
                BackButtonController.Instance.SetStore();
                BackButtonController.Instance.SetPrevMainMenu();
                GoogleAnalyticsController.reportBuyMenuButtonEvent();
                break;
            case "DealsStore":
                appModel.appSession.OpenDealsStore();
                BackButtonController.Instance.SetStore();
                BackButtonController.Instance.SetPrevMainMenu();
                GoogleAnalyticsController.reportBuyMenuButtonEvent();
                break;
            default:
                break;
        }
        GoogleAnalyticsController.reportPromoButtonEvent(GlobalVars.Instance.Promo.PromoAction);

    }
        
    /// <summary>
    /// On success it adds PromoAmount straight to BankCoins, saves and closes the promo. A failed
    /// purchase leaves the promo open and ignores error.
    /// </summary>
    void PurchaseCallback(bool success, string error)
    {
        Debug.Log("promo PurchaseCallback");
        if (success)
        {
            Debug.Log("promo PurchaseCallback success");
            appModel.appVars.BankCoins += GlobalVars.Instance.Promo.PromoAmount;
            GlobalVars.Instance.SaveData();
            OnPromoClose();
            
        }
    }

    /// <summary>
    /// The promo is marked claimed before the deposit, and both are persisted by the same SaveData
    /// call before the popup closes.
    /// </summary>
    void ClaimFreeCoins()
    {
        GlobalVars.Instance.Promo.PromoClaimed = true;
        appModel.appVars.DepositCoins(GlobalVars.Instance.Promo.PromoAmount);
        GlobalVars.Instance.SaveData();
        OnPromoClose();

    }

	public void OnPromoClose()
    {        
        GlobalVars.Instance.PromoDisplayed = false;
        appModel.appSession.ClosePromo();
		// Selection is restored before the previous menu state comes back, so focus lands on the
		// menu behind the closed promo.
		ButtonSelectorController.Instance.SelectButton();
		BackButtonController.Instance.SetMenuStateToPrevState();
        GoogleAnalyticsController.reportMainMenuScreen();

    }
}
