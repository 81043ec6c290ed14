/*
 * Runs the store's top menu. It keeps the coin balance text in sync through the bank-coins event,
 * and each section button opens its store section through the app session and reports analytics.
 * On enable, the coin button is handed to ButtonSelectorController and selected; closing returns
 * the back button to its previous state.
 */
using UnityEngine;
using UnityEngine.UI;

using System;

[AdvancedInspector.AdvancedInspector(true)] public class StoreUIController : MonoBehaviour
{
	public Text titleText;
	public Text coinsText;
    public Button CoinButton;
    public Button UpgradesButton;
    public Button SkinButton;
    public Button DealButton;

    private AppModel appModel;

	void Awake()
	{
		if (titleText == null)
		{
			throw new Exception("No titleText was assigned.");
		}

		if (coinsText == null)
		{
			// Both texts are required; a missing one fails in Awake, before any event subscription
			// is made.
			throw new InvalidOperationException("coinsText can not be null. It must be assigned in the inspector.");
		}

		appModel = MonoSingleton<AppModel>.Get();
		appModel.appVars.OnBankCoinsChange += AppVars_OnBankCoinsChange;
		appModel.appSession.OnStateStart += AppSession_OnStateStart;

        // Runs once per store instance, when it wakes.
        UnityIAPController.UnlockSkinsFromDeals();
    }

    void OnEnable()
    {
        ButtonSelectorController.Instance.CoinStoreButton = CoinButton;
        ButtonSelectorController.Instance.SelectCoinStoreButton();
    }

    void OnDestroy()
    {
        // Removes both handlers added in Awake.
        appModel.appVars.OnBankCoinsChange -= AppVars_OnBankCoinsChange;
		appModel.appSession.OnStateStart -= AppSession_OnStateStart;
    }

    void AppSession_OnStateStart(AppSessionID id, object[] args)
    {
    }

    void Start()
	{
		// The balance is formatted with group separators, as in the change handler below.
		coinsText.text = appModel.appVars.BankCoins.ToString("N0");
    }
	void AppVars_OnBankCoinsChange(int coins)
	{
		coinsText.text = coins.ToString("N0");
	}

	public void OnCloseButtonClick()
	{
		appModel.appSession.CloseStoreMenu();

		BackButtonController.Instance.SetMenuStateToPrevState();

		GoogleAnalyticsController.reportStoreExitButtonEvent();
	}

	public void OnCoinsButtonClick()
	{
		appModel.appSession.OpenCoinsStore();

        GoogleAnalyticsController.reportStoreCoinsScreen();
    }

	public void OnSkinsButtonClick()
	{

		appModel.appSession.OpenSkinsStore();

        GoogleAnalyticsController.reportStoreSkinsScreen();
	}

	public void OnUpgradesButtonClick()
	{
		appModel.appSession.OpenUpgradesStore();

        GoogleAnalyticsController.reportStoreUpgradesScreen();
    }

	public void OnDealsButtonClick()
	{
		appModel.appSession.OpenDealsStore();

        GoogleAnalyticsController.reportStoreDealsScreen();
    }
}
