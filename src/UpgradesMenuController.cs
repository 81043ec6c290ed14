/*
 * Shows the bank coin count for an upgrades menu and keeps it current from the shared AppModel's
 * change event. When enabled, it gives its store button to ButtonSelectorController to select.
 * Closing asks the session to close the store and returns to the previous menu state.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Assertions;

public class UpgradesMenuController : MonoBehaviour
{
    public Text titleText;
    public Text coinsText;
    public Button UpgradeStoreButton;
    private AppModel appModel;

    void Awake()
    {
        // Both text checks run before any subscription, so a missing field stops Awake before
        // handlers are attached.
        if(titleText == null)
        {
            throw new Exception("No titleText was assigned.");
        }

        if(coinsText == null)
        {
            throw new InvalidOperationException("coinsText can not be null. It must be assigned in the inspector.");
        }

        appModel = MonoSingleton<AppModel>.Get();
        appModel.appVars.OnBankCoinsChange += new Action<int>(AppVars_OnBankCoinsChange);
        appModel.appSession.OnStateStart +=AppSession_OnStateStart;
    }

    private void OnEnable()
    {
        ButtonSelectorController.Instance.UpgradeStoreButton = UpgradeStoreButton;
        ButtonSelectorController.Instance.SelectUpgradeStoreButton();
    }

    void OnDestroy()
    {
        // Delegate removal matches by target and method, so a new delegate still detaches this
        // component.
        appModel.appVars.OnBankCoinsChange -= new Action<int>(AppVars_OnBankCoinsChange);
        appModel.appSession.OnStateStart -=AppSession_OnStateStart;
    }

   private void AppSession_OnStateStart(AppSessionID id, object[] args)
    {
    }

    void Start()
    {
        // show the current bank coins
        coinsText.text = appModel.appVars.BankCoins.ToString("N0");
    }

    private void AppVars_OnBankCoinsChange(int coins)
    {
        // N0 adds group separators and no decimals, e.g. 12345 becomes 12,345 in an English
        // culture.
        coinsText.text = coins.ToString("N0");
    }

    public void OnCloseButtonClick()
    {
        appModel.appSession.CloseUpgradesStore();
        BackButtonController.Instance.SetMenuStateToPrevState();
    }
}
