/*
 * Keeps one persistent instance that moves the EventSystem selection to a given button when
 * GlobalVars.Instance.FIRETV is set. Each public Select method starts a coroutine that clears the
 * selection and then selects its button, most after a one-frame wait; several skip the request
 * while a promo is displayed. The first instance survives scene loads and is exposed through
 * Instance, and later copies destroy their GameObject. IAPReturnState records which menu a
 * purchase flow should return to.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;



public class ButtonSelectorController : MonoBehaviour {
    public Button PlayButton;
    public Button CoinReturnButton;
    public Button ContinueButton;
    public Button CoinsDoublerButton;
    public Button CoinsButton;
    public Button CoinStoreButton;
    public Button SkinStoreButton;
    public Button UpgradeStoreButton;
    public Button DealButton;
    public Button RechargeButton;
    public Button ReturnPlayButton;
    /// <summary>
    /// Set by the first Awake and never cleared, so only the first instance in the process
    /// survives.
    /// </summary>
    static bool created = false;

    /// <summary>
    /// NonSerialized keeps this out of scene and prefab data, so it starts at the enum default,
    /// Coins, on each run.
    /// </summary>
    [System.NonSerialized]
    public IAPReturnStates IAPReturnState;  //Used to determine which menu to return to when needed (ie Button without power up menu when out of lives)
    public enum IAPReturnStates
    {
        Coins,
        Skin,
        Doubler,
        Deal,
        Continue,
        Recharge,
        ReturnPlay
    };
    // Use this for initialization
    void Start () {

    }

    private void Awake()
    {
        if (!created)
        {
            // Instance is assigned only here, so it stays null until the first Awake.
            _instance = this;
            //persist between scenes
            DontDestroyOnLoad(this.gameObject);
            created = true;
        }

        else
        {
            // duplicate of itself, so destroy the container game object          
            Destroy(this.gameObject);
        }
    }

    // Update is called once per frame
    void Update () {
		
	}

    public void SelectButton()
    {
        // Requires FIRETV and no promo on screen. The promo check is repeated after the frame
        // wait, since a promo may have appeared in between.
        if(GlobalVars.Instance.FIRETV && !GlobalVars.Instance.PromoDisplayed)
            StartCoroutine (SelectButtonLater ());
    }

    IEnumerator SelectButtonLater()
    {
        // Waiting one frame lets UI changes made this frame take effect before the selection is
        // set.
        yield return null;
        if (!GlobalVars.Instance.PromoDisplayed)
        {
            // SetSelectedGameObject returns early when the object is already selected, so clearing
            // first forces a fresh selection of the button.
            EventSystem.current.SetSelectedGameObject(null);
            Debug.Log("Buttondebug buttonsel play reset");
            EventSystem.current.SetSelectedGameObject(PlayButton.gameObject);
            Debug.Log("ButtonSelect SelectButtonLater");
        }
    }

    public void SelectCoinReturn()
    {
        if(GlobalVars.Instance.FIRETV)
            StartCoroutine(SelectCoinReturnLater(1));
    }
    IEnumerator SelectCoinReturnLater(float delay)
    {
        // This one selects at once; its only yield comes after the selection.
        EventSystem.current.SetSelectedGameObject(null);
        EventSystem.current.SetSelectedGameObject(CoinReturnButton.gameObject);
        Debug.Log("-----------ButtonSelect SelectCoinReturn------------");
        yield return null;
    }
    public void SelectContinue()
    {
        if (GlobalVars.Instance.FIRETV)
            StartCoroutine(SelectContinueLater());
    }

    IEnumerator SelectContinueLater()
    {
        yield return null;
        EventSystem.current.SetSelectedGameObject(null);
        EventSystem.current.SetSelectedGameObject(ContinueButton.gameObject);
        Debug.Log("ButtonSelect SelectContinue");
    }

    public void SelectCoinsDoublerButton()
    {
        if (GlobalVars.Instance.FIRETV)
            StartCoroutine(SelectCoinsDoublerLater());
    }

    IEnumerator SelectCoinsDoublerLater()
    {
        yield return null;
        EventSystem.current.SetSelectedGameObject(null);
        EventSystem.current.SetSelectedGameObject(CoinsDoublerButton.gameObject);
        Debug.Log("ButtonSelect SelectCoinsDoublerLater");
    }

    public void SelectCoinsButton()
    {
        if (GlobalVars.Instance.FIRETV&&!GlobalVars.Instance.PromoDisplayed)
            StartCoroutine(SelectCoinsLater());
    }

    IEnumerator SelectCoinsLater()
    {
        yield return null;
        EventSystem.current.SetSelectedGameObject(null);
        EventSystem.current.SetSelectedGameObject(CoinsButton.gameObject);
        Debug.Log("ButtonSelect SelectCoinsLater");
    }

    public void SelectCoinStoreButton()
    {
        if (GlobalVars.Instance.FIRETV && !GlobalVars.Instance.PromoDisplayed)
            StartCoroutine(SelectCoinStoreButtonLater());
    }

    IEnumerator SelectCoinStoreButtonLater()
    {
        yield return null;
        // CoinStoreButton, UpgradeStoreButton and DealButton are null-checked, so they may be left
        // unassigned. The other buttons are used directly.
        if (CoinStoreButton != null)
        {
        EventSystem.current.SetSelectedGameObject(null);
        EventSystem.current.SetSelectedGameObject(CoinStoreButton.gameObject);
        }
    }

    public void SelectSkinStoreButton()
    {
        if (GlobalVars.Instance.FIRETV && !GlobalVars.Instance.PromoDisplayed)
            StartCoroutine(SelectSkinStoreLater());
    }

    IEnumerator SelectSkinStoreLater()
    {
        yield return null;
        EventSystem.current.SetSelectedGameObject(null);
        EventSystem.current.SetSelectedGameObject(SkinStoreButton.gameObject);
    }

    public void SelectUpgradeStoreButton()
    {
        if (GlobalVars.Instance.FIRETV && !GlobalVars.Instance.PromoDisplayed)
            StartCoroutine(SelectUpgradeStoreLater());
    }

    IEnumerator SelectUpgradeStoreLater()
    {
        yield return null;
        if (UpgradeStoreButton != null)
        {
            EventSystem.current.SetSelectedGameObject(null);
            EventSystem.current.SetSelectedGameObject(UpgradeStoreButton.gameObject);
        }
    }

    public void SelectDealButton()
    {
        if (GlobalVars.Instance.FIRETV && !GlobalVars.Instance.PromoDisplayed)
            StartCoroutine(SelectDealButtonLater());
    }

    IEnumerator SelectDealButtonLater()
    {
        yield return null;
        if (DealButton != null)
        {
            EventSystem.current.SetSelectedGameObject(null);
            EventSystem.current.SetSelectedGameObject(DealButton.gameObject);
        }
    }

    public void SelectRechargeButton()
    {
        // Recharge, ReturnPlay, Continue, CoinReturn and CoinsDoubler requests ignore
        // PromoDisplayed and depend on FIRETV alone.
        if (GlobalVars.Instance.FIRETV)
            StartCoroutine(SelectRechargeButtonLater());
    }

    IEnumerator SelectRechargeButtonLater()
    {
        yield return null;
        EventSystem.current.SetSelectedGameObject(null);
        EventSystem.current.SetSelectedGameObject(RechargeButton.gameObject);
        Debug.Log("ButtonSelect SelectRechargeButtonLater");
    }

    public void SelectReturnPlayButton()
    {
        if (GlobalVars.Instance.FIRETV)
            StartCoroutine(SelectReturnPlayButtonLater());
    }

    IEnumerator SelectReturnPlayButtonLater()
    {
        yield return null;
        EventSystem.current.SetSelectedGameObject(null);
        EventSystem.current.SetSelectedGameObject(ReturnPlayButton.gameObject);
        Debug.Log("ButtonSelect SelectReturnPlayButtonLater");
    }

    public void SetIAPReturnState(IAPReturnStates returnState)
    {
        Debug.Log("IAPReturnState Set " + returnState.ToString());
        // Only records the state; nothing in this class acts on it.
        IAPReturnState = returnState;
    }

    public static ButtonSelectorController _instance = null;

    public static ButtonSelectorController Instance
    {
        get
        {
            return _instance;
        }
    }
}
