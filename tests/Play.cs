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
    public static void Start(string prefsFile = null, bool testScene = false, Action beforeFirstFrame = null)
    {
        Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", prefsFile ?? NewPrefsFile());
        output = new StringWriter();
        Console.SetOut(output);
        if (testScene) SceneBuilder.BuildTest();
        else SceneBuilder.BuildMain();
        beforeFirstFrame?.Invoke();
        Engine.Frame();
    }

    /// <summary>Runs the commands and returns what was printed since the last call.</summary>
    public static string Do(params string[] commands)
    {
        foreach (string command in commands) Commands.Run(command);
        string text = output.ToString();
        output.GetStringBuilder().Clear();
        Assert.True(Engine.errors == 0, text);
        return text;
    }

    public static GameManager Game => GameManager.instance;

    public static string NewPrefsFile() => Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".prefs");

    /// <summary>Runs frames until the condition holds; fails after the given game seconds.</summary>
    public static void Until(Func<bool> condition, float seconds = 30)
    {
        for (float t = 0; !condition(); t += Engine.step)
        {
            Assert.True(t < seconds, "timed out");
            Engine.Frame();
        }
    }

    /// <summary>After Start: past the tutorial, through the shop (with the given commands there),
    /// into the given mission.</summary>
    public static void Mission(int mission, params string[] inShop)
    {
        Game.userData.isTutorialDone = true;
        Do("click Play PlayClick");
        Do(inShop);
        LoadNext(mission);
        Do("click Play PlayClick");
        Until(() => Game.currentStatus == RProject.GameStatus.Run);
    }

    /// <summary>The next mission that loads is the given one; runs until it runs.</summary>
    public static void NextMission(int mission)
    {
        LoadNext(mission);
        Until(() => Game.currentStatus == RProject.GameStatus.Run);
    }

    static void LoadNext(int mission)
    {
        Action choose = null;
        choose = () =>
        {
            if (Game.currentStatus != RProject.GameStatus.LoadMission) return;
            Game.mission = mission;
            Game.StatusChange -= choose;
        };
        Game.StatusChange += choose;
    }

    /// <summary>Waits for the kick, then drags from the player to the goal-mouth point (x, y).</summary>
    public static string Kick(float x, float y)
    {
        Until(() => Player.currentStatus == RProject.PlayerStatus.Kick);
        Do("wait 0.5");
        UnityEngine.Vector3 from = UnityEngine.Camera.main.WorldToScreenPoint(Player.transform.position + UnityEngine.Vector3.up);
        UnityEngine.Vector3 to = UnityEngine.Camera.main.WorldToScreenPoint(new UnityEngine.Vector3(x, y, SceneBuilder.GoalZ - 1));
        return Do($"drag {from.x:F0} {from.y:F0} {to.x:F0} {to.y:F0}");
    }

    public static PlayerController Player => Game.mainCharacterController.playerController;
}
