using UnityEngine;
using Xunit;

// PersistentData loading a model's graph from the persistent folder when none was saved (HomeTests saves and reloads).
public class PersistenceTests
{
    static AppVars AppVarsWithData()
    {
        AppVars vars = null;
        Engine.Building(() =>
        {
            new GameObject("GlobalVars").AddComponent<GlobalVars>();
            vars = new GameObject("AppVars").AddComponent<AppVars>();
            vars.gameObject.AddComponent<PersistentData>().dataFileName = "appvars.dat";
        });
        return vars;
    }

    [Fact]
    public void LoadingWithNoSavedFileLoadsNothing()
    {
        GameRun.Launch(null);
        Assert.False(AppVarsWithData().GetComponent<PersistentData>().LoadData());
    }
}
