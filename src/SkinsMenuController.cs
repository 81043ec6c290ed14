/*
 * Drives the skins store menu: it shows the bank coin count and, on Fire TV, scrolls the skin list
 * toward the focused skin. Awake checks the text references and subscribes to coin, session-state
 * and store-scroll events, and OnDestroy removes those subscriptions. Start writes the first coin
 * text, and later changes arrive through the coin event. Each store-scroll event sets
 * ScrollTarget, and Update eases the scroll view toward it every frame. Closing asks the session
 * to close the store and returns the back-button controller to its previous menu state.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;

public class SkinsMenuController : MonoBehaviour
{
    //********** PUBLIC REFERENCES **********//

    public Text titleText;
    public Text coinsText;
    public Button FirstSkinButton;
    public Button CloseButton;
    public ScrollRect ScrollView;

    //********** PRIVATE REFERENCES **********//

    //other fields:
    private AppModel appModel;

    /// <summary>
    /// Normalized 0..1 horizontal position that ScrollToTarget eases toward; only the store-scroll
    /// handler writes it.
    /// </summary>
    private float ScrollTarget;
    private float offset = 0.05f;

    //********** UNITY MESSAGES **********// 

    private void Awake()
    {
        //********** VALIDATION **********//

        if (titleText == null)      
        {             
            throw new Exception("No titleText was assigned.");
        }
        if (coinsText == null)      
        {
            throw new System.InvalidOperationException("coinsText can not be null. It must be assigned in the inspector.");
        }

        //********** REFERENCE INIT **********//

        //other fields:
        appModel = MonoSingleton<AppModel>.Get();


        //********** EVENT LISTENERS **********//

        //self:
        appModel.appVars.OnBankCoinsChange += AppVars_OnBankCoinsChange;
        appModel.appSession.OnStateStart += AppSession_OnStateStart;

        GlobalVars.Instance.OnStoreScroll += GlobalVars_OnStoreScroll;
    }

    private void Update()
    {
        ScrollToTarget();
    }

    private void AppSession_OnStateStart(AppSessionID id, object[] args)
    {
    }

    private void OnEnable()
    {
        // Registers the first skin button with the selector controller, which then focuses it each
        // time the menu is enabled.
        ButtonSelectorController.Instance.SkinStoreButton = FirstSkinButton;
        ButtonSelectorController.Instance.SelectSkinStoreButton();
    }

    private void OnDestroy()
    {
        //********** EVENT LISTENERS **********//

        //self:
        appModel.appVars.OnBankCoinsChange -= AppVars_OnBankCoinsChange;
        appModel.appSession.OnStateStart -= AppSession_OnStateStart;
        GlobalVars.Instance.OnStoreScroll -= GlobalVars_OnStoreScroll;
    }

    private void Start()
    {
        coinsText.text = appModel.appVars.BankCoins.ToString("N0");
    }

    //********** EVENT HANDLERS **********//

    private void AppVars_OnBankCoinsChange(int coins)
    {
        coinsText.text = coins.ToString("N0");
    }

    //********** METHODS **********//

    void GlobalVars_OnStoreScroll(GameObject target, Vector3 localPos)
    {

        if (GlobalVars.Instance.FIRETV)
        {
            // Example: localPos.x 300 on content 1000 wide gives 0.3, and adding offset 0.05 makes
            // a target of 0.35; a result below 0.1 snaps to 0 and one above 1 is clamped to 1.
            var normalizedValue = localPos.x / ScrollView.content.GetComponent<RectTransform>().sizeDelta.x;
            ScrollTarget = normalizedValue + offset;

            if (ScrollTarget < (offset * 2))
            {
                ScrollTarget = 0;
            }
            else if (ScrollTarget > 1)
            {
                ScrollTarget = 1;
            }
            SetCloseButtonNavigation(target);
        }
    }

    void ScrollToTarget()
    {
        if (GlobalVars.Instance.FIRETV)
        {
            // Covers 20% of the remaining distance each frame, so the motion slows as it nears the
            // target.
            ScrollView.horizontalNormalizedPosition = Mathf.Lerp(ScrollView.horizontalNormalizedPosition, ScrollTarget, 0.2f);
        }
    }

    void SetCloseButtonNavigation(GameObject target)
    {
        var selectableNavigation = CloseButton.navigation;
        // Pressing down from the close button then selects the skin button that caused the scroll;
        // navigation is a struct, so the changed copy must be assigned back.
        selectableNavigation.selectOnDown = target.GetComponent<Button>();

        CloseButton.navigation = selectableNavigation;
    }

    public void OnCloseButtonClick()
    {
        appModel.appSession.CloseSkinsStore();
        BackButtonController.Instance.SetMenuStateToPrevState();
    }

}
