/*
 * Wires the Home menu to the shared AppModel. Awake subscribes to the session's state-start event,
 * so the promo button is re-checked on every state change and every enable. The Play click either
 * loads the Game scene or moves selection to the recharge button.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The main menu of Home: Play starts a run when lives allow, and the promo button shows only while
/// the served promo is on and not yet claimed.
/// </summary>
public class MainMenuUIController : MonoBehaviour
{
    public Button PlayButton;
    public GameObject PromoButton;

    AppModel appModel;

    void Awake()
    {
        appModel = MonoSingleton<AppModel>.Get();
        appModel.appSession.OnStateStart += AppSession_OnStateStart;
    }

    void OnEnable()
    {
        // Each time the menu is enabled, its own Play button is handed to the shared
        // ButtonSelectorController.
        ButtonSelectorController.Instance.PlayButton = PlayButton;
        UpdatePromoButton();
    }

    void OnDestroy()
    {
        // Removes the handler added in Awake; otherwise the session event would still call into
        // this destroyed controller.
        appModel.appSession.OnStateStart -= AppSession_OnStateStart;
    }

    void AppSession_OnStateStart(AppSessionID id, object[] args)
    {
        UpdatePromoButton();
    }

    void UpdatePromoButton()
    {
        // PromoOn is the int read from the promo file; only the value 1 counts as on.
        PromoButton.SetActive(GlobalVars.Instance.Promo.PromoOn == 1 && !GlobalVars.Instance.Promo.PromoClaimed);
    }

    public void OnPlayButtonClick()
    {
        // When this returns false the Game scene is not loaded, and selection moves to the
        // recharge button instead.
        if (appModel.appSession.CheckLivesOrStartLivesMenu(appModel.appVars))
        {
            if (!appModel.appVars.IsUnlocked)
            {
                GoogleAnalyticsController.reportGameplayFreeScreen();
            }
            else
            {
                GoogleAnalyticsController.reportGameplayUnlockedScreen();
            }
            BackButtonController.Instance.SetStandBy();
            BackButtonController.Instance.SetPrevStandBy();
            appModel.sceneLoader.LoadSceneAsync("Game", true);
        }
        else
        {
            GoogleAnalyticsController.reportUnlockPopupScreen();
            ButtonSelectorController.Instance.SelectRechargeButton();
        }
    }
}
