/*
 * Drives the menu, boost shop, mission countdown, pause, settings and quit dialogs with text
 * commands ("click Name Handler", "key Name", "wait seconds", "show"), then checks both the screen
 * text and the game state read through Play.Game, GuiManager and Engine. Each test calls
 * Play.Start before its commands, and BackKeyAsksBeforeQuittingOrLeavingAGame calls it a second
 * time to test leaving a mission from a fresh game. Screen checks search the "show" output for
 * labelled fields such as "BestScore: 350" or a "== Screens:" line that lists the open screens.
 */
using System;
using System.IO;
using RProject;
using StandIn;
using UnityEngine;
using Xunit;

/// <summary>
/// The menu and screens through the host's commands (issue jobs 1, 2, 3, 12, 13, 17, 22, 23).
/// </summary>
public class ScreenTests
{
    [Fact]
    public void StartShowsTheMenuWithBestScoreAndCup()
    {
        // A fresh file under a new GUID keeps saved values from other tests out; the best score is
        // written before Start so the menu has 350 to show.
        string prefs = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".prefs");
        Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", prefs);
        PlayerPrefs.SetInt("bestScore", 350);
        Play.Start(prefs);
        string screen = Play.Do("show");
        Assert.Contains("== Screens: Menu", screen);
        Assert.Contains("BestScore: 350", screen);
        // The test expects a best score of 350 to be shown as the bronze cup.
        Assert.Contains("BestCup: [TrophyBronze]", screen);
    }

    [Fact]
    public void PlayPicksCountriesAndOpensTheShop()
    {
        Play.Start();
        string screen = Play.Do("click Play PlayClick", "show");
        // The country is already chosen after this one click, so the click from the menu both
        // picks countries and opens the shop.
        Assert.NotEqual("", Play.Game.userData.countryCode);
        Assert.Contains("== Screens: BoostShop", screen);
        Assert.Contains("Name1: Fire Ball", screen);
        Assert.Contains("Description2: Takes three hits for you.", screen);
        // The expected text keeps the two spaces before "x". With nothing owned, slot 0 offers Buy
        // and no Use.
        Assert.Contains("Amount0:  x 0", screen);
        Assert.Contains("Buy0", screen);
        Assert.DoesNotContain("Use0", screen);
    }

    [Fact]
    public void ShopUsesAndCancelsABoostThenGoesBack()
    {
        Play.Start();
        // Two shields go into the inventory before the shop opens, so slot 2 starts at "x 2" and
        // offers Use.
        Play.Game.AddBoot(ItemType.Shield, 2);
        string screen = Play.Do("click Play PlayClick", "show");
        Assert.Contains("Amount2:  x 2", screen);
        screen = Play.Do("click Use2 BtnSttClick", "show");
        Assert.Contains("Amount2:  x 1", screen);
        Assert.Contains("Used2", screen);
        // Using one shield drops the inventory to 1, yet the active amount expected for that
        // shield is 3.
        Assert.Equal(3, Play.Game.GetAmountActiveBoot(ItemType.Shield));
        // Clicking Used2 cancels the boost, so the shield returns to the inventory and the active
        // amount falls back to 0.
        screen = Play.Do("click Used2 BtnSttClick", "show");
        Assert.Contains("Amount2:  x 2", screen);
        Assert.Contains("Use2", screen);
        Assert.Equal(0, Play.Game.GetAmountActiveBoot(ItemType.Shield));
        Assert.Contains("== Screens: Menu", Play.Do("click Back BackClick", "show"));
    }

    [Fact]
    public void AMissionCountsDownRunsAndShowsTheScoreboard()
    {
        Play.Start();
        // The second Play click, from the shop, starts the mission. "Ready" is shown 1 second in,
        // and "Go" after 4.8 more seconds.
        Play.Do("click Play PlayClick", "click Play PlayClick", "wait 1");
        Assert.Contains("TimeStartup: Ready", Play.Do("show"));
        Assert.Contains("TimeStartup: Go", Play.Do("wait 4.8", "show"));
        // At 8.3 seconds the run is under way: the character has moved 15 to 30 units along z and
        // the clock reads 01:2x.
        string screen = Play.Do("wait 2.5", "show");
        Assert.Equal(GameStatus.Run, Play.Game.currentStatus);
        Assert.InRange(Play.Game.mainCharacterController.transform.position.z, 15, 30);
        Assert.Matches("Time: 01:2[0-9]", screen);
        TeamConfig home = ConfigManager.instance.configTeam.GetConfigByCountryCode(Play.Game.userData.countryCode, Play.Game.userData.countryState);
        Assert.Contains("HomeName: " + home.name, screen);
        Assert.Contains("HomeFlagImage: [" + home.flagName + "]", screen);
        Assert.Matches("GuestName: [A-Z]", screen);
        // The trailing "\n" rejects only a guest whose whole name equals the home name, not one
        // that merely begins with it.
        Assert.DoesNotContain("GuestName: " + home.name + "\n", screen);
        Assert.Contains("Score: 0 - 0", screen);
    }

    [Fact]
    public void PauseResumesOpensSettingsAndExits()
    {
        Play.Start();
        Play.Game.AddBoot(ItemType.FireBall, 1);
        // A Fire Ball boost is used in the shop before the mission starts, and the 7-second wait
        // gets past the countdown.
        Play.Do("click Play PlayClick", "click Use1 BtnSttClick", "click Play PlayClick", "wait 7");
        // The pause screen opens over the ScoreTable. Settings then replace Pause, and leaving the
        // settings brings Pause back.
        Assert.Contains("Screens: ScoreTable, Pause", Play.Do("click PauseButton PauseClick", "show"));
        Assert.Equal(PlayerStatus.Pause, Play.Game.mainCharacterController.playerController.currentStatus);
        Assert.Contains("Screens: ScoreTable, Setting", Play.Do("click PauseSetting SettingClick", "show"));
        Assert.Contains("Screens: ScoreTable, Pause", Play.Do("click SettingExit ExitClick", "show"));
        Assert.Equal(GameStatus.Pause, Play.Game.currentStatus);
        Play.Do("click Resume ResumeClick", "wait 0.5");
        Assert.Equal(GameStatus.Run, Play.Game.currentStatus);
        Assert.Equal(PlayerStatus.Running, Play.Game.mainCharacterController.playerController.currentStatus);
        // Escape on the pause screen followed by No returns to running, the same as Resume.
        Play.Do("click PauseButton PauseClick", "key Escape", "click No CancelClick", "wait 0.5");
        Assert.Equal(GameStatus.Run, Play.Game.currentStatus);
        Assert.Equal(PlayerStatus.Running, Play.Game.mainCharacterController.playerController.currentStatus);
        Play.Do("click PauseButton PauseClick");
        Assert.Contains("Screens: ScoreTable, Menu", Play.Do("click PauseExit ExitClick", "show"));
        // Leaving through the pause Exit goes to the menu and clears every active boost, including
        // the Fire Ball used earlier.
        Assert.Empty(Play.Game.GetListActiveBoot());
    }

    [Fact]
    public void SettingsTurnMusicAndSoundOff()
    {
        Play.Start();
        // The checked text is what the clicks return, with no "show", so the sound log lines
        // appear in it.
        string output = Play.Do("click Setting SettingClick", "click Music OnPointerClick", "click Sound OnPointerClick", "click SettingExit ExitClick");
        Assert.Contains("Sound stopped: Music", output);
        Assert.False(Play.Game.isEnableMusic);
        Assert.False(Play.Game.userData.isEnableSound);
        string again = Play.Do("click Setting SettingClick", "click Music OnPointerClick", "click SettingExit ExitClick");
        // Sound stays off from the first pass, so turning music back on plays no ButtonTap but
        // restarts the looping music.
        Assert.DoesNotContain("Sound: ButtonTap", again);
        Assert.Contains("Sound: Music (loop)", again);
        Assert.True(Play.Game.isEnableMusic);
    }

    [Fact]
    public void BackKeyAsksBeforeQuittingOrLeavingAGame()
    {
        Play.Start();
        Assert.Contains("NoticeCaption: Do you want to quit game?", Play.Do("key Escape", "show"));
        Play.Do("click No CancelClick");
        Assert.Equal(GameStatus.Menu, Play.Game.currentStatus);
        // Answering No neither quits nor leaves the menu. Yes only sets Engine.quitRequested.
        Assert.False(Engine.quitRequested);
        Play.Do("key Escape", "click Yes ApplyClick");
        Assert.True(Engine.quitRequested);
        // Escape with the settings open still gives a dialog that No dismisses without leaving the
        // menu.
        Play.Do("click Setting SettingClick", "key Escape", "click No CancelClick");
        Assert.Equal(GameStatus.Menu, Play.Game.currentStatus);

        Play.Start();
        // In a mission, Escape pauses the game. No resumes it, and Yes returns to the menu.
        Play.Do("click Play PlayClick", "click Play PlayClick", "wait 7", "key Escape");
        Assert.Equal(GameStatus.Pause, Play.Game.currentStatus);
        Play.Do("click No CancelClick");
        Assert.Equal(GameStatus.Run, Play.Game.currentStatus);
        Play.Do("key Escape", "click Yes ApplyClick");
        Assert.Equal(GameStatus.Menu, Play.Game.currentStatus);
    }

    [Fact]
    public void DebugKeys()
    {
        Play.Start();
        // Space starts a mission straight from the menu, with no shop step; 7 seconds gets past
        // the countdown.
        Play.Do("key Space", "wait 7");
        Assert.Equal(GameStatus.Run, Play.Game.currentStatus);
        // P pauses only the player, so its z position stays the same over 0.5 seconds while the
        // game status is not checked. U lets it move again.
        Play.Do("key P");
        Assert.Equal(PlayerStatus.Pause, Play.Game.mainCharacterController.playerController.currentStatus);
        float z = Play.Game.mainCharacterController.transform.position.z;
        Play.Do("wait 0.5");
        Assert.Equal(z, Play.Game.mainCharacterController.transform.position.z);
        Play.Do("key U", "wait 0.5");
        Assert.True(Play.Game.mainCharacterController.transform.position.z > z);
        Play.Do("key D");
        // D turns on double score, which is back to normal within 10 seconds.
        Assert.Equal(GameScoreStatus.Double, Play.Game.scoreStatus);
        Play.Do("wait 10");
        Assert.Equal(GameScoreStatus.Normal, Play.Game.scoreStatus);
    }

    [Fact]
    public void ReviveResetScoreAndExitButtons()
    {
        Play.Start();
        // A Good hit is expected to give 10 points, and ResetScore sets the score back to 0.
        Play.Game.PlayerPlusScore(EnemyDetectScore.Good);
        Assert.Equal(10, GuiManager.instance.mainUIController.GetPlayerScore());
        Play.Do("click ResetScore OnClick");
        Assert.Equal(0, GuiManager.instance.mainUIController.GetPlayerScore());
        // Revive puts the game back into Startup within a second.
        Play.Do("click Revive OnClick", "wait 1");
        Assert.Equal(GameStatus.Startup, Play.Game.currentStatus);
        Play.Do("click Exit OnClick");
        Assert.True(Engine.quitRequested);
    }
}
