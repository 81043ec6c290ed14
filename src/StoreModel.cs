/*
 * Holds the store catalogue as inspector-edited lists of skins, consumable, upgradable and
 * permanent power-ups and coin packs, and applies purchases, selection and consumption to those
 * item models, raising a C# event after each change. Items are found by string id with the first
 * match winning, except coin packs, which go by list index. Real-money purchases go through
 * UnityIAPController, whose callback carries only a success flag and an error string, so the
 * pending item is kept in GlobalVars.Instance.PermanentID or coinIndex until the reply. Saved
 * state round-trips as nested dictionaries matched to models by position, and _LateStart reapplies
 * selection, unlocks, prices and amounts from GlobalVars.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using AdvancedInspector;
using System.Linq;

[AdvancedInspector]
public class StoreModel : MonoSingleton<StoreModel>, ISavableGraph
{
    #region Categories
    #region Skins category
    /// <summary>
    /// Each category repeats this flag and color pair. The Inspect attribute names ChooseSkinsColor
    /// and the list's Background attribute names GetSkinsColor as strings, so renaming either
    /// method means changing the attribute text as well.
    /// </summary>
    [SerializeField]
    [Tab(StoreModelTabs.Skins)]
    bool chooseSkinsColor;

    [SerializeField]
    [Inspect("ChooseSkinsColor")]
    [Tab(StoreModelTabs.Skins)]
    Color skinsColor;

    /// <summary>
    /// Gets whether the store skins color can be chosen.
    /// </summary>
    /// <returns><c>true</c>, if the skins color can be chosen, <c>false</c> otherwise.</returns>
    bool ChooseSkinsColor()
    {
	    return this.chooseSkinsColor;
    }

    /// <summary>
    /// Gets the skins color.
    /// </summary>
    /// <returns>The skins color.</returns>
    Color GetSkinsColor()
    {
        return skinsColor;
    }

    /// <summary>
    /// Skin catalogue; SelectSkin works on these same instances, and SetStoreSkinsGraph applies
    /// saved skin state to them by position.
    /// </summary>
    [Background("GetSkinsColor")]
    [Tab(StoreModelTabs.Skins)]
    [Expandable(true)]
    public List<StoreSkinModel> storeSkinModels;

    /// <summary>
    /// Set by SetSkinModel, or directly by _LateStart from the first skin already flagged Selected;
    /// that direct path changes no flags and raises no OnSelectSkin.
    /// </summary>
    StoreSkinModel selectedSkinModel;

    #region Actions
    public event Action<StoreSkinModel> OnPurchaseSkin;

    /// <summary>
    /// Purchases the skin.
    /// </summary>
    /// <param name="skin">Skin.</param>
    public void PurchaseSkin(StoreSkinModel skin)
    {
        // Sets Purchased on the very instance passed, with no lookup in storeSkinModels; only
        // instances from that list reach the saved graph. StoreModelController hears the event and
        // schedules a save.
        skin.Purchased = true;

        if (OnPurchaseSkin != null)
        {
            OnPurchaseSkin(skin);
        }
    }

    #region Info
    [Tab(StoreModelTabs.Skins)]
    [Inspect]
    [ReadOnly]
    public StoreSkinModel SelectedSkinModel
    {
        get
        {
            return selectedSkinModel;
        }
    }

    /// <summary>
    /// Moves the Selected flag by clearing the old model before flagging the new one, so while
    /// selection goes through here only one skin carries it. Passing the current model changes
    /// nothing, and null clears the selection.
    /// </summary>
    void SetSkinModel(StoreSkinModel value)
    {
        if (value != selectedSkinModel)
        {
            if (selectedSkinModel != null)
            {
                selectedSkinModel.Selected = false;
            }

            selectedSkinModel = value;

            if (value != null)
            {
                selectedSkinModel.Selected = true;
            }
        }
    }
    #endregion

    public event Action<StoreSkinModel> OnSelectSkin;

    /// <summary>
    /// Selects the skin.
    /// </summary>
    /// <param name="skin">Skin.</param>
    public void SelectSkin(StoreSkinModel skin)
    {
        // OnSelectSkin fires even when the skin was already selected, because SetSkinModel returns
        // quietly in that case. The argument is SelectedSkinModel after the change, which is null
        // if null was passed.
        SetSkinModel(skin);

        if (OnSelectSkin != null)
        {
            OnSelectSkin(SelectedSkinModel);
        }
    }
    #endregion
    #endregion
    #region Consumable power ups category
    [SerializeField]
    [Tab(StoreModelTabs.Consumables)]
    bool chooseConsumablePowerUpsColor;

    [SerializeField]
    [Inspect("ChooseConsumablePowerUpsColor")]
    [Tab(StoreModelTabs.Consumables)]
    Color consumablePowerUpsColor;

    /// <summary>
    /// Gets whether the consumable power ups color can be chosen.
    /// </summary>
    /// <returns><c>true</c>, if the consumable power ups color can be chosen, <c>false</c> otherwise.</returns>
    bool ChooseConsumablePowerUpsColor()
    {
        return this.chooseConsumablePowerUpsColor;
    }

    /// <summary>
    /// Gets the consumable power ups color.
    /// </summary>
    /// <returns>The consumable power ups color.</returns>
    Color GetConsumablePowerUpsColor()
    {
        return consumablePowerUpsColor;
    }

    /// <summary>
    /// Gets the consumable power up identifiers.
    /// </summary>
    /// <returns>The consumable power up identifiers.</returns>
    public List<string> GetConsumablePowerUpIDs()
    {
        var ids = new List<string>();

        // Ids come out in list order; a duplicated id appears twice, though lookups by it only
        // ever find the first model.
        for (int i = 0; i < consumablePowerUpModels.Count; i++)
        {
            ids.Add(consumablePowerUpModels[i].id);
        }

        return ids;
    }

    /// <summary>
    /// Gets the consumable power up.
    /// </summary>
    /// <returns>The consumable power up.</returns>
    /// <param name="id">Identifier.</param>
    public ConsumablePowerUpModel GetConsumablePowerUp(string id)
    {
        // FirstOrDefault with ordinal string equality returns the first model whose id matches
        // exactly, or null when none does, so callers must check for null.
        return consumablePowerUpModels.FirstOrDefault(p => p.id == id);
    }

    [Background("GetConsumablePowerUpsColor")]
    [Tab(StoreModelTabs.Consumables)]
    [Expandable(true)]
    public List<ConsumablePowerUpModel> consumablePowerUpModels;

    #region Actions
    public event Action<ConsumablePowerUpModel> OnPurchaseConsumablePowerUp;

    /// <summary>
    /// Purchases the consumable power up.
    /// </summary>
    /// <returns><c>true</c>, if consumable power up was purchased, <c>false</c> otherwise.</returns>
    /// <param name="id">Identifier.</param>
    public bool PurchaseConsumablePowerUp(string id)
    {
        var powerUp = consumablePowerUpModels.FirstOrDefault(p => p.id == id);

        if (powerUp != null)
        {
            // A purchase adds one whole pack: with AvailableQuantity 2 and purchasableQuanity 3
            // the count becomes 5. An unknown id returns false and raises nothing.
            powerUp.AvailableQuantity += powerUp.purchasableQuanity;

            if (OnPurchaseConsumablePowerUp != null)
            {
                OnPurchaseConsumablePowerUp(powerUp);
            }

            return true;
        }

        return false;
    }

    public event Action<ConsumablePowerUpModel> OnConsumePowerUp;

    /// <summary>
    /// Consumes the power up.
    /// </summary>
    /// <returns><c>true</c>, if power up was consumed, <c>false</c> otherwise.</returns>
    /// <param name="id">Identifier.</param>
    public bool ConsumePowerUp(string id, int quantity = 1)
    {
        var powerUp = consumablePowerUpModels.FirstOrDefault(p => p.id == id);

        if (powerUp != null)
        {
            // Consumption is all or nothing: with 2 available, quantity 2 leaves 0 and returns
            // true, while quantity 3 returns false and leaves 2. No false return raises
            // OnConsumePowerUp.
            if (quantity <= powerUp.AvailableQuantity)
            {
                powerUp.AvailableQuantity -= quantity;

                if (OnConsumePowerUp != null)
                {
                    OnConsumePowerUp(powerUp);
                }

                return true;
            }

            return false;
        }

        return false;
    }
    #endregion
    #endregion
    #region Upgradable power ups category
    [SerializeField]
    [Tab(StoreModelTabs.Upgradables)]
    bool chooseUpgradablePowerUpsColor;

    [SerializeField]
    [Inspect("ChooseUpgradablePowerUpsColor")]
    [Tab(StoreModelTabs.Upgradables)]
    Color upgradablePowerUpsColor;

    /// <summary>
    /// Gets whether the upgradable power ups color can be chosen.
    /// </summary>
    /// <returns><c>true</c>, if the upgradable power ups color can be chosen, <c>false</c> otherwise.</returns>
    bool ChooseUpgradablePowerUpsColor()
    {
        return this.chooseUpgradablePowerUpsColor;
    }

    /// <summary>
    /// Gets the upgradable power ups color.
    /// </summary>
    /// <returns>The upgradable power ups color.</returns>
    Color GetUpgradablePowerUpsColor()
    {
        return upgradablePowerUpsColor;
    }

    /// <summary>
    /// Gets the upgradable power up identifiers.
    /// </summary>
    /// <returns>The upgradable power up identifiers.</returns>
    public List<string> GetUpgradablePowerUpIDs()
    {
        var ids = new List<string>();

        for (int i = 0; i < upgradablePowerUpModels.Count; i++)
        {
            ids.Add(upgradablePowerUpModels[i].id);
        }

        return ids;
    }

    /// <summary>
    /// Gets the upgradable power up.
    /// </summary>
    /// <returns>The upgradable power up.</returns>
    /// <param name="id">Identifier.</param>
    public UpgradablePowerUpModel GetUpgradablePowerUp(string id)
    {
        return upgradablePowerUpModels.FirstOrDefault(p => p.id == id);
    }

    [Background("GetUpgradablePowerUpsColor")]
    [Tab(StoreModelTabs.Upgradables)]
    [Expandable(true)]
    public List<UpgradablePowerUpModel> upgradablePowerUpModels;

    #region Actions
    public event Action<UpgradablePowerUpModel> OnPurchaseUpgradablePowerUp;

    /// <summary>
    /// Purchases the upgradable power up.
    /// </summary>
    /// <returns><c>true</c>, if upgradable power up was purchased, <c>false</c> otherwise.</returns>
    /// <param name="id">Identifier.</param>
    public bool PurchaseUpgradablePowerUp(string id)
    {
        var powerUp = upgradablePowerUpModels.FirstOrDefault(p => p.id == id);

        if (powerUp != null)
        {
            // A model at its final level refuses the purchase and returns false with no event;
            // otherwise each purchase raises the level by one, for example from 2 to 3.
            if (!powerUp.IsFinal)
            {
                powerUp.UpgradeLevel++;

                if (OnPurchaseUpgradablePowerUp != null)
                {
                    OnPurchaseUpgradablePowerUp(powerUp);
                }

                return true;
            }

            return false;
        }

        return false;
    }
    #endregion
    #endregion
    #region Permanent power ups category
    [SerializeField]
    [Tab(StoreModelTabs.Permanent)]
    bool choosePermanentPowerUpsColor;

    [SerializeField]
    [Inspect("ChoosePermanentPowerUpsColor")]
    [Tab(StoreModelTabs.Permanent)]
    Color permanentPowerUpsColor;

    [Background("GetPermanentPowerUpsColor")]
    [Tab(StoreModelTabs.Permanent)]
    [Expandable(true)]
    public List<PermanentPowerUpModel> permanentPowerUpModels;

    /// <summary>
    /// Gets whether the permanent power ups color can be chosen.
    /// </summary>
    /// <returns><c>true</c>, if the permanent power ups color can be chosen, <c>false</c> otherwise.</returns>
    bool ChoosePermanentPowerUpsColor()
    {
        return this.choosePermanentPowerUpsColor;
    }

    /// <summary>
    /// Gets the permanent power ups color.
    /// </summary>
    /// <returns>The permanent power ups color.</returns>
    Color GetPermanentPowerUpsColor()
    {
        return permanentPowerUpsColor;
    }

    /// <summary>
    /// Gets the permanent power up identifiers.
    /// </summary>
    /// <returns>The permanent power up identifiers.</returns>
    public List<string> GetPermanentPowerUpIDs()
    {
        var ids = new List<string>();

        for (int i = 0; i < permanentPowerUpModels.Count; i++)
        {
            ids.Add(permanentPowerUpModels[i].id);
        }

        return ids;
    }

    /// <summary>
    /// Gets the permanent power up.
    /// </summary>
    /// <returns>The permanent power up.</returns>
    /// <param name="id">Identifier.</param>
    public PermanentPowerUpModel GetPermanentPowerUp(string id)
    {
        return permanentPowerUpModels.FirstOrDefault(p => p.id == id);
    }

    #region Actions
    public event Action<PermanentPowerUpModel> OnPurchasePermanentPowerUp;

    /// <summary>
    /// Purchases the permanent power up.
    /// </summary>
    /// <returns><c>true</c>, if permanent power up was purchased, <c>false</c> otherwise.</returns>
    /// <param name="id">Identifier.</param>
    public bool PurchasePermanentPowerUp(string id)
    {
        var powerUp = permanentPowerUpModels.FirstOrDefault(p => p.id == id);

        if (powerUp != null)
        {
            // Buying an item already owned still returns true and raises the event again; the
            // restore in _LateStart and MyPermanentCallBack both rely on this call to mark items
            // owned.
            powerUp.Purchased = true;

            if (OnPurchasePermanentPowerUp != null)
            {
                OnPurchasePermanentPowerUp(powerUp);
            }

            return true;
        }

        return false;
    }

    public event Action<PermanentPurchaseResponse> OnPermanentPowerUpPurchaseResponse;

    /// <summary>
    /// Starts a real money purchase of the permanent power up.
    /// </summary>
    /// <param name="id">Identifier.</param>
	public void PurchasePermanentPowerUpRealMoney(string id)
    {
        // An id with no matching model throws ArgumentNullException, and a model not flagged
        // useRealMoney throws ArgumentException, both before any store call.
        var permanentPowerUpModel = GetPermanentPowerUp(id);

        if (permanentPowerUpModel == null)
        {
            throw new ArgumentNullException();
        }

        if (!permanentPowerUpModel.useRealMoney)
        {
            throw new ArgumentException(string.Format("{0} is not set as useRealMoney", permanentPowerUpModel));
        }

        // The IAP callback names no item, so the pending id is parked in
        // GlobalVars.Instance.PermanentID for MyPermanentCallBack to read. A second call before
        // the reply overwrites it, so only one permanent purchase can be pending at a time.
        GlobalVars.Instance.PermanentID = id;
        UnityIAPController.Instance.MakePurchase(GlobalVars.Instance.GetPermamentSku(id), MyPermanentCallBack);
    }

    /// <summary>
    /// Completion handler for PurchasePermanentPowerUpRealMoney; GlobalVars.Instance.PermanentID
    /// must still name an existing model, or reading its id throws. The success flag becomes code 1
    /// or 0 with a display message. On success the item is granted first through
    /// PurchasePermanentPowerUp, which raises OnPurchasePermanentPowerUp and so a save, and only
    /// then is OnPermanentPowerUpPurchaseResponse raised, so its listeners see the model already
    /// Purchased.
    /// </summary>
    public void MyPermanentCallBack(bool successs, string error)
    {
        PermanentPowerUpModel permanentPowerUpModel = this.GetPermanentPowerUp(GlobalVars.Instance.PermanentID);
        PermanentPurchaseResponse permanentPurchaseResponse = new PermanentPurchaseResponse();
        permanentPurchaseResponse.model = permanentPowerUpModel;
        permanentPurchaseResponse.code = (successs ? 1 : 0);
        permanentPurchaseResponse.id = permanentPowerUpModel.id;
        if (permanentPurchaseResponse.code == 1)
            permanentPurchaseResponse.message = string.Format("You purchased {0} successfully!", permanentPowerUpModel.name);
        else
            permanentPurchaseResponse.message = "In-App purchases not available at this time. Please try later.";

        if (permanentPurchaseResponse.code == 1)
        {
            PurchasePermanentPowerUp(permanentPurchaseResponse.id);
        }

        if (OnPermanentPowerUpPurchaseResponse != null)
        {
            OnPermanentPowerUpPurchaseResponse(permanentPurchaseResponse);
        }
    }
    #endregion

    /// <summary>
    /// Outcome passed to OnPermanentPowerUpPurchaseResponse: code is 1 on success and 0 on failure,
    /// id repeats model.id, and message is text ready to show.
    /// </summary>
    public struct PermanentPurchaseResponse
    {
        public PermanentPowerUpModel model;
        public int code;
        public string id;
        public string message;

        public PermanentPurchaseResponse(PermanentPowerUpModel model, 
        								int code, string id, string message)
        {
            this.model = model;
            this.code = code;
            this.id = id;
            this.message = message;
        }

        public override string ToString()
        {
            return string.Format("[CoinsPurchaseResponse: code={0}, index={1}, message={2}]", code, id, message);
        }
    }

    #endregion
    #region Coins category
    [SerializeField]
    [Tab(StoreModelTabs.Coins)]
    bool chooseCoinsColor;

    [SerializeField]
    [Inspect("ChooseCoinsColor")]
    [Tab(StoreModelTabs.Coins)]
    Color coinsColor;

    /// <summary>
    /// Gets whether the coins color can be chosen.
    /// </summary>
    /// <returns><c>true</c>, if the coins color can be chosen, <c>false</c> otherwise.</returns>
    bool ChooseCoinsColor()
    {
	    return this.chooseCoinsColor;
    }

    /// <summary>
    /// Gets the coins color.
    /// </summary>
    /// <returns>The coins color.</returns>
    Color GetCoinsColor()
    {
        return coinsColor;
    }

    /// <summary>
    /// Coin packs are addressed by list index in PurchaseCoins and MyCallBack, and they are not
    /// part of the saved graph; _LateStart overwrites each pack's coinsAmount and percentOff from
    /// GlobalVars.Instance.products, looked up by coinsSku.
    /// </summary>
    [Background("GetCoinsColor")]
    [Tab(StoreModelTabs.Coins)]
    [Expandable(true)]
    public List<CoinsItemModel> coinsItemsModels;

    #region Actions
    public event Action<CoinsPurchaseResponse> OnPurchaseCoinsResponse;

    /// <summary>
    /// Index of the coin pack whose purchase is pending, carried from PurchaseCoins to MyCallBack.
    /// NonSerialized keeps it out of Unity serialization, so it starts at 0.
    /// </summary>
    [NonSerialized]
    public int coinIndex;

    public event Action<CoinsItemModel> OnRequestVideoAd;

    /// <summary>
    /// Purchases the coins.
    /// </summary>
    /// <param name="index">Index.</param>
    public void PurchaseCoins(string sku, string name, int index)
    {
        // Video-ad packs are not bought: the pack goes to OnRequestVideoAd, and the method returns
        // before coinIndex, the store call or the analytics report. The index must be valid for
        // coinsItemsModels, or the list indexer throws.
        if (coinsItemsModels[index].videoAd)
        {
            if (OnRequestVideoAd != null)
            {
                OnRequestVideoAd(coinsItemsModels[index]);
            }
            return;
        }
       
        coinIndex = index;
        UnityIAPController.Instance.MakePurchase(sku, MyCallBack);

        // code = 0: Error
        // code = 1: OK

        GoogleAnalyticsController.reportBuyCoinEvent(name);
    }

    /// <summary>
    /// Completion handler for PurchaseCoins; it changes no model and only reports. The pack is
    /// coinsItemsModels[coinIndex], and its amount is formatted with N0, so 12500 shows with group
    /// separators, such as 12,500 in an English culture.
    /// </summary>
    public void MyCallBack(bool successs, string error)
    {
        UnityEngine.Debug.Log("AmazonIAP mycallback success ");
        CoinsPurchaseResponse response = new CoinsPurchaseResponse();
        response.code = (successs ? 1 : 0);
        response.index = coinIndex;
        if (response.code == 1)
        {
            response.message = string.Format("You purchased {0} coins successfully!", coinsItemsModels[coinIndex].coinsAmount.ToString("N0"));
            GoogleAnalyticsController.reportBuyCoinSuccessEvent(coinsItemsModels[coinIndex].name);
            
        }
        else
        {
            response.message = "In-App purchases not available at this time. Please try later.";
            GoogleAnalyticsController.reportBuyCoinErrorEvent(coinsItemsModels[coinIndex].name);
        }

        if (OnPurchaseCoinsResponse != null)
        {
            OnPurchaseCoinsResponse(response);
        }
    }

    public void PurchasePromo(string sku)
    {
        UnityIAPController.Instance.MakePurchase(sku, MyPromoCallBack);
    }
    /// <summary>
    /// Follows MyCallBack's pattern for promos: the amount in the message comes from
    /// GlobalVars.Instance.Promo.PromoAmount, and index is whatever coinIndex holds from the last
    /// PurchaseCoins call.
    /// </summary>
    public void MyPromoCallBack(bool successs, string error)
    {
        UnityEngine.Debug.Log("AmazonIAP mycallback success ");
        PromoPurchaseResponse response = new PromoPurchaseResponse();
        response.code = (successs ? 1 : 0);
        response.index = coinIndex;
        if (response.code == 1)
            response.message = string.Format("You purchased {0} coins successfully!", GlobalVars.Instance.Promo.PromoAmount);
        else
            response.message = "In-App purchases not available at this time. Please try later.";

        if (OnPurchasePromoResponse != null)
        {
            OnPurchasePromoResponse(response);
        }
    }
    public event Action<PromoPurchaseResponse> OnPurchasePromoResponse;

    public event Action OnSave;

    /// <summary>
    /// Save this instance.
    /// </summary>
    public void Save()
    {
        // The actual saving is left to OnSave listeners. StoreModelController calls this one frame
        // after a change, so several changes share one save.
        if (OnSave != null)
        {
            OnSave();
        }
    }
    #endregion

    public struct CoinsPurchaseResponse
    {
        public int code;
        public int index;
        public string message;

        public CoinsPurchaseResponse(int code, int index, string message)
        {
            this.code = code;
            this.index = index;
            this.message = message;
        }

        public override string ToString()
        {
            return string.Format("[CoinsPurchaseResponse: code={0}, index={1}, message={2}]", code, index, message);
        }
    }

    public struct PromoPurchaseResponse
    {
        public int code;
        public int index;
        public string message;

        public PromoPurchaseResponse(int code, int index, string message)
        {
            this.code = code;
            this.index = index;
            this.message = message;
        }

        public override string ToString()
        {
            return string.Format("[CoinsPurchaseResponse: code={0}, index={1}, message={2}]", code, index, message);
        }
    }
    #endregion
    #endregion
    #region ISavableGraph implementation
    /// <summary>
    /// Saved state is a dictionary of four lists, one per category except coins, each holding model
    /// dictionaries in list order. SetSerializableGraph reads the same four keys, so renaming a key
    /// here means renaming it there too.
    /// </summary>
    public object GetSerializableGraph()
    {
        return new Dictionary<string, object>
        {
            { "storeSkins", GetStoreSkinsGraph() },
            { "consumablePowerUps", GetConsumablePowerUpsGraph() },
            { "upgradablePowerUps", GetUpgradablePowerUpsGraph() },
            { "permanentPowerUps", GetPermanentPowerUpsGraph() }
        };
    }

    List<Dictionary<string, object>> GetStoreSkinsGraph()
    {
        var storeSkinsGraph = new List<Dictionary<string, object>>();

        for (var i = 0; i < storeSkinModels.Count; i++)
        {
            storeSkinsGraph.Add((Dictionary<string, object>)storeSkinModels[i].GetSerializableGraph());
        }

        return storeSkinsGraph;
    }

    List<Dictionary<string, object>> GetConsumablePowerUpsGraph()
    {
        var consumablePowerUpsGraph = new List<Dictionary<string, object>>();

        for (var i = 0; i < consumablePowerUpModels.Count; i++)
        {
            consumablePowerUpsGraph.Add((Dictionary<string, object>)consumablePowerUpModels[i].GetSerializableGraph());
        }

        return consumablePowerUpsGraph;
    }

    List<Dictionary<string, object>> GetUpgradablePowerUpsGraph()
    {
        var upgradablePowerUpsGraph = new List<Dictionary<string, object>>();

        for (var i = 0; i < upgradablePowerUpModels.Count; i++)
        {
            upgradablePowerUpsGraph.Add((Dictionary<string, object>)upgradablePowerUpModels[i].GetSerializableGraph());
        }

        return upgradablePowerUpsGraph;
    }

    List<Dictionary<string, object>> GetPermanentPowerUpsGraph()
    {
        var permanentPowerUpsGraph = new List<Dictionary<string, object>>();

        for (var i = 0; i < permanentPowerUpModels.Count; i++)
        {
            permanentPowerUpsGraph.Add((Dictionary<string, object>)permanentPowerUpModels[i].GetSerializableGraph());
        }

        return permanentPowerUpsGraph;
    }

    public void SetSerializableGraph(object graph)
    {
        // The graph must have exactly the shape GetSerializableGraph builds: a missing key throws
        // KeyNotFoundException, and a list that comes back as another type, such as List<object>,
        // fails the cast. Categories are restored one after another, so a failure partway leaves
        // the earlier ones already applied.
        var graphDictionary = (Dictionary<string, object>)graph;

        var storeSkinsGraph = (List<Dictionary<string, object>>)graphDictionary["storeSkins"];
        SetStoreSkinsGraph(storeSkinsGraph);

        var consumablePowerUpsGraph = (List<Dictionary<string, object>>)graphDictionary["consumablePowerUps"];
        SetConsumablePowerUpsGraph(consumablePowerUpsGraph);

        var upgradablePowerUpsGraph = (List<Dictionary<string, object>>)graphDictionary["upgradablePowerUps"];
        SetUpgradablePowerUpsGraph(upgradablePowerUpsGraph);

        var permanentPowerUpsGraph = (List<Dictionary<string, object>>)graphDictionary["permanentPowerUps"];
        SetPermanentPowerUpsGraph(permanentPowerUpsGraph);
    }

    void SetStoreSkinsGraph(List<Dictionary<string, object>> storeSkinsGraph)
    {
        // Restores by position: saved entry i goes to model i, so reordering storeSkinModels in
        // the inspector sends saved state to the wrong skins. A saved list longer than the model
        // list throws ArgumentOutOfRangeException, and a shorter one leaves the extra models as
        // they are. The other three Set methods follow the same rule.
        for (var i = 0; i < storeSkinsGraph.Count; i++)
        {
            storeSkinModels[i].SetSerializableGraph(storeSkinsGraph[i]);
        }
    }

    void SetConsumablePowerUpsGraph(List<Dictionary<string, object>> consumablePowerUpsGraph)
    {
        for (var i = 0; i < consumablePowerUpsGraph.Count; i++)
        {
            consumablePowerUpModels[i].SetSerializableGraph(consumablePowerUpsGraph[i]);
        }
    }

    void SetUpgradablePowerUpsGraph(List<Dictionary<string, object>> upgradablePowerUpsGraph)
    {
        for (var i = 0; i < upgradablePowerUpsGraph.Count; i++)
        {
            upgradablePowerUpModels[i].SetSerializableGraph(upgradablePowerUpsGraph[i]);
        }
    }

    void SetPermanentPowerUpsGraph(List<Dictionary<string, object>> permanentPowerUpsGraph)
    {
        for (var i = 0; i < permanentPowerUpsGraph.Count; i++)
        {
            permanentPowerUpModels[i].SetSerializableGraph(permanentPowerUpsGraph[i]);
        }
    }
    #endregion

    /// <summary>
    /// Coin price for each continue, indexed by how many continues were already used; _LateStart
    /// replaces the inspector values with GlobalVars.Instance.continues when that list is not
    /// empty.
    /// </summary>
    public int[] ContinuePrices;
    #region Unity events
    void Start()
    {
        StartCoroutine(_LateStart());
    }

    System.Collections.IEnumerator _LateStart()
    {

        // wait a frame before using Game Controller
        yield return null;
        // Picks up the loaded Selected flags: the first flagged skin wins and is assigned
        // directly, so no flags change and OnSelectSkin is not raised.
        for (int i = 0; i < storeSkinModels.Count; i++)
        {
            if (storeSkinModels[i].Selected)
            {
                selectedSkinModel = storeSkinModels[i];
                break;
            }
        }

        Debug.Log("amazon check IAP restore in latestart " + GlobalVars.Instance.gameUnlocked + " " + GlobalVars.Instance.CoinDoublerUnlocked);

        // Restores unlocks recorded in GlobalVars by marking the matching permanent items
        // purchased. Each success raises OnPurchasePermanentPowerUp, so StoreModelController
        // schedules a save. An id missing from permanentPowerUpModels is skipped quietly, because
        // PurchasePermanentPowerUp returns false.
        if (GlobalVars.Instance.gameUnlocked == 1)
        {
            PurchasePermanentPowerUp("Unlock");
        }
        if (GlobalVars.Instance.CoinDoublerUnlocked == 1)
        {
            PurchasePermanentPowerUp("PermanentCoinsDoubler");
        }

        if (GlobalVars.Instance.continues.Count > 0)
        {
            ContinuePrices = GlobalVars.Instance.continues.ToArray();
        }

        for (int i = 0; i < coinsItemsModels.Count; i++)
        {
            // The amount and percent strings must hold plain integers, because int.Parse throws
            // FormatException on anything else; amount "500", for example, gives coinsAmount 500.
            GlobalVars.PurchaseProduct p = GlobalVars.Instance.products[coinsItemsModels[i].coinsSku];

            coinsItemsModels[i].coinsAmount = int.Parse(p.amount);
            coinsItemsModels[i].percentOff = int.Parse(p.percent);
        }

        for (int i = 0; i < upgradablePowerUpModels.Count; i++)
        {


            // Level data is matched by position, with levels[j] filling upgradesData[j], so each
            // id's list needs at least as many entries as upgradesData or indexing throws
            // ArgumentOutOfRangeException. Duration is read from the amount field.
            List<GlobalVars.PowerUpProduct> levels = GlobalVars.Instance.powerups[upgradablePowerUpModels[i].id];

            for (int j = 0; j < upgradablePowerUpModels[i].upgradesData.Count; j++)
            {

                GlobalVars.PowerUpProduct p = levels[j];


                upgradablePowerUpModels[i].upgradesData[j].duration = int.Parse(p.amount);
                upgradablePowerUpModels[i].upgradesData[j].price = int.Parse(p.price);
            }
        }


    }
    #endregion
    /// <summary>
    /// The price depends on the number of continues already used, read from GameController's
    /// gameVars. With ContinuePrices {100, 200, 400}, 0 used gives 100, 2 used gives 400, and 3 or
    /// more falls past the table and returns 1000000.
    /// </summary>
    public int ContinuePriceInCoins()
    {
        int used = MonoSingleton<GameController>.Get().gameVars.continuesUsed;

        if (used < ContinuePrices.Length)
        {
            return ContinuePrices[used];
        }

        return 1000000;
    }

}

/// <summary>
/// Extensions for store SDK methods.
/// </summary>
public static class StoreModelExtensions
{
    /// <summary>
    /// Reads Purchased on the permanent item with id Unlock; if no such item exists,
    /// GetPermanentPowerUp returns null and this throws NullReferenceException.
    /// </summary>
    public static bool IsGameUnlocked(this StoreModel storeModel)
    {
        return storeModel.GetPermanentPowerUp("Unlock").Purchased;        
    }
}
