/*
 * Runs the startup loading sequence as a state machine, polled in Update on GlobalVars.IsLoading.
 * It fetches admin data, promotions, game data and deals in turn, with each server callback
 * advancing the state or setting ServerError, then initialises or bypasses in-app purchasing. Once
 * banners and deals are loaded, it checks maintenance and the admin file version. It then shows
 * the maintenance, version or network-error panel, or loads nextScene after duration seconds.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SplashController : MonoBehaviour
{
    public float duration;
    public GameObject VersionMenu;
    public Button VersionButton;

    public GameObject MaintenanceMenu;

    public GameObject NetworkMenu;
    public Button NetworkButton;

    public string nextScene;

    public ServerController serverController;

    void Start()
    {
    }

    System.Collections.IEnumerator GoHome(float delay)
    {
        GlobalVars.Instance.SetDebugText("DebugText GoHome delay start " + delay);
        yield return new WaitForSeconds(delay);
        GlobalVars.Instance.SetDebugText("DebugText GoHome delay end " + delay);
        SceneManager.LoadScene(nextScene);
    }

    void Update()
    {
        // Error and timeout states show the network panel; the state is not changed here, so this
        // branch repeats every frame.
        if (GlobalVars.Instance.IsLoading == GlobalVars.LoadingState.ServerError || GlobalVars.Instance.IsLoading == GlobalVars.LoadingState.LoadingTimeOut)
        {
            GlobalVars.Instance.SetDebugText("DebugText GlobalVars.LoadingState.ServerError");
            GotoNetworkErrorScreen();
        }
        else if (GlobalVars.Instance.IsLoading == GlobalVars.LoadingState.ServerAllDataFinished)
        {
            CheckVersion();
        }
        else if (GlobalVars.Instance.IsLoading == GlobalVars.LoadingState.AppStart)
        {
            // GetAdminData's callback moves the state to LoadingAdminFinished or to ServerError.
            serverController.GetAdminData(new ServerController.AdminDataFinishedCallback(AdminFileLoadedCallback));
        }
        else if (GlobalVars.Instance.IsLoading == GlobalVars.LoadingState.LoadingAdminFinished)
        {
            // A server admin version newer than the app's ADMINFILEVERSION stops loading at the
            // version screen.
            if (GlobalVars.Instance.ServerAdminFileVersion > GlobalVars.Instance.ADMINFILEVERSION)
            {
                GotoVersionScreen();
            }
            else
            {
                serverController.GetPromoData();
            }
        }
        else if (GlobalVars.Instance.IsLoading == GlobalVars.LoadingState.LoadingPromoFinished)
        {
            serverController.GetGameData(new ServerController.GameDataFinishedCallback(DataFileLoadedCallback));
        }
        else if (GlobalVars.Instance.IsLoading == GlobalVars.LoadingState.LoadingDataFinished)
        {
            serverController.GetDealsData(new ServerController.DealsDataFinishedCallback(DealsFileLoadedCallback));
        }
        else if (GlobalVars.Instance.IsLoading == GlobalVars.LoadingState.LoadingDealsFinished)
        {
            // With IAPBYPASS set, purchase setup is skipped by jumping straight to
            // GetIAPPurchasePricesFinished.
            GlobalVars.Instance.SetData();
            if (!GlobalVars.Instance.IAPBYPASS)
            {
                UnityIAPController.Instance.Initialize();
            }
            else
            {
                GlobalVars.Instance.IsLoading = GlobalVars.LoadingState.GetIAPPurchasePricesFinished;
            }
        }
        else if (GlobalVars.Instance.IsLoading == GlobalVars.LoadingState.GoogleIAPInit)
        {
            // While the state is GoogleIAPInit, this checks each frame until the IAP controller
            // reports itself initialised.
            if (UnityIAPController.Instance.IsInitialized())
            {
                GlobalVars.Instance.PurchasesDownloaded = true;
                GlobalVars.Instance.IsLoading = GlobalVars.LoadingState.GetIAPPurchasePricesFinished;
            }
        }
        else if (GlobalVars.Instance.IsLoading == GlobalVars.LoadingState.GetIAPUserFinished)
        {
        }
        else if (GlobalVars.Instance.IsLoading == GlobalVars.LoadingState.GetIAPGetPreviousFinished)
        {
        }
        else if (
            GlobalVars.Instance.IsLoading == GlobalVars.LoadingState.GetIAPPurchasePricesFinished
            && serverController.BannersAreLoaded()
            && serverController.DealsAreLoaded())
        {
            // Reaching this also needs both banners and deals to be loaded, so the state holds
            // until they are.
            GlobalVars.Instance.IsLoading = GlobalVars.LoadingState.ServerAllDataFinished;
        }
    }

    void CheckVersion()
    {
        // Moves the state off ServerAllDataFinished first so this check runs only once; StartMenus
        // matches no branch in Update, leaving it idle.
        GlobalVars.Instance.IsLoading = GlobalVars.LoadingState.StartMenus;
        // Maintenance is tested before the version, and only the exact string "on" turns it on.
        if (GlobalVars.Instance.ServerMaintenance == "on")
        {
            GlobalVars.Instance.SetDebugText("DebugText ServerMaintenance");
            GotoMaintenance();
        }
        else if (GlobalVars.Instance.ServerAdminFileVersion > GlobalVars.Instance.ADMINFILEVERSION)
        {
            GlobalVars.Instance.SetDebugText("DebugText GotoVersionCheck");
            GotoVersionScreen();
        }
        else
        {
            GoogleAnalyticsController.reportLaunchAppEvent();
            GlobalVars.Instance.SetDebugText("DebugText reportLaunchAppEvent");
            Debug.Log("amazonsku reportLaunchAppEvent");
            GotoMainMenu();
        }
    }

    void GotoVersionScreen()
    {
        VersionMenu.SetActive(true);
        if (GlobalVars.Instance.FIRETV)
        {
            VersionButton.Select();
        }
        GoogleAnalyticsController.reportVersionScreen();
        // VersionScreen matches no branch in Update, so loading stops here.
        GlobalVars.Instance.IsLoading = GlobalVars.LoadingState.VersionScreen;
    }

    public void GotoVersionStore()
    {
        Application.OpenURL(GlobalVars.Instance.gameURL);
        GoogleAnalyticsController.reportVersionButtonEvent();
    }

    void GotoMaintenance()
    {
        MaintenanceMenu.SetActive(true);
        GoogleAnalyticsController.reportMaintenanceScreen();
    }

    public void GotoNetworkErrorScreen()
    {
        NetworkMenu.SetActive(true);
        if (GlobalVars.Instance.FIRETV)
        {
            NetworkButton.Select();
        }
    }

    public void ClickedNetworkErrorButton()
    {
        // The network error button quits the app rather than retrying.
        Application.Quit();
    }

    void GotoMainMenu()
    {
        // nextScene loads after duration seconds of scaled time, since GoHome uses WaitForSeconds.
        StartCoroutine(GoHome(duration));
    }

    /// <summary>
    /// Each of the three load callbacks ignores the error text and maps success to its finished
    /// state and failure to ServerError.
    /// </summary>
    public void AdminFileLoadedCallback(bool success, string error)
    {
        if (success)
        {
            GlobalVars.Instance.IsLoading = GlobalVars.LoadingState.LoadingAdminFinished;
        }
        else
        {
            GlobalVars.Instance.IsLoading = GlobalVars.LoadingState.ServerError;
        }
    }

    public void DealsFileLoadedCallback(bool success, string error)
    {
        if (success)
        {
            GlobalVars.Instance.IsLoading = GlobalVars.LoadingState.LoadingDealsFinished;
        }
        else
        {
            GlobalVars.Instance.IsLoading = GlobalVars.LoadingState.ServerError;
        }
    }

    public void DataFileLoadedCallback(bool success, string error)
    {
        if (success)
        {
            GlobalVars.Instance.IsLoading = GlobalVars.LoadingState.LoadingDataFinished;
        }
        else
        {
            GlobalVars.Instance.IsLoading = GlobalVars.LoadingState.ServerError;
        }
    }
}
