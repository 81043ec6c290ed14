/*
 * Handles the back key for the menus. Other code records the open menu and the state to return to
 * through the Set methods. Update reads these: releasing Escape or joystick button 1 closes the
 * open settings, store, achievements or more-games screen and sets MenuState back to PrevState. On
 * the main menu it quits only when the Escape press also happened there. The first instance is
 * kept as Instance and survives scene loads.
 */
using UnityEngine;




public class BackButtonController : MonoBehaviour
{
    public enum MenuStates
    {
        MainMenu, Settings, Store, Achievements, MoreGames, StandBy
    }
    /// <summary>
    /// Both states are static, so every instance and every scene shares them.
    /// </summary>
    static MenuStates PrevState = MenuStates.MainMenu;
    static MenuStates MenuState = MenuStates.MainMenu;

    AppModel appModel;

    public static BackButtonController _instance;
    public static BackButtonController Instance { get { return _instance; } }
    /// <summary>
    /// Only the first Awake sets Instance. Later instances are kept and also run Update against the
    /// same static state.
    /// </summary>
    static bool created;
    /// <summary>
    /// This flag is set when Escape goes down on the main menu and cleared on every back release.
    /// Quitting therefore needs both the press and the release on the main menu, and a joystick
    /// button 1 release alone never quits.
    /// </summary>
    bool quitApp;

    void Awake()
    {
        if (!created)
        {
            _instance = this;
            DontDestroyOnLoad(this.gameObject);
            created = true;
        }
        appModel = MonoSingleton<AppModel>.Get();
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (MenuState == MenuStates.MainMenu)
            {
                quitApp = true;
            }
        }
        if (Input.GetKeyUp(KeyCode.Escape) || Input.GetKeyUp(KeyCode.JoystickButton1))
        {
            if (MenuState == MenuStates.Settings)
            {
                appModel.appSession.CloseSettings();
                // Closing settings also saves the settings and the global data and reports the
                // exit.
                appModel.settings.Save();
                GlobalVars.Instance.SaveData();
                GoogleAnalyticsController.reportSettingsExitEvent();

                ButtonSelectorController.Instance.SelectButton();
                SetMenuStateToPrevState();
            }
            else if (MenuState == MenuStates.Store)
            {
                appModel.appSession.CloseStoreMenu();
                SetMenuStateToPrevState();
            }
            else if (MenuState == MenuStates.Achievements)
            {
                appModel.appSession.CloseAchievements();

                ButtonSelectorController.Instance.SelectButton();
                SetMenuStateToPrevState();
            }
            else if (MenuState == MenuStates.MoreGames)
            {
                appModel.appSession.CloseMoreGames();
                GoogleAnalyticsController.reportMoreGamesExitButtonEvent();

                ButtonSelectorController.Instance.SelectButton();
                SetMenuStateToPrevState();
            }
            else if (MenuState == MenuStates.MainMenu)
            {
                if (quitApp)
                {
                    Application.Quit();
                }
            }
            quitApp = false;
        }
    }

    public void SetPrevMainMenu()
    {
        PrevState = MenuStates.MainMenu;
    }
    public void SetPrevStandBy()
    {
        PrevState = MenuStates.StandBy;
    }
    public void SetMainMenu()
    {
        MenuState = MenuStates.MainMenu;
    }
    public void SetSettings()
    {
        MenuState = MenuStates.Settings;
    }
    public void SetAchievements()
    {
        MenuState = MenuStates.Achievements;
    }
    public void SetMoreGames()
    {
        MenuState = MenuStates.MoreGames;
    }
    public void SetStore()
    {
        MenuState = MenuStates.Store;
    }
    public void SetStandBy()
    {
        MenuState = MenuStates.StandBy;
    }

    /// <summary>
    /// PrevState itself is left unchanged. The shown setters only ever give it MainMenu or StandBy.
    /// </summary>
    public void SetMenuStateToPrevState()
    {
        MenuState = PrevState;
    }

}
