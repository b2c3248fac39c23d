using System;
using System.IO;
using StandIn;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Drives the host's scene with its typed commands and collects what it prints.
/// </summary>
public static class Play
{
    static StringWriter output = new StringWriter();

    /// <summary>A fresh scene with its own saved-data file (kept when given).</summary>
    public static void Start(string prefsFile = null, bool testScene = false)
    {
        Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", prefsFile ?? Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".prefs"));
        output = new StringWriter();
        Console.SetOut(output);
        if (testScene) SceneBuilder.BuildTest();
        else SceneBuilder.BuildMain();
        Engine.Frame();
    }

    /// <summary>Runs the commands and returns what was printed since the last call.</summary>
    public static string Do(params string[] commands)
    {
        foreach (string command in commands) Commands.Run(command);
        string text = output.ToString();
        output.GetStringBuilder().Clear();
        return text;
    }

    public static GameManager Game => GameManager.instance;
}
