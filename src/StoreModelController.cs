/*
 * Keeps the saved store state current by listening to StoreModel's purchase, selection and
 * consumption events on the same object. Each event gets a save deferred by one frame, so a burst
 * of changes becomes a single StoreModel.Save call. Handlers are added in Awake and the same ones
 * removed in OnDestroy.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(StoreModel))]
public class StoreModelController : MonoBehaviour
{
    public AppVars appVars;

    StoreModel storeModel;

    #region Unity events
    void Awake()
    {
        // RequireComponent guarantees a StoreModel here. Subscribing in Awake puts the handlers in
        // place before StoreModel's _LateStart restore raises purchase events, one frame after
        // Start.
        storeModel = GetComponent<StoreModel>();

        storeModel.OnPurchaseSkin += StoreModel_OnPurchaseSkin;
        storeModel.OnSelectSkin += StoreModel_OnSelectSkin;

        storeModel.OnPurchaseConsumablePowerUp += StoreModel_OnPurchaseConsumablePowerUp;

        storeModel.OnPurchaseUpgradablePowerUp += StoreModel_OnPurchaseUpgradablePowerUp;

        storeModel.OnPurchasePermanentPowerUp += StoreModel_OnPurchasePermanentPowerUp;
        storeModel.OnPermanentPowerUpPurchaseResponse += StoreModel_OnPermanentPowerUpPurchaseResponse;

        storeModel.OnConsumePowerUp += StoreModel_OnConsumePowerUp;

        appVars.OnLivesChange += AppVars_OnLivesChange;
    }

    void AppVars_OnLivesChange(int lives)
    {
    }
    
    void Start()
    {
        StartCoroutine(_LateStart());
    }

    System.Collections.IEnumerator _LateStart()
    {
        // wait a frame before using Game Controller
        yield return null;
    }

    void OnDestroy()
    {
        // Removes exactly the handlers added in Awake, so the model keeps no references to this
        // destroyed controller.
        storeModel.OnPurchaseSkin -= StoreModel_OnPurchaseSkin;
        storeModel.OnSelectSkin -= StoreModel_OnSelectSkin;

        storeModel.OnPurchaseConsumablePowerUp -= StoreModel_OnPurchaseConsumablePowerUp;

        storeModel.OnPurchaseUpgradablePowerUp -= StoreModel_OnPurchaseUpgradablePowerUp;

        storeModel.OnPurchasePermanentPowerUp -= StoreModel_OnPurchasePermanentPowerUp;
        storeModel.OnPermanentPowerUpPurchaseResponse -= StoreModel_OnPermanentPowerUpPurchaseResponse;

        storeModel.OnConsumePowerUp -= StoreModel_OnConsumePowerUp;

        appVars.OnLivesChange -= AppVars_OnLivesChange;
    }
    #endregion
    #region Helper methods
    void UpdateAvailableLives()
    {
    }
    #endregion
    #region StoreModel events
    void StoreModel_OnPurchaseSkin(StoreSkinModel storeSkinModel)
    {
        SaveModel();
    }

    void StoreModel_OnSelectSkin(StoreSkinModel storeSkinModel)
    {
        SaveModel();
    }

    void StoreModel_OnPurchaseConsumablePowerUp(ConsumablePowerUpModel consumablePowerUpModel)
    {
        SaveModel();
    }

    void StoreModel_OnPurchaseUpgradablePowerUp(UpgradablePowerUpModel upgradablePowerUpModel)
    {
        SaveModel();
    }

    void StoreModel_OnPurchasePermanentPowerUp(PermanentPowerUpModel permanentPowerUpModel)
    {
        SaveModel();
    }

    void StoreModel_OnPermanentPowerUpPurchaseResponse(StoreModel.PermanentPurchaseResponse permanentPurchaseResponse)
    {
        // No save is scheduled here, because MyPermanentCallBack has already called
        // PurchasePermanentPowerUp on success, and its OnPurchasePermanentPowerUp handler
        // scheduled one.
        if (permanentPurchaseResponse.id == "Unlock" && permanentPurchaseResponse.code == 1)
        {
            storeModel.GetPermanentPowerUp("Unlock").Purchased = true;
        }
    }

    void StoreModel_OnConsumePowerUp(ConsumablePowerUpModel consumablePowerUpModel)
    {
        SaveModel();
    }

    /// <summary>
    /// Handle of the pending save coroutine; it stays set from the first change until the save
    /// runs, which lets SaveModel drop repeat requests.
    /// </summary>
    Coroutine saveModel;

    void SaveModel()
    {
        // Merges repeat requests: if a purchase and a consumption arrive in the same frame, the
        // second call finds saveModel set and returns, and the single save in the next frame
        // covers both.
        if (saveModel == null)
        {
            saveModel = StartCoroutine(_SaveModel());
        }
    }

    System.Collections.IEnumerator _SaveModel()
    {
        // Wait a frame (no need to save every time an attribute is set).
        yield return null;

        // Save model.
        storeModel.Save();

        // Allow to save model again.
        saveModel = null;
    }
    #endregion
}
