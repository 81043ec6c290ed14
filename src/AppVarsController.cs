/*
 * Connects AppVars to the store, ads and game session. Purchase and deposit events end in
 * appVars.Save, coin purchases and closed videos deposit coins, and starting a run costs a life.
 * Subscriptions are made in Awake and removed in OnDestroy. The session is reachable only while
 * the scene named "Game" is loaded, so scene load and unload events set GameModel, and its setter
 * moves the OnStateStart handler to the new controller.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using AdvancedInspector;

[AdvancedInspector(true)]
[RequireComponent(typeof(AppVars))]
public class AppVarsController : MonoBehaviour
{
	#region Inspector
	public StoreModel storeModel;
	public AdsModel adsModel;
	#endregion

	#region Fields
	AppVars appVars;
	GameController gameController;
	#endregion

	#region Lifecycle
	private void Awake()
	{
		if (storeModel == null)
			throw new System.InvalidOperationException("storeModel can not be null. It must be assigned in the inspetor.");

		// RequireComponent guarantees an AppVars on the same GameObject.
		appVars = GetComponent<AppVars>();

		storeModel.OnPurchaseSkin += StoreModel_OnPurchaseSkin;
		storeModel.OnPurchaseConsumablePowerUp += StoreModel_OnPurchaseConsumablePowerUp;
		storeModel.OnPurchaseUpgradablePowerUp += StoreModel_OnPurchaseUpgradablePowerUp;
		storeModel.OnPurchasePermanentPowerUp += StoreModel_OnPurchasePermanentPowerUp;

		storeModel.OnPurchaseCoinsResponse += StoreModel_OnPurchaseCoinsResponse;
		storeModel.OnPurchasePromoResponse += StoreModel_OnPurchasePromoResponse;

		// Every deposit, whatever its source, is saved through AppVars_OnDepositCoins.
		appVars.OnDepositCoins += AppVars_OnDepositCoins;
		adsModel.OnCloseVideo += AdsModel_OnCloseVideo;

		SceneManager.sceneLoaded += SceneManager_sceneLoaded;
		SceneManager.sceneUnloaded += SceneManager_sceneUnloaded;
	}

	private void OnDestroy()
	{
		storeModel.OnPurchaseSkin -= StoreModel_OnPurchaseSkin;
		storeModel.OnPurchaseConsumablePowerUp -= StoreModel_OnPurchaseConsumablePowerUp;
		storeModel.OnPurchaseUpgradablePowerUp -= StoreModel_OnPurchaseUpgradablePowerUp;
		storeModel.OnPurchasePermanentPowerUp -= StoreModel_OnPurchasePermanentPowerUp;

		storeModel.OnPurchaseCoinsResponse -= StoreModel_OnPurchaseCoinsResponse;
		storeModel.OnPurchasePromoResponse -= StoreModel_OnPurchasePromoResponse;

		appVars.OnDepositCoins -= AppVars_OnDepositCoins;
		adsModel.OnCloseVideo -= AdsModel_OnCloseVideo;

		SceneManager.sceneLoaded -= SceneManager_sceneLoaded;
		SceneManager.sceneUnloaded -= SceneManager_sceneUnloaded;

		// Setting GameModel to null detaches the handler from the current session.
		GameModel = null;
	}

	private void SceneManager_sceneUnloaded(Scene arg0)
	{
		if (arg0.name == "Game")
		{
			GameModel = null;
		}
	}

	private void SceneManager_sceneLoaded(Scene arg0, LoadSceneMode arg1)
	{
		if (arg0.name == "Game")
		{
			// Fetched when the Game scene loads, the point at which this code looks up a
			// GameController.
			GameModel = MonoSingleton<GameController>.Get();
		}
	}
	#endregion

	#region Properties
	public GameController GameModel
	{
		get { return gameController; }
		set
		{
			// Assigning the same controller does nothing, so the handler is never added twice; a
			// change detaches the old controller first.
			if (value != gameController)
			{
				if(gameController != null)
				{
					DetachGameModel(gameController);
				}

				gameController = value;

				if (gameController != null)
				{
					AttachGameModel(gameController);
				}
			}
		}
	}
	#endregion

	#region Methods
	void AttachGameModel(GameController gameModel)
	{
		gameModel.gameSession.OnStateStart += GameSession_OnStateStart;
	}

	private void GameSession_OnStateStart(GameStateID state, object[] args)
	{
		// Entering Ready counts a play and spends a life; LoseLife does nothing at zero lives.
		if (state == GameStateID.Ready)
		{
            GlobalVars.Instance.TotalPlays++;
			appVars.LoseLife();
			appVars.Save();

            // Seconds until full refill are minutes per life × 60 × missing lives; e.g. 10
            // minutes, MaxLives 5 and 3 lives gives 10×60×2 = 1200. This runs after LoseLife, so
            // the spent life is counted.
            NotificationsController.NotifyFreeLives(GlobalVars.Instance.FreeLivesMinutes * 60 * (GlobalVars.Instance.MaxLives-appVars.Lives));
        }
	}

	void DetachGameModel(GameController gameModel)
	{
		gameModel.gameSession.OnStateStart -= GameSession_OnStateStart;
	}

	private void StoreModel_OnPurchaseSkin(StoreSkinModel storeSkinModel)
	{
		appVars.Save();
	}

	private void StoreModel_OnPurchaseConsumablePowerUp(ConsumablePowerUpModel consumablePowerUpModel)
	{
		if (consumablePowerUpModel.id == "Recharge")
		{
			// A Recharge consumable fills lives to MaxLives through the setter, which also calls
			// GlobalVars SaveData.
			appVars.Lives = GlobalVars.Instance.MaxLives;
		}
		appVars.Save();
	}

	private void StoreModel_OnPurchaseUpgradablePowerUp(UpgradablePowerUpModel upgradablePowerUpModel)
	{
		appVars.Save();
	}

	void StoreModel_OnPurchasePermanentPowerUp(PermanentPowerUpModel permanentPowerUpModel)
	{
		if (permanentPowerUpModel.id == "Unlock")
		{
			// Unlock goes through AppVars so OnIsUnlockedChange fires; the coins doubler flag is
			// written straight to GlobalVars.
			appVars.IsUnlocked = true;
		}
		else if (permanentPowerUpModel.id == "PermanentCoinsDoubler")
		{
			GlobalVars.Instance.CoinDoublerUnlocked = 1;
		}

		GlobalVars.Instance.SaveData();
		appVars.Save();
	}

	private void StoreModel_OnPurchaseCoinsResponse(StoreModel.CoinsPurchaseResponse purchaseResponse)
	{
		Debug.LogFormat("{0}", purchaseResponse);
		// Only code 1 credits coins; the response index selects the entry in
		// storeModel.coinsItemsModels whose coinsAmount is deposited.
		if (purchaseResponse.code == 1)
		{
            appVars.DepositCoins(storeModel.coinsItemsModels[purchaseResponse.index].coinsAmount);
		}
	}

	private void StoreModel_OnPurchasePromoResponse(StoreModel.PromoPurchaseResponse purchaseResponse)
	{
		Debug.LogFormat("{0}", purchaseResponse);
		if (purchaseResponse.code == 1)
		{
			appVars.DepositCoins(GlobalVars.Instance.Promo.PromoAmount);
		}
	}

	private void AppVars_OnDepositCoins(int coins)
	{
		appVars.Save();
	}

	private void AdsModel_OnCloseVideo(CoinsItemModel coinsItemModel)
	{
		// The deposit raises OnDepositCoins, which saves.
		appVars.DepositCoins(coinsItemModel.coinsAmount);
	}
	#endregion
}
