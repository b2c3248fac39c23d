// Stand-in for the game-services sign-in plug-in (not rebuilt): a sign-in, achievements and a
// leaderboard that print what they would show.
using System;
using System.Collections.Generic;
using StandIn;

public static class PlayGameServices
{
    static bool signedIn;
    static readonly List<string> unlocked = new List<string>();

    static PlayGameServices()
    {
        Engine.Cleared += () =>
        {
            signedIn = false;
            unlocked.Clear();
        };
    }

    public static bool isSignedIn() => signedIn;

    /// <summary>
    /// Sign-in here always succeeds at once, while the real service signs in asynchronously and can
    /// fail.
    /// </summary>
    public static void authenticate()
    {
        signedIn = true;
        Console.WriteLine("Game services: signed in");
    }

    public static void unlockAchievement(string achievementId, bool showsCompletionNotification)
    {
        if (!unlocked.Contains(achievementId)) unlocked.Add(achievementId);
        Console.WriteLine("Game services: achievement unlocked " + achievementId);
    }

    public static void showAchievements() =>
        Console.WriteLine("Game services: achievements [" + string.Join(", ", unlocked) + "]");

    public static void showLeaderboard(string leaderboardId) =>
        Console.WriteLine("Game services: leaderboard " + leaderboardId + " shown");
}
