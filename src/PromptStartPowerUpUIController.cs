/*
 * Runs the countdown prompt that offers a coins doubler before a run. Initialize caches the
 * GameSessionUI on the same object and the CoinsDoubler consumable. It subscribes to both so the
 * "Available" label refreshes on each game-state start and each availability change. Update drains
 * the slider from the PromptingStartPowerUp state's timer. Both buttons end the prompt with
 * SetReady, and only OK consumes a doubler.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using AdvancedInspector;

[AdvancedInspector]
public class PromptStartPowerUpUIController : MonoBehaviour
{
    public GameController gameModel;
    public Slider slider;
    public Text availableText;
	public Button PowerupButton;

    AppModel appModel;
    GameSessionUI gameSessionUI;
    ConsumablePowerUpModel coinsDoublerModel;
    bool initialized;

    void WillDisable()
    {
        Initialize();
    }

    void Awake()
    {
        Initialize();
    }

	void OnEnable()
	{
		if (GlobalVars.Instance.FIRETV)
		{
			StartCoroutine(SelectButtonLater());
		}
	}

	IEnumerator SelectButtonLater()
	{
		yield return null; // wait for end of frame

		EventSystem.current.SetSelectedGameObject(null);
		EventSystem.current.SetSelectedGameObject(PowerupButton.gameObject);
	}

	/// <summary>
	/// The initialized flag stops Awake and WillDisable from subscribing the handlers twice. A
	/// GameSessionUI component must be on the same GameObject.
	/// </summary>
	void Initialize()
    {
        if (!initialized)
        {
            gameSessionUI = GetComponent<GameSessionUI>();
            appModel = MonoSingleton<AppModel>.Get();

            coinsDoublerModel = appModel.storeModel.GetConsumablePowerUp("CoinsDoubler");

            gameSessionUI.OnStateStart += GameSessionUI_OnStateStart;
            coinsDoublerModel.OnAvailabilityChange += PowerUpModel_OnAvailabilityChange;

            initialized = true;
        }
    }

    void OnDestroy()
    {
        Debug.LogFormat(" + + + + + + IS THIS GUY BEING DESTROYED? Not always!");
        gameSessionUI.OnStateStart -= GameSessionUI_OnStateStart;
        coinsDoublerModel.OnAvailabilityChange -= PowerUpModel_OnAvailabilityChange;
    }

    void Update()
    {
        // The slider shows remaining time. StateTime 1.5 with stateDuration 3 gives 0.5.
        GameState state = gameModel.gameSession.GetState(GameStateID.PromptingStartPowerUp);
        slider.value = 1 - (state.StateTime / state.stateDuration);
    }

    void GameSessionUI_OnStateStart(GameStateID id, params object[] args)
    {
        UpdateAvailableText();
    }

    void PowerUpModel_OnAvailabilityChange(int obj)
    {
        UpdateAvailableText();
    }

    void UpdateAvailableText()
    {
        if (availableText != null)
        {
            availableText.text = string.Format("Available: {0}", coinsDoublerModel.AvailableQuantity.ToString());
        }
    }

    public void OnCloseButtonClick()
    {
		EventSystem.current.SetSelectedGameObject(null);  // need this otherwise casllbacks wont reset
        gameModel.gameSession.SetReady();
    }

    public void OnOKButtonClick()
	{
		// One CoinsDoubler is consumed and the game flag is enabled before SetReady ends the
		// prompt.
		appModel.storeModel.ConsumePowerUp("CoinsDoubler", 1);        
        gameModel.gameVars.coinsDoublerEnabled = true;        
        gameModel.gameSession.SetReady();
    }
}
