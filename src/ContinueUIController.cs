using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The continue offer, shown while the session is PromptingContinue: its price, and a countdown
/// that ends in Lost. Continuing pays the price from the bank, counts the continue and puts the
/// rabbit back in play; with too few coins the coins request opens and the countdown waits until
/// the menus close.
/// </summary>
[RequireComponent(typeof(GameSessionUI))]
public class ContinueUIController : MonoBehaviour
{
    public GameController gameModel;
    public Text priceText;
    public Slider slider;

    AppModel appModel;
    GameSessionUI gameSessionUI;
    bool requestingCoins;
    bool initialized;

    void WillDisable()
    {
        Initialize();
    }

    void Awake()
    {
        Initialize();
    }

    void Initialize()
    {
        if (!initialized)
        {
            appModel = MonoSingleton<AppModel>.Get();
            gameSessionUI = GetComponent<GameSessionUI>();
            gameSessionUI.OnStateStart += GameSessionUI_OnStateStart;
            appModel.appSession.OnStateStart += AppSession_OnStateStart;
            initialized = true;
        }
    }

    void OnDestroy()
    {
        gameSessionUI.OnStateStart -= GameSessionUI_OnStateStart;
        appModel.appSession.OnStateStart -= AppSession_OnStateStart;
    }

    void Update()
    {
        GameState state = gameModel.gameSession.GetState(GameStateID.PromptingContinue);
        slider.value = 1 - (state.StateTime / state.stateDuration);
    }

    void GameSessionUI_OnStateStart(GameStateID id, params object[] args)
    {
        priceText.text = appModel.storeModel.ContinuePriceInCoins().ToString();
        ButtonSelectorController.Instance.SelectContinue();
    }

    void AppSession_OnStateStart(AppSessionID id, params object[] args)
    {
        if (requestingCoins && id == AppSessionID.InGame)
        {
            requestingCoins = false;
            gameModel.gameSession.ResumeContinue();
        }
    }

    public void OnContinueButtonClick()
    {
        if (appModel.appVars.PurchaseContinue(appModel.storeModel) == StoreItemPurchaseResult.Successful)
        {
            gameModel.gameVars.continuesUsed++;
            gameModel.wokRabbit.Continue();
        }
        else
        {
            requestingCoins = true;
            gameModel.gameSession.PauseContinue();
            appModel.appSession.RequestMoreCoins(AppSessionID.InGame);
        }
    }
}
