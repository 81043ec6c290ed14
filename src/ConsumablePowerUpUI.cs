/*
 * A store row for the consumable power-up chosen by id. Awake looks up the model, subscribes to
 * availability changes, and overwrites the model's coin price with GlobalVars' RechargeCost; Start
 * then fills the texts. A click buys through appVars unless the row is infinite. Success records
 * the purchase and closes the lives menu, and too few coins requests more coins.
 */
using UnityEngine;
using System.Collections.Generic;

using AdvancedInspector;
using UnityEngine.UI;

[AdvancedInspector(true)]
public class ConsumablePowerUpUI : MonoBehaviour 
{
  public Text nameText;
  public Text availableText;
  public Text descriptionText;
  public Text priceText;
  public Image coinImage;
  public Text checkText;
  /// <summary>
  /// The inspector limits the choices to the ids that GetIDOptions returns.
  /// </summary>
  [Restrict("GetIDOptions")] 
  public string id;

  AppModel appModel;

  ConsumablePowerUpModel model;

  /// <summary>
  /// This is the serialized backing field for Infinite. Only the property setter toggles the
  /// widgets; loading the serialized value does not.
  /// </summary>
  [SerializeField] [HideInInspector]
  bool infinite;
  [Inspect]
  public bool Infinite
  {
    get
    {
      return infinite;
    }

    set
    {
      infinite = value;
      checkText.gameObject.SetActive(infinite);
      availableText.gameObject.SetActive(!infinite);
      coinImage.gameObject.SetActive(!infinite);
      priceText.gameObject.SetActive(!infinite);
    }
  }

  /// <summary>
  /// Returns an empty list when no AppModel can be found.
  /// </summary>
  List<string> GetIDOptions() 
  {
    if (GetAppModel() != null)
    {
      return GetAppModel().storeModel.GetConsumablePowerUpIDs();
    }
    return new List<string>(); 
  }

  /// <summary>
  /// In play mode the singleton is used. In edit mode the scene is searched, so the inspector's id
  /// list works outside play. The first result found is cached.
  /// </summary>
  AppModel GetAppModel()
  {
    if (appModel == null)
    {
      if (Application.isPlaying)
      {
        appModel = MonoSingleton<AppModel>.Get();
      }
      else
      {
        appModel = FindObjectOfType<AppModel>();
      }
    }
    return appModel;
  }

  void Awake()
  {
    model = GetAppModel().storeModel.GetConsumablePowerUp(id);
    model.OnAvailabilityChange += Model_OnAvailabilityChange;

    // This runs before Start formats priceText, so the displayed price is RechargeCost.
    model.priceInCoins = GlobalVars.Instance.RechargeCost;
  }

  void Start()
  {
    nameText.text = model.name;
    UpdateAvailability();
    descriptionText.text = model.description;
    priceText.text = model.priceInCoins.ToString("N0");
  }

  void OnDestroy()
  {
    model.OnAvailabilityChange -= Model_OnAvailabilityChange;
  }

  void Model_OnAvailabilityChange(int obj)
  {
    UpdateAvailability();
  }

  void UpdateAvailability()
  {
    if (availableText != null)
    {
      availableText.text = string.Format("Available: {0}",model.AvailableQuantity.ToString("N0"));
    }
  }

  public void OnClick()
  {
    // Infinite rows ignore clicks.
    if (infinite)
    {
      return;
    }

    // appModel was set in Awake through GetAppModel. Any result other than the two handled cases
    // does nothing.
    switch (appModel.appVars.PurchaseStoreItem(model))
    {
      case StoreItemPurchaseResult.Successful:
      {
        appModel.storeModel.PurchaseConsumablePowerUp(id);
        appModel.appSession.CloseLivesMenu();
      }break;
      case StoreItemPurchaseResult.NotEnoughCoins:
      {
        appModel.appSession.RequestMoreCoins(AppSessionID.RequestingUnlock);
        GoogleAnalyticsController.reportNotEnoughCoins("Recharge");
      }break;
    }
  }
}
