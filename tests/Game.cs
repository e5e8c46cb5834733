using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Launches the example's scene and plays its actions, as the start does.</summary>
static class Game
{
    /// <summary>A first launch: empty PlayerPrefs and a reset engine; gives back its log.</summary>
    public static string Fresh(int width = 1280, int height = 720, string language = "en")
    {
        PlayerPrefs.DeleteAll();
        return Relaunch(width, height, language);
    }

    /// <summary>A later launch that finds what the earlier one saved; gives back its log.</summary>
    public static string Relaunch(int width = 1280, int height = 720, string language = "en") => Logged(() =>
    {
        Engine.Reset();
        Scene.Build(width, height, language);
        Engine.Frame();
    });

    /// <summary>Plays the actions and gives back what they wrote to the log.</summary>
    public static string Do(params string[] actions) => Logged(() =>
    {
        foreach (string action in actions)
            Assert.Null(Program.Act(action));
    });

    static string Logged(Action act)
    {
        TextWriter console = Console.Out;
        StringWriter log = new StringWriter();
        Console.SetOut(log);
        try
        {
            act();
        }
        finally
        {
            Console.SetOut(console);
        }
        return log.ToString();
    }

    public static T Get<T>(string name)
    {
        GameObject found = Scene.Find(name);
        Assert.True(found != null, name + " is not shown");
        return found.GetComponent<T>();
    }

    /// <summary>The level grid's buttons, in the order they were made.</summary>
    public static ButtonLevel[] LevelButtons() =>
        Engine.Objects.Where(g => g.activeInHierarchy).Select(g => g.GetComponent<ButtonLevel>()).Where(b => b != null).ToArray();

    public static bool Shown(string name) => Scene.Find(name) != null;
}
