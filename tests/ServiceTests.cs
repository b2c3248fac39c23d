/*
 * Checks saved data and the outside services: billing, saved preferences across restarts,
 * game-service sign-in and achievements, the rating prompt, the country lookup from the device
 * position, and the banner ad. PlayToResults plays one short mission through to the Result screen,
 * so tests can look at what a finished game records. The country test starts a local
 * GeocoderServer on a port from FreePort and points maps.googleapis.com at it through WWW_HOSTS.
 * It then runs real frames with RunFor, because the reply arrives over a real socket rather than
 * in simulated time. Billing.SetPaidForTest, Application.internetReachability and environment
 * variables set up the outside world before or between Play.Start calls.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.Net;
using System.Net.Sockets;
using RProject;
using StandIn;
using UnityEngine;
using Xunit;

/// <summary>
/// Saved data and the outside services (issue jobs 4, 11 rate, 14, 15, 19, 21, 32).
/// </summary>
public class ServiceTests
{
    /// <summary>A game with a goal and a near miss, ended by the time running out.</summary>
    static void PlayToResults(params string[] inShop)
    {
        Play.Mission(1, inShop);
        Play.Do("key LeftArrow", "key D");
        Play.Kick(0, 1.85f);
        Play.NextMission(1);
        // Setting the play time to one more than the time already played ends the mission by its
        // clock soon afterwards, and Until waits for the Result status.
        Play.Game.timePlay = Play.Game.currentTimePlay + 1;
        Play.Until(() => Play.Game.currentStatus == GameStatus.Result);
    }

    [Fact]
    public void BuyingAsksAndAddsOnlyWhenPaid()
    {
        Play.Start();
        string screen = Play.Do("click Play PlayClick", "click Buy0 BtnSttClick", "show");
        // Payment is off by default, so answering Yes logs an unpaid purchase and the inventory
        // stays at 0.
        Assert.Contains("NoticeCaption: Buy 5 boost Extra Score for 0.99 $ ?", screen);
        Assert.Contains("Billing: purchase boost_0 not paid", Play.Do("click Yes ApplyClick"));
        Assert.Equal(0, Play.Game.GetAmountInvenBoot(ItemType.ExtraScore));
        // Once payment succeeds, the same purchase adds the 5 Extra Score boosts named in the
        // caption.
        Billing.SetPaidForTest(true);
        Play.Do("click Buy0 BtnSttClick", "click Yes ApplyClick");
        Assert.Equal(5, Play.Game.GetAmountInvenBoot(ItemType.ExtraScore));
        Assert.Contains("Amount0:  x 5", Play.Do("show"));
    }

    [Fact]
    public void SavedDataSurvivesARestartUntilCleared()
    {
        // The same prefs file is passed to all three starts, so each start reads what the one
        // before it saved.
        string prefs = Play.NewPrefsFile();
        Play.Start(prefs);
        Play.Game.AddBoot(ItemType.Shield, 2);
        // Sound is turned off before the game so the restart can be checked for a missing whistle
        // and a kept setting.
        Play.Do("click Setting SettingClick", "click Sound OnPointerClick", "click SettingExit ExitClick");
        PlayToResults();
        int best = Play.Game.userData.bestScore;
        string country = Play.Game.userData.countryCode;
        Assert.True(best > 0);

        Play.Start(prefs);
        Assert.Equal(best, Play.Game.userData.bestScore);
        Assert.Equal(country, Play.Game.userData.countryCode);
        Assert.False(Play.Game.userData.isEnableSound);
        Assert.True(Play.Game.userData.isTutorialDone);
        Assert.Equal(2, Play.Game.GetAmountInvenBoot(ItemType.Shield));
        string shown = Play.Do("wait 1", "show");
        Assert.DoesNotContain("Sound: Whistle", shown);
        Assert.Contains("BestScore: " + best, shown);

        // Clearing isLoadData before the first frame makes the start ignore the file: defaults
        // come back and the bestScore key is gone.
        Play.Start(prefs, beforeFirstFrame: () => GameManager.instance.isLoadData = false);
        Assert.Equal(0, Play.Game.userData.bestScore);
        Assert.True(Play.Game.userData.isEnableSound);
        Assert.False(PlayerPrefs.HasKey("bestScore"));

        // The key is written back first so that ClearData has something to remove before the next
        // start.
        PlayerPrefs.SetInt("bestScore", best);
        Play.Game.ClearData();
        Play.Start(prefs);
        Assert.Equal(0, Play.Game.userData.bestScore);
    }

    [Fact]
    public void AchievementsAndLeaderboardNeedAConnectionAndASignIn()
    {
        Play.Start();
        // With no network, the Achievement button shows a connection failure instead of the
        // sign-in question.
        Application.internetReachability = NetworkReachability.NotReachable;
        Assert.Contains("NoticeCaption: Failed to connect to Google.", Play.Do("click Achievement AchiClick", "show"));
        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        Play.Do("click Ok OkClick");
        Assert.Contains("Do you want to login google?", Play.Do("click Leaderboard ScoreClick", "show"));
        // Signing in through the Leaderboard question also opens the achievements, which are still
        // empty.
        Assert.Contains("Game services: signed in", Play.Do("click Yes ApplyClick"));
        Assert.Contains("Game services: leaderboard YOUR_LEADERBOARD_ID shown", Play.Do("click Leaderboard ScoreClick"));
        Assert.Contains("Game services: achievements []", Play.Do("click Achievement AchiClick"));

        // A finished game with a best score of at least 100 unlocks the first achievement and
        // shows a notice.
        PlayToResults();
        Assert.True(Play.Game.userData.bestScore >= 100);
        string screen = Play.Do("show");
        Assert.Contains("NoticeCaption: Achievement unlocked !", screen);
        Assert.Contains("Game services: achievements [YOUR_ACHIEVEMENT_ID_FIRST_START]", Play.Do("click Ok OkClick", "click ResultAchievement AchiClick"));
    }

    [Fact]
    public void RateOpensTheStoreAndThanks()
    {
        Play.Start();
        // Setting the Result status directly reaches the Rate button without playing a mission.
        Play.Game.SetStatus(GameStatus.Result);
        string output = Play.Do("click Rate RateClick", "show");
        Assert.Contains("NoticeCaption: Please rate and review", output);
        output = Play.Do("click Yes ApplyClick", "show");
        Assert.Contains("OpenURL market://details?id=", output);
        Assert.Contains("NoticeCaption: Thank you.", output);
        // After No, no notice is left open.
        Assert.DoesNotContain("(notice open)", Play.Do("click Ok OkClick", "click Rate RateClick", "click No CancelClick", "show"));
        Assert.Contains("== Screens: Menu", Play.Do("click ResultMenu MenuClick", "show"));
    }

    static int FreePort()
    {
        // Port 0 lets the operating system choose a free loopback port. The listener is stopped so
        // the port is free for the caller.
        TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        return port;
    }

    /// <summary>
    /// Runs engine frames in real time until done returns true or realSeconds pass; the 2 ms sleep
    /// yields between frames.
    /// </summary>
    static void RunFor(float realSeconds, Func<bool> done)
    {
        Stopwatch watch = Stopwatch.StartNew();
        while (!done() && watch.Elapsed.TotalSeconds < realSeconds)
        {
            Engine.Frame();
            System.Threading.Thread.Sleep(2);
        }
    }

    [Fact]
    public void TheCountryIsDetectedFromTheDevicePosition()
    {
        int port = FreePort();
        using GeocoderServer geocoder = new GeocoderServer(port);
        Environment.SetEnvironmentVariable("WWW_HOSTS", "maps.googleapis.com=127.0.0.1:" + port);
        CultureInfo culture = CultureInfo.CurrentCulture;
        try
        {
            Environment.SetEnvironmentVariable("DEVICE_LOCATION", "34.05,-118.25");
            // A culture with a comma decimal separator checks that the lookup still gives a
            // country when decimals would be written with a comma.
            CultureInfo.CurrentCulture = new CultureInfo("") { NumberFormat = { NumberDecimalSeparator = "," } };
            Play.Start();
            RunFor(10, () => Play.Game.userData.countryCode != "");
            Assert.Equal("US", Play.Game.userData.countryCode);
            Assert.Equal("CA", Play.Game.userData.countryState);
            Assert.Equal("California", ConfigManager.instance.configTeam.GetConfigByCountryCode("US", "CA").name);

            Environment.SetEnvironmentVariable("DEVICE_LOCATION", "0,0");
            Play.Start();
            // done is always false, so the full 2 seconds pass; position 0,0 gives no country.
            RunFor(2, () => false);
            Assert.Equal("", Play.Game.userData.countryCode);

            Environment.SetEnvironmentVariable("WWW_HOSTS", "maps.googleapis.com=127.0.0.1:" + FreePort());
            Environment.SetEnvironmentVariable("DEVICE_LOCATION", "34.05,-118.25");
            Play.Start();
            bool failed = false;
            // The assignment inside the lambda keeps the last check, so failed records whether the
            // error line appeared before the time ran out.
            RunFor(10, () => failed = Play.Do().Contains("getGeographicalCoordinatesCoroutine www.error"));
            Assert.True(failed);
            Assert.Equal("", Play.Game.userData.countryCode);

            // With no device location, location is reported as disabled by the user and no country
            // is set.
            Environment.SetEnvironmentVariable("DEVICE_LOCATION", null);
            Play.Start();
            Assert.Contains("Input.location.isEnabledByUser = false", Play.Do("wait 0.1"));
            Assert.Equal("", Play.Game.userData.countryCode);
        }
        finally
        {
            // The culture and both variables are restored even when an assertion fails, so later
            // tests see the defaults.
            CultureInfo.CurrentCulture = culture;
            Environment.SetEnvironmentVariable("DEVICE_LOCATION", null);
            Environment.SetEnvironmentVariable("WWW_HOSTS", null);
        }
    }

    [Fact]
    public void TheBannerShowsInTheShopOnly()
    {
        Play.Start();
        Assert.False(AdService.bannerShown);
        // Opening the shop shows the banner, and going Back hides it.
        Assert.Contains("Ads: banner shown", Play.Do("click Play PlayClick"));
        Assert.True(AdService.bannerShown);
        Play.Do("click Back BackClick");
        Assert.False(AdService.bannerShown);
        // Starting a mission from the shop also hides the banner, even after Escape and No in
        // between.
        Play.Do("click Play PlayClick", "key Escape", "click No CancelClick", "click Play PlayClick");
        Assert.False(AdService.bannerShown);
    }
}
