/*
 * Singleton root holding the scene's app-wide services and models, which other code reaches
 * through MonoSingleton<AppModel>.Get(), as AchievementNewModel does to add bank coins. Awake runs
 * the base singleton setup, then throws if any of the checked references was left unassigned in
 * the inspector, so a missing link stops startup at once instead of failing later at first use.
 */
using UnityEngine;
using System;
using AdvancedInspector;

public class AppModel : MonoSingleton<AppModel>
{
    [Expandable(false)]
    public SceneLoader sceneLoader;
    public AppSession appSession;
    public PersistentDataManager persistentDataManager;

    [Expandable(false)]
    public Settings settings;

    [Expandable(false)]
    public FTUE ftue;

    [Expandable(false)]
    public AppVars appVars;

    [Expandable(false)]
    public StoreModel storeModel;

    /// <summary>
    /// trophiesModel and achievementsModel share the AchievementsModel type but are separate
    /// inspector slots, and Awake requires both.
    /// </summary>
    [Expandable(false)]
    public AchievementsModel trophiesModel;

    [Expandable(false)]
    public SFXManager uiSFX;

    public BackgroundMusic backgroundMusic;

    public AchievementsModel achievementsModel;

    public DealsModel dealsModel;

    /// <summary>
    /// The only field Awake does not check, since an enum always has a value.
    /// </summary>
    public ResultsBannerChooser.PromotionTypes PromotionType;

    protected override void Awake()
    {
        // The base setup runs before the checks, so it has already happened when one of them
        // throws.
        base.Awake();

        Debug.LogFormat("d(-.-)b AppModel.Awake()");

        if (sceneLoader == null)
            throw new InvalidOperationException("sceneLoader can not be null. It must be assigned in the inspector.");

        if (settings == null)
            throw new InvalidOperationException("settings can not be null. It must be assigned in the inspector.");

        if (persistentDataManager == null)
            throw new InvalidOperationException("persistentDataManager can not be null. It must be assigned in the inspector.");

        if (ftue == null)
            throw new InvalidOperationException("ftue can not be null. It must be assigned in the inspector.");

        if (appSession == null)
            throw new InvalidOperationException("appSession can not be null. It must be assigned in the inspector.");

        if (appVars == null)
            throw new InvalidOperationException("appVars can not be null. It must be assigned in the inspector.");

        if (storeModel == null)
            throw new InvalidOperationException("storeModel can not be null. It must be assigned in the inspector.");

        if (trophiesModel == null)
            throw new InvalidOperationException("trophiesModel can not be null. It must be assigned in the inspector.");

        if (uiSFX == null)
            throw new InvalidOperationException("uiSFX can not be null. It must be assigned in the inspector.");

        if (backgroundMusic == null)
            throw new InvalidOperationException("backgroundMusic can not be null. It must be assigned in the inspector.");

        if (achievementsModel == null)
            throw new InvalidOperationException("achievementsModel can not be null. It must be assigned in the inspector.");

        if (dealsModel == null)
            throw new InvalidOperationException("dealsModel can not be null. It must be assigned in the inspector.");
    }
}
