/*
 * Holds the player's coin bank, best distance, lives, unlock flag and coins-doubler flag, copying
 * changes into GlobalVars.Instance and raising a matching event for listeners. Each
 * PurchaseStoreItem overload and PurchaseContinue checks a price against BankCoins and debits
 * through that property, so each spend also updates GlobalVars.TotalCoins and fires
 * OnBankCoinsChange. Update gives back lives one at a time while the game is locked and the
 * GlobalVars timer has run out. Save only raises OnSave, and just bankCoins and bestDistance
 * travel through the serializable graph.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using AdvancedInspector;

[AdvancedInspector(true)]
public class AppVars : MonoBehaviour, ISavableGraph, ISerializableGraph
{
	/// <summary>
	/// Hidden from the default inspector but still serialized by Unity; the BankCoins property is
	/// the member marked for inspection.
	/// </summary>
	[HideInInspector]
	[SerializeField]
	int bankCoins = 0;
	/// <summary>
	/// Not Unity-serialized; restored only through SetSerializableGraph.
	/// </summary>
	float bestDistance = 0;
	/// <summary>
	/// Loaded from GlobalVars in Awake, not from the serializable graph.
	/// </summary>
	int lives=0;
	bool isUnlocked = false;
	bool coinsDoubler = false;

	#region Properties
	[Inspect]
	public int BankCoins
	{
		get { return bankCoins; }
		set
		{
			// An equal value returns early, so assigning the same amount neither writes GlobalVars
			// nor raises OnBankCoinsChange.
			if (value != bankCoins)
			{
				bankCoins = value;
				GlobalVars.Instance.TotalCoins = bankCoins;
				if (OnBankCoinsChange != null)
					OnBankCoinsChange(bankCoins);
			}
		}
	}

	[Inspect]
	public float BestDistance
	{
		get { return bestDistance; }
		set
		{
			if (value != bestDistance)
			{
				bestDistance = value;

				if (OnBestDistanceChange != null)
					OnBestDistanceChange(bestDistance);
			}
		}
	}

	[Inspect]
	public int Lives
	{
		get { return lives; }
		set
		{
			// Dropping from a full stock to one below restarts the refill timer, so the countdown
			// for the next free life starts when the first life is spent; with MaxLives 5, going 5
			// to 4 resets the timer and 4 to 3 does not.
			if(lives==GlobalVars.Instance.MaxLives && value == GlobalVars.Instance.MaxLives-1)
			{
				GlobalVars.Instance.ResetTime();
			}

			// There is no equality check here, so every assignment logs, writes GlobalVars.Lives,
			// calls SaveData and raises OnLivesChange.
			lives = value;
			Debug.Log("Set Lives = " + lives);
			GlobalVars.Instance.Lives = lives;
			GlobalVars.Instance.SaveData();

			if (OnLivesChange != null)
				OnLivesChange(lives);
		}
	}

	[Inspect]
	public bool IsUnlocked
	{
		get { return isUnlocked; }
		set
		{
			if (value != isUnlocked)
			{
				isUnlocked = value;
				// GlobalVars keeps the flag as an int: 1 when unlocked, 0 otherwise.
				GlobalVars.Instance.gameUnlocked = value ? 1 : 0 ;

				if (OnIsUnlockedChange != null)
					OnIsUnlockedChange(isUnlocked);
			}
		}
	}

	[Inspect]
	public bool HasCoinsDoubler
	{
		get { return coinsDoubler; }
		set
		{
			if (value != coinsDoubler)
			{
				coinsDoubler = value;
				GlobalVars.Instance.CoinDoublerUnlocked = value ? 1 : 0;

				if (OnCoinsDoublerChange != null)
					OnCoinsDoublerChange(coinsDoubler);
			}
		}
	}
	#endregion

	#region Methods
	public void DepositCoins(int coins)
	{
		Debug.Log("AmazonIAP depositcoins " + coins);

		// Going through BankCoins updates GlobalVars and raises OnBankCoinsChange before
		// OnDepositCoins, which receives the new total rather than the amount added.
		BankCoins += coins;

		if (OnDepositCoins != null)
			OnDepositCoins(BankCoins);
	}

	/// <summary>
	/// Each overload returns AlreadyPurchased or NotEnoughCoins without touching the bank; none of
	/// them changes the item's Purchased state.
	/// </summary>
	public StoreItemPurchaseResult PurchaseStoreItem(StoreSkinModel skin)
	{
		if (skin.Purchased)
			return StoreItemPurchaseResult.AlreadyPurchased;

		// A price equal to the balance succeeds: with 100 coins a 100-coin skin is bought and
		// leaves 0.
		if (skin.priceInCoins > BankCoins)
			return StoreItemPurchaseResult.NotEnoughCoins;

		BankCoins -= skin.priceInCoins;
		GoogleAnalyticsController.reportPurchaseSkinsEvent( skin.name , skin.priceInCoins );
		
		return StoreItemPurchaseResult.Successful;
	}

	public StoreItemPurchaseResult PurchaseStoreItem(ConsumablePowerUpModel consumablePowerUp)
	{
		if (consumablePowerUp.priceInCoins > BankCoins)
			return StoreItemPurchaseResult.NotEnoughCoins;

		BankCoins -= consumablePowerUp.priceInCoins;
		GoogleAnalyticsController.reportPurchaseConsumableEvent( consumablePowerUp.name , consumablePowerUp.priceInCoins );
		
		return StoreItemPurchaseResult.Successful;
	}

	public StoreItemPurchaseResult PurchaseStoreItem(UpgradablePowerUpModel upgradablePowerUp)
	{
		int price;
		string name;
		bool isMaxLevel;

		// The price and the max-level flag come from the model's current upgrade; a maxed item
		// reports AlreadyPurchased.
		upgradablePowerUp.GetCurrentUpgrade(out price, out name, out isMaxLevel);

		if (isMaxLevel)
			return StoreItemPurchaseResult.AlreadyPurchased;

		if (price > BankCoins)
			return StoreItemPurchaseResult.NotEnoughCoins;

		// The label uses the model's current UpgradeLevel, so a model at level 2 reports "<name>
		// Level 2".
		string upgradeName = upgradablePowerUp.name + " Level " + upgradablePowerUp.UpgradeLevel;

		BankCoins -= price;

		GoogleAnalyticsController.reportPurchaseUpgradeEvent( upgradeName , price );
		
		return StoreItemPurchaseResult.Successful;
}

	/// <summary>
	/// Same checks as the skin overload, but no analytics event is reported.
	/// </summary>
	public StoreItemPurchaseResult PurchaseStoreItem(PermanentPowerUpModel powerUp)
	{
		if (powerUp.Purchased)
			return StoreItemPurchaseResult.AlreadyPurchased;
		if (powerUp.priceInCoins > BankCoins)
			return StoreItemPurchaseResult.NotEnoughCoins;

		BankCoins -= powerUp.priceInCoins;

		return StoreItemPurchaseResult.Successful;
	}

	public StoreItemPurchaseResult PurchaseContinue(StoreModel storeModel)
	{
		if (storeModel.ContinuePriceInCoins() > BankCoins)
			return StoreItemPurchaseResult.NotEnoughCoins;

		BankCoins -= storeModel.ContinuePriceInCoins();

		return StoreItemPurchaseResult.Successful;
	}

	/// <summary>
	/// Only a strictly greater distance replaces the record and triggers Save; an equal run returns
	/// false.
	/// </summary>
	public bool CompareBestDistance(float other)
	{
		if (other > BestDistance)
		{
			BestDistance = other;
			Save();
			return true;
		}

		return false;
	}
	#endregion

	#region Lifecycle
	private void Awake()
	{
		// The field is set directly, bypassing the setter, so startup causes no SaveData, timer
		// reset or OnLivesChange. IsUnlocked below does go through its setter.
		lives = GlobalVars.Instance.Lives;
		
		if(GlobalVars.Instance.gameUnlocked == 1)
		{
			IsUnlocked = true;
		}

		Debug.Log("Appvars init: "+ lives);		
	}

    private void Update()
    {
        // Refills only while below MaxLives, still locked, and with no seconds left. The timer is
        // reset after each gained life, so lives return one per period. Lives++ runs the setter,
        // which saves each time.
        if (Lives < GlobalVars.Instance.MaxLives && !IsUnlocked && GlobalVars.Instance.getSecondsLeft() <= 0)
        {
            Lives++;
            GlobalVars.Instance.ResetTime();
        }
    }
    #endregion

    #region Events
    public event Action<int> OnBankCoinsChange;
	public event Action<int> OnDepositCoins;
	public event Action<float> OnBestDistanceChange;
	public event Action<int> OnLivesChange;
	public event Action<bool> OnIsUnlockedChange;
	public event Action<bool> OnCoinsDoublerChange;
	public event Action OnSave;
	#endregion

	#region ISavableGraph
	/// <summary>
	/// Nothing is written here; saving depends on the OnSave subscribers.
	/// </summary>
	public void Save()
	{
		if (OnSave != null)
			OnSave();
	}

	public object GetSerializableGraph()
	{
		return new Dictionary<string, object>()
		{
			{ "bankCoins", bankCoins },
			{ "bestDistance", bestDistance },
		};
	}

	public void SetSerializableGraph(object graph)
	{
		// The graph must be a Dictionary<string, object> holding both keys as a boxed int and
		// float; a missing key or another boxed type throws. Fields are set directly, so no events
		// fire and GlobalVars is not updated.
		Dictionary<string, object> dictionary = (Dictionary<string, object>)graph;

		bankCoins = (int)dictionary["bankCoins"];
		bestDistance = (float)dictionary["bestDistance"];
	}

	public bool LoseLife()
	{
		// At zero lives, returns false and changes nothing. Otherwise it decrements through the
		// setter, which saves and may restart the refill timer.
		if (Lives > 0)
		{
			Lives--;
			return true;
		}
		return false;
	}

	#endregion
}
