/*
 * Binds one store tile to the UpgradablePowerUpModel the store returns for id. Start draws the
 * model's current upgrade, later level changes arrive through the model's event, and a click
 * attempts a coin purchase and reacts to its result.
 */
using UnityEngine;
using UnityEngine.UI;
using AdvancedInspector;

/// <summary>
/// A store tile of an upgradable power-up: its level and the next level's price, bought with coins.
/// </summary>
[AdvancedInspector]
public class UpgradablePowerUpUIController : MonoBehaviour
{
    public Text nameText;
    public Text levelText;
    public Text descriptionText;
    public Text priceText;
    public Text checkText;

    /// <summary>
    /// Must be set before Awake, which uses it to look up the model.
    /// </summary>
    public string id;

    AppModel appModel;
    UpgradablePowerUpModel model;

    void Awake()
    {
        appModel = MonoSingleton<AppModel>.Get();
        model = appModel.storeModel.GetUpgradablePowerUp(id);
        model.OnUpgradeLevelChange += Model_OnUpgradeLevelChange;
    }

    void Start()
    {
        nameText.text = model.name;

        int price;
        string description;
        bool isFinal;
        model.GetCurrentUpgrade(out price, out description, out isFinal);
        // Start reuses the event handler with the current values, so the first draw and later
        // updates go through one path.
        Model_OnUpgradeLevelChange(model.UpgradeLevel, price, description, isFinal);
    }

    void OnDestroy()
    {
        model.OnUpgradeLevelChange -= Model_OnUpgradeLevelChange;
    }

    void Model_OnUpgradeLevelChange(int level, int price, string description, bool isFinal)
    {
        // The level is shown one-based: level 0 with TotalCount 3 displays "Level 1/3".
        levelText.text = string.Format("Level {0}/{1}", level + 1, model.TotalCount());
        descriptionText.text = description;
        // N0 adds group separators and drops decimals, e.g. 1500 shows as 1,500 under an English
        // culture.
        priceText.text = price.ToString("N0");
        // At the final level the price is hidden and the check text shows in its place.
        priceText.gameObject.SetActive(!isFinal);
        checkText.gameObject.SetActive(isFinal);
    }

    public void OnClick()
    {
        // The store model is told to upgrade only after appVars accepts the coin purchase;
        // AlreadyPurchased has no case, so that result does nothing.
        switch (appModel.appVars.PurchaseStoreItem(model))
        {
            case StoreItemPurchaseResult.Successful:
                appModel.storeModel.PurchaseUpgradablePowerUp(id);
                break;
            case StoreItemPurchaseResult.NotEnoughCoins:
                appModel.appSession.RequestMoreCoins(AppSessionID.UpgradesMenu);
                GoogleAnalyticsController.reportNotEnoughCoins("Upgrades");
                break;
        }
    }
}
