using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Runs the game through the host in this process, as a new launch would: a fresh engine, the game's statics back to
// their first values, the persistent folder of the test, and the log of the run captured.
public static class GameRun
{
    static readonly List<KeyValuePair<FieldInfo, object>> firstStatics = Statics();
    static readonly TextWriter console = Console.Out;
    static StringWriter log = new StringWriter();

    public static string DataPath { get; private set; }

    // The statics of the game's types, those of closed generic bases such as MonoMultiton<SFXManager> included.
    static List<KeyValuePair<FieldInfo, object>> Statics()
    {
        Assembly game = typeof(GlobalVars).Assembly;
        return game.GetTypes()
            .SelectMany(t => new[] { t, t.BaseType, t.BaseType == null ? null : t.BaseType.BaseType })
            .Where(t => t != null && t.Assembly == game && !t.ContainsGenericParameters)
            .Distinct()
            .SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            .Where(f => !f.IsLiteral && !f.IsInitOnly)
            .Select(f => new KeyValuePair<FieldInfo, object>(f, f.GetValue(null)))
            .ToList();
    }

    // A first launch in a new persistent folder, or a later launch in the folder of the last one; with no scene,
    // only the engine and the game's statics start afresh.
    public static void Launch(string scene = "Splash", bool newFolder = true)
    {
        // The last launch's app closes first, writing its PlayerPrefs as Unity does on quit.
        if (DataPath != null)
        {
            PlayerPrefs.Save();
        }
        if (newFolder || DataPath == null)
        {
            DataPath = Path.Combine(Path.GetTempPath(), "wokrabbit-tests", Guid.NewGuid().ToString("N"));
        }
        Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", DataPath);
        foreach (KeyValuePair<FieldInfo, object> field in firstStatics)
        {
            // A collection (a registry) starts empty again.
            bool registry = field.Value is System.Collections.ICollection && !(field.Value is Array);
            field.Key.SetValue(null, registry ? Activator.CreateInstance(field.Value.GetType()) : field.Value);
        }
        Engine.Reset();
        log = new StringWriter();
        Console.SetOut(log);
        if (scene != null)
        {
            Host.Start(scene);
        }
    }

    // Home after the start-up.
    public static void LaunchHome(bool newFolder = true)
    {
        Launch("Splash", newFolder);
        Do("wait 20");
        Assert.Equal("Home", Engine.ActiveScene);
    }

    // Home, Play, and the run under way.
    public static GameController Play(bool newFolder = true)
    {
        LaunchHome(newFolder);
        Do("click MainMenu/PlayButton", "wait 5");
        return Get<GameController>("GameController");
    }

    // An item of the group (from its first pool unless told) placed at an offset from the rabbit, in sequence coordinates.
    public static TerrainSequenceTraveler Place(string group, GameController game, float along, float height, int pool = 0)
    {
        TerrainSequenceTraveler item = ItemsSource.Get().GetPoolsGroup(group).pools[pool].Get().GetComponent<TerrainSequenceTraveler>();
        PathVector rabbit = game.wokRabbit.wokJumper.terrainSequenceTraveler.GetPositionInSequence();
        item.SetPositionInSequence(new PathVector(rabbit.tangentValue + along, rabbit.normalValue + height));
        return item;
    }

    // Runs host commands and returns what they printed, the game's log included.
    public static string Do(params string[] commands)
    {
        int start = log.GetStringBuilder().Length;
        foreach (string command in commands)
        {
            string output = Host.Execute(command);
            if (!string.IsNullOrEmpty(output))
            {
                log.WriteLine(output);
            }
        }
        return log.ToString().Substring(start);
    }

    public static string Log
    {
        get { return log.ToString(); }
    }

    public static GameObject Find(string path)
    {
        GameObject found = Engine.Find(path);
        Assert.True(found != null, "no object " + path);
        return found;
    }

    public static T Get<T>(string path) where T : class
    {
        return Find(path).GetComponent<T>();
    }
}
