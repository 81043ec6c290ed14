/*
 * Builds a list of deals at Awake by copying each entry of GlobalVars.Instance.deals, and runs
 * real-money purchases for them. PurchaseDeal passes a sku to UnityIAPController, and
 * PurchaseDealCallback later grants the deal at GlobalVars.Instance.DealsSelection, so that
 * selection must point at the bought deal when the callback fires. On success the callback grants
 * the deal, sets GoToNextDeal and reports analytics, then raises OnDealPurchaseResponse. DealModel
 * turns its string index fields into store items through a cached StoreModel.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;
using AdvancedInspector;

[AdvancedInspector( true )]
public class DealsModel : MonoBehaviour {

    public AppVars appVars;
    public event Action<DealPurchaseResponse> OnDealPurchaseResponse;
    /// <summary>
    /// Entries are in the same order as GlobalVars.Instance.deals, one per source entry, so GetDeal
    /// and DealsSelection use the same indexes as the source list.
    /// </summary>
    public List<DealModel> deals = new List<DealModel>();

    public DealsModel()
    {
        
    }
    
    void Awake()
    {
        // The list stays empty until this runs, so GetDeal called earlier throws for any index.
        PopulateDeals();
    }

    private void PopulateDeals()
    {
        for (int i = 0; i < GlobalVars.Instance.deals.Count; i++)
        {
            DealModel tempDealModel = new DealModel();
            
            tempDealModel.Name = GlobalVars.Instance.deals[i].Name;
            tempDealModel.ImageName = GlobalVars.Instance.deals[i].ImageName;
            tempDealModel.PermanentIndex = GlobalVars.Instance.deals[i].PermanentIndex;
            tempDealModel.ConsumableIndex = GlobalVars.Instance.deals[i].ConsumableIndex;
            tempDealModel.SkinIndex = GlobalVars.Instance.deals[i].SkinIndex;
            tempDealModel.sku = GlobalVars.Instance.deals[i].sku;
            tempDealModel.CoinsAmount = GlobalVars.Instance.deals[i].CoinsAmount;
            tempDealModel.value = GlobalVars.Instance.deals[i].value;
            tempDealModel.price = GlobalVars.Instance.deals[i].price;
            tempDealModel.savedDollarAmount = GlobalVars.Instance.deals[i].savedDollarAmount;
            tempDealModel.SkipThisDeal = GlobalVars.Instance.deals[i].SkipThisDeal;
            tempDealModel.DealsImage = GlobalVars.Instance.deals[i].DealsImage;
            
            deals.Add(tempDealModel);
        }
    }
    //Deals begin here:
    public DealModel GetDeal(int currentDeal)
    {
        // No bounds check: an index outside 0 to deals.Count - 1 throws
        // ArgumentOutOfRangeException.
        return deals[currentDeal];
    }

    public void PurchaseDeal(string sku)
    {
        // The result arrives later in PurchaseDealCallback, which does not receive the sku and
        // picks the deal from DealsSelection instead.
        UnityIAPController.Instance.MakePurchase(sku, PurchaseDealCallback);
    }

    private void PurchaseDealCallback(bool success, string error)
    {
        DealPurchaseResponse response;
        response = new DealPurchaseResponse();
        // Only code and message are set here, so model and id stay null in the raised response.
        response.code = success ? 1 : 0;

        if (response.code == 1)
        {
            response.message = string.Format("You purchased {0} successfully!", deals[GlobalVars.Instance.DealsSelection].Name);
        }
        else
        {
            // Every failure gets this same message, whatever error text the controller reported.
            response.message = "In-App purchases not available at this time. Please try later.";
        }

        
        if (response.code == 1)
        {
            // Grants the skin, the permanent power-up and the coins through DealModel.Purchase
            // before the flag and analytics below.
            deals[GlobalVars.Instance.DealsSelection].Purchase(appVars);
            GlobalVars.Instance.GoToNextDeal = true;
            GoogleAnalyticsController.reportBuyDealSuccessEvent(GlobalVars.Instance.DealsSelection);
        }
        else
        {
            GoogleAnalyticsController.reportBuyDealErrorEvent(GlobalVars.Instance.DealsSelection);
        }

        // With no subscribers the response is built but not delivered.
        if (OnDealPurchaseResponse != null)
        {
            OnDealPurchaseResponse(response);
        }
    }
    
    
    public struct DealPurchaseResponse
    {
        public DealModel model;
        public int code;
        public string id;
        public string message;

        public DealPurchaseResponse( DealModel model, int code, string id, string message )
        {
            this.model = model;
            this.code = code;
            this.id = id;
            this.message = message;
        }

        public override string ToString()
        {
            return string.Format("[DealPurchaseResponse: code={0}, id={1}, message={2}]", code, id, message);
        }
    }

    
	public class DealModel {
		public string Name;
        public string ImageName;
        public string PermanentIndex;               //Index StoreModel.permanentPowerUpModel
        public string ConsumableIndex;              //Index StoreModel.consumablePowerUpModels
        /// <summary>
        /// The skin at index 0 is still looked up in GetOfferText and passed to PurchaseSkin in
        /// Purchase.
        /// </summary>
        public string SkinIndex;                    //Index StoreModel.storeSkinModels (starts at 1 because 0 is default skin and always owned)
        public string sku;                          //Only used with purchasing real money.
        public string CoinsAmount;                  //How many coins are added on purhcase
        public string value;                        //if using cash, you will need to get price of each artic by looking at artics index and multiplying price accordingly
        public string price;                        //1.99, these are your sell prices for real money.
        public string savedDollarAmount;            //Only needed for informing the client to display the appropriate information.
        public bool SkipThisDeal;

        public Texture2D DealsImage;                // texture to keep track of the deals image

        /// <summary>
        /// Filled on the first GetStoreModel call and reused after that.
        /// </summary>
        StoreModel storeModel;                      //Converting indexs to StoreModels requires StoreModels.
        
        public StoreModel GetStoreModel()
        {
            if (storeModel == null)
            {
                storeModel = MonoSingleton<StoreModel>.Get();
            }
            return storeModel;
        }

        public string GetOfferText()
        {
            string text = string.Empty;

            // int.Parse throws FormatException if SkinIndex is not a whole number.
            int skinIndex = int.Parse(SkinIndex);
            // The lookup runs before the index check, so index 0 must exist in storeSkinModels
            // too.
            StoreSkinModel tempSkin = GetStoreModel().storeSkinModels[skinIndex];
            if (skinIndex > 0)
            {
                //Add plus for each
                text += "+ ";
                text += tempSkin.name;
                text += "\n";
            }

            PermanentPowerUpModel tempPowerup = GetStoreModel().GetPermanentPowerUp(PermanentIndex);
            if (PermanentIndex != "0")
            {
                //Add plus for each
                text += "+ ";
                text += tempPowerup.name;
                text += "\n";
            }

            int coins = int.Parse(CoinsAmount);
            text += "+ ";
            // With "#,#", 1500 becomes "1,500", while 0 becomes an empty string and gives "+
            // Coins".
            text += coins.ToString("#,#") + " Coins";
            text += "\n";

            // The coins line is always added, so text always ends in a newline here. For example,
            // SkinIndex "2", PermanentIndex "0" and CoinsAmount "1500" give "+ <skin name>\n+
            // 1,500 Coins".
            text = text.Remove(text.Length - 1, 1);//Removes last new line for proper spacing
            return text;
        }
		public void Purchase(AppVars appVars ) {
            // The skin and the power-up are passed to the store even when their index is "0", and
            // coins are deposited last.
            GetStoreModel().PurchaseSkin(GetStoreModel().storeSkinModels[int.Parse(SkinIndex)]);
            GetStoreModel().PurchasePermanentPowerUp(PermanentIndex);
            appVars.DepositCoins(int.Parse(CoinsAmount));
		}
	}
}
