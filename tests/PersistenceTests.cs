using UnityEngine;
using Xunit;

// PersistentData saving and loading a model's graph in the persistent folder.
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
    public void AppVarsGraphSurvivesARestart()
    {
        GameRun.Launch(null);
        AppVars vars = AppVarsWithData();
        Assert.False(vars.GetComponent<PersistentData>().LoadData());
        vars.BankCoins = 120;
        vars.BestDistance = 42.5f;
        vars.GetComponent<PersistentData>().SaveData();

        GameRun.Launch(null, newFolder: false);
        vars = AppVarsWithData();
        Assert.True(vars.GetComponent<PersistentData>().LoadData());
        Assert.Equal(120, vars.BankCoins);
        Assert.Equal(42.5f, vars.BestDistance);
    }
}
