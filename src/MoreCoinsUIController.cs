/*
 * Runs the "more coins" prompt. On Fire TV, each enable registers BuyCoins with the shared
 * ButtonSelectorController and selects it one frame later. OK opens the coins store through the
 * app session and reports analytics. Cancel clears the UI selection, then cancels the pending
 * coins request.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

[RequireComponent(typeof(HiddenUI))]
public class MoreCoinsUIController : MonoBehaviour
{
    AppModel appModel;
	public Button BuyCoins;
	public Text DebugText;

    void Awake()
    {
        appModel = MonoSingleton<AppModel>.Get();
    }

    /// <summary>
    /// Waits one frame, then clears the selection before setting it. Unity's EventSystem ignores a
    /// request to select the object that is already selected, so clearing first makes BuyCoins a
    /// fresh selection.
    /// </summary>
    IEnumerator SelectButtonLater()
	{
		yield return null; // wait for end of frame

		EventSystem.current.SetSelectedGameObject(null);
		EventSystem.current.SetSelectedGameObject(BuyCoins.gameObject);
	}

    void OnEnable()
    {
		if (GlobalVars.Instance.FIRETV)
		{
			ButtonSelectorController.Instance.CoinReturnButton = BuyCoins;
			if (DebugText != null)
			{
				DebugText.text = "MoreCoinsUIController OnEnable";
			}

			StartCoroutine(SelectButtonLater());
		}
    }

    public void OnOKButtonClick()
    {
        appModel.appSession.OpenCoinsStore();
        GoogleAnalyticsController.reportStoreFromNotEnoughCoins();
    }

    public void OnCancelButtonClick()
    {
		EventSystem.current.SetSelectedGameObject(null);	// need to do this because when we close the MoreCoins then open the game it might still think the BuyCoins button is selected
        appModel.appSession.CancelCoinsRequest();
		if (DebugText != null)
		{
			DebugText.text = "MoreCoinsUI CancelCoinsRequest";
		}

		if (GlobalVars.Instance.FIRETV && GlobalVars.Instance.GameState == GlobalVars.GameStates.Continue)
		{
			if (DebugText != null)
			{
				DebugText.text = "MoreCoinsUI SelectContinue";
			}
		}
    }
}
