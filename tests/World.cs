/*
 * The tests' host: starts the app as the player does (scene "main" on an empty PlayerPrefs file)
 * and drives it with the player's own commands.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class World
{
    static readonly string prefsFile = Path.Combine(Path.GetTempPath(), "planet-tests-" + Environment.ProcessId + ".json");

    static World()
    {
        Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", prefsFile);
        Environment.SetEnvironmentVariable("LANG", "en_US.UTF-8");
    }

    /// <summary>A first start: empty PlayerPrefs, save what `prefs` sets, then load the scene.</summary>
    public static void Start(Action prefs = null, string scene = "main")
    {
        File.Delete(prefsFile);
        Engine.Reset();
        UnityEngine.Random.InitState(1);
        prefs?.Invoke();
        PlayerPrefs.Save();
        Program.Start(scene);
    }

    /// <summary>The next start of the app: what was saved stays.</summary>
    public static void Restart()
    {
        PlayerPrefs.Save();
        Engine.Reset();
        Program.Start("main");
    }

    /// <summary>Runs a player command, which must be understood.</summary>
    public static void Do(string command)
    {
        Assert.Null(Program.Command(command));
        Assert.Empty(Engine.Errors);
    }

    public static void Click(string name) { Do("click " + name); }
    public static void Wait(float seconds) { Do("wait " + seconds.ToString(System.Globalization.CultureInfo.InvariantCulture)); }
    public static void Back() { Do("back"); }

    /// <summary>Taps a world point through the main camera.</summary>
    public static void TapWorld(Vector3 world)
    {
        var v = GameManager.I().mCamera.WorldToViewportPoint(world);
        Do("tap " + (int)Math.Round(v.x * UnityEngine.Screen.width) + " " + (int)Math.Round(v.y * UnityEngine.Screen.height));
    }

    /// <summary>Ends the intro with a tap once the intro camera has played, as a player does first.</summary>
    public static void PastIntro() { Wait(2); Do("tap 540 960"); }

    /// <summary>Starts a game from the home through the normal ready window.</summary>
    public static void StartGame()
    {
        Click("g_MainHome/BtnStart");
        Click("mReadyWin/BtnStart");
    }

    public static string Text(UnityEngine.UI.Text t) { return t.text; }
}
