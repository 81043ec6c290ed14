using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A purchase response screen: shows with its states and writes the message of the response its
/// state was opened with (coins, promo, deal or permanent power-up).
/// </summary>
public class PurchaseResponseUIController : AppOverlayController
{
    public Text messageText;

    bool permanentPurchased;

    protected override void StateStart(AppSessionID id, params object[] args)
    {
        base.StateStart(id, args);

        object response = args[0];
        if (response is StoreModel.CoinsPurchaseResponse)
        {
            messageText.text = ((StoreModel.CoinsPurchaseResponse)response).message;
        }
        else if (response is StoreModel.PromoPurchaseResponse)
        {
            messageText.text = ((StoreModel.PromoPurchaseResponse)response).message;
        }
        else if (response is DealsModel.DealPurchaseResponse)
        {
            messageText.text = ((DealsModel.DealPurchaseResponse)response).message;
        }
        else if (response is StoreModel.PermanentPurchaseResponse)
        {
            StoreModel.PermanentPurchaseResponse permanentResponse = (StoreModel.PermanentPurchaseResponse)response;
            messageText.text = permanentResponse.message;
            permanentPurchased = permanentResponse.code == 1;
        }
    }

    /// <summary>
    /// The OK of the permanent response closes with that purchase's own success.
    /// </summary>
    public void OnPermanentOKButtonClick()
    {
        StateMachine.ClosePermanentPurchaseResponse(permanentPurchased);
    }
}
