using System;
using System.IO;
using UnityEngine;
using Xunit;
using _PreLoader;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the host afresh from empty prefs, as a new install; each test types commands into it as
/// a player would.
/// </summary>
public abstract class GameTest
{
    readonly StringWriter output = new StringWriter();
    protected readonly string started;

    protected GameTest()
    {
        File.Delete(PlayerPrefs.path);
        PluginsInitialization.isRemoveAds = PluginsInitialization.isRewarded = false;
        Console.SetOut(output);
        started = Restart();
    }

    // Starts the host again, as a new run of the program, and returns what it printed.
    protected string Restart() => Printed(Host.Start);

    // Types the commands and returns what they printed; the host must take each of them.
    protected string Enter(params string[] commands)
    {
        string printed = Printed(() => Array.ForEach(commands, Host.Command));
        Assert.DoesNotContain("error:", printed);
        return printed;
    }

    // Plays through the menus into level N of the career, with N the saved progress.
    protected string StartLevel(int level) => Enter("DataStorage.Level " + level, "MainMenu.ControlsHandling Play",
        "ModeSelection.ControlsHandling Next", "LevelSelection.ControlsHandling Select");

    string Printed(Action action)
    {
        int from = output.GetStringBuilder().Length;
        action();
        return output.ToString().Substring(from);
    }

    protected static GameObject Find(string name) => GameObject.Find(name);
    protected static T Find<T>(string name) => GameObject.Find(name).GetComponent<T>();
}
