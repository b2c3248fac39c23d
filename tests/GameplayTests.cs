/*
 * Plays whole games through Play. Start builds the main scene with a fresh prefs file. Mission
 * marks the tutorial done, goes through the shop running any commands given for it and waits for
 * the Run status. Until steps frames until a condition holds and fails after 30 game seconds.
 * Tests then wait on status changes in order, Run to FinishStep and then either Startup for the
 * next load or Finish and Result at time out. They check positions, statuses, boost counts and the
 * text printed by show.
 */
using System.Collections.Generic;
using System.Linq;
using RProject;
using UnityEngine;
using Xunit;

/// <summary>
/// A game played through the host's commands (issue jobs 6 to 11, 16, 18, 20).
/// </summary>
public class GameplayTests
{
    static MainCharacterController Main => Play.Game.mainCharacterController;

    [Fact]
    public void LaneChangesByKeysAndSwipeAndTheCameraFollows()
    {
        Play.Start();
        Play.Mission(1);
        // Lane 1 puts the player at x = LANE_WIDTH and the camera at half that. A second
        // RightArrow leaves the lane at 1, the edge on that side.
        Play.Do("key RightArrow", "wait 0.5");
        Assert.Equal(1, Play.Player.currentLane);
        Assert.Equal(RDefine.LANE_WIDTH, Play.Player.transform.localPosition.x, 2);
        Assert.Equal(RDefine.LANE_WIDTH / 2, Main.cameraController.transform.localPosition.x, 2);
        Play.Do("key RightArrow", "wait 0.5");
        Assert.Equal(1, Play.Player.currentLane);
        // A drag from x 600 to x 300 at the same height is a left swipe back to lane 0; player and
        // camera both return to x 0.
        Play.Do("drag 600 700 300 700", "wait 0.5");
        Assert.Equal(0, Play.Player.currentLane);
        Assert.Equal(0, Play.Player.transform.localPosition.x, 2);
        Assert.Equal(0, Main.cameraController.transform.localPosition.x, 2);
    }

    [Fact]
    public void RunningIntoADefenderLosesTheMissionAndLoadsItAgain()
    {
        Play.Start();
        Play.Mission(1);
        EnemyController defender = Play.Game.teamBController.teamBSpawned.OfType<EnemyController>().First();
        // The defender starts at z 30 and, once running, is nearer than 30 a tenth of a second
        // later.
        Play.Until(() => defender.currentStatus == EnemyStatus.Running);
        Play.Do("wait 0.1");
        Assert.True(defender.transform.position.z < 30);
        Play.Until(() => Play.Player.currentStatus == PlayerStatus.Fall);
        Assert.Equal(MainCharacterStatus.Fall, Main.currentStatus);
        Play.Until(() => Play.Game.currentStatus == GameStatus.FinishStep);
        Assert.Equal(PlayerStatus.Lose, Play.Player.currentStatus);
        // After the loss the same mission reloads, with the player back at z 0 and one defender at
        // z 30 again.
        Play.Until(() => Play.Game.currentStatus == GameStatus.Startup);
        Assert.Equal(1, Play.Game.mission);
        Assert.Equal(0, Main.transform.position.z);
        Assert.Equal(30, Play.Game.teamBController.teamBSpawned.Single().transform.position.z, 2);
    }

    [Fact]
    public void WaterMakesThePlayerSlideAndLose()
    {
        Play.Start();
        Play.Mission(1);
        Play.Do("key RightArrow");
        Play.Until(() => Play.Player.currentStatus == PlayerStatus.Slide);
        Assert.Equal(MainCharacterStatus.Slide, Main.currentStatus);
        float z = Main.transform.position.z;
        Play.Do("wait 1");
        // While sliding for 1 s the player still moves forward between 0.1 and 5 units.
        Assert.InRange(Main.transform.position.z - z, 0.1f, 5f);
        Play.Until(() => Play.Game.currentStatus == GameStatus.FinishStep);
    }

    [Fact]
    public void ARefereeGivesThePenaltyChain()
    {
        Play.Start();
        // The expected chain in mission 4 is: referee Fall with player Amercement, then referee
        // Amerce, then referee Toot with player Revet, and finally LoseAmercement.
        Play.Mission(4);
        RefereeController referee = Play.Game.teamBController.teamBSpawned.OfType<RefereeController>().Single();
        Play.Until(() => Play.Player.currentStatus == PlayerStatus.Amercement);
        Assert.Equal(RefereeStatus.Fall, referee.currentStatus);
        float z = Main.transform.position.z;
        Play.Do("wait 0.5");
        Assert.InRange(Main.transform.position.z - z, 0.5f, 1.5f);
        Play.Until(() => referee.currentStatus == RefereeStatus.Amerce);
        Play.Until(() => Play.Player.currentStatus == PlayerStatus.Revet);
        Assert.Equal(RefereeStatus.Toot, referee.currentStatus);
        Play.Until(() => Play.Game.currentStatus == GameStatus.FinishStep);
        Assert.Equal(PlayerStatus.LoseAmercement, Play.Player.currentStatus);
    }

    [Fact]
    public void PassingClosePaysNearMissPoints()
    {
        Play.Start();
        Play.Mission(2);
        // By z 45 the player has two Perfect near misses worth 20 each: 2 × 20 = 40 points.
        Play.Until(() => Main.transform.position.z > 45);
        Assert.Equal(40, GuiManager.instance.mainUIController.GetPlayerScore());
        Assert.Equal(2, Play.Game.dicScore[EnemyDetectScore.Perfect]);
        Assert.Contains("TypeScore: Near Miss +20", Play.Do("show"));
    }

    [Fact]
    public void AnItemGivesItsBoostWithItsEffect()
    {
        // beforeFirstFrame runs after the scene is built and before its first frame. The saved
        // indexNotEnough and the forced 100 percent item chances are therefore in place when the
        // game starts.
        Play.Start(beforeFirstFrame: () =>
        {
            PlayerPrefs.SetInt("indexNotEnough", (int)IndexItemNotEnough.Shield);
            Play.Game.itemController.percent = 100;
            Play.Game.itemController.percents = new List<float> { 100, 0, 0 };
        });
        Play.Mission(1);
        Assert.True(Play.Game.itemController.itemObjectController[(int)ItemType.Shield].gameObject.activeSelf);
        Play.Do("key LeftArrow");
        // The fireball is placed by hand, motionless in the left lane at z 18 where the player now
        // runs. Collecting it hides it and adds one fireball to the inventory.
        ItemObjectController item = Play.Game.itemController.itemObjectController[(int)ItemType.FireBall];
        item.gameObject.SetActive(true);
        item.speed = 0;
        item.transform.position = new Vector3(-RDefine.LANE_WIDTH, 0, 18);
        Play.Until(() => !item.gameObject.activeSelf);
        Assert.Equal(1, Play.Game.GetAmountInvenBoot(ItemType.FireBall));
        Assert.True(Play.Game.effectProgress.EF_ItemsEffect.activeSelf);
    }

    [Fact]
    public void AShieldTakesAHitAndTheBallKnocksTheDefenderDown()
    {
        Play.Start();
        Play.Game.AddBoot(ItemType.Shield, 1);
        Play.Mission(1, "click Use2 BtnSttClick");
        Assert.True(Play.Game.effectProgress.EF_Shield.gameObject.activeSelf);
        EnemyController defender = Play.Game.teamBController.teamBSpawned.OfType<EnemyController>().First();
        Play.Until(() => Main.transform.position.z > 35);
        Assert.Equal(PlayerStatus.Running, Play.Player.currentStatus);
        // One use gives 3 shield charges, as RuleTests shows, so the single hit from the defender
        // leaves 2. The player keeps Running, the defender is knocked out and no points are
        // scored.
        Assert.Equal(2, Play.Game.GetAmountActiveBoot(ItemType.Shield));
        Assert.False(defender.isAlive());
        Assert.Equal(0, GuiManager.instance.mainUIController.GetPlayerScore());
    }

    [Fact]
    public void AKickPastTheKeeperScoresAndTheNextMissionLoads()
    {
        Play.Start();
        Play.Mission(1);
        Random.InitState(1); // rolls the second win clip, queued after the looping post-kick clip
        Play.Do("key LeftArrow");
        // Aims at the middle of the goal mouth at a height of 1.85.
        Play.Kick(0, 1.85f);
        Play.Until(() => Play.Player.ballController.currentStatus == BallStatus.MovePhysic);
        // The game is paused for a second while the ball flies and then resumed; the goal still
        // has to count.
        Play.Do("click PauseButton PauseClick", "wait 1", "click Resume ResumeClick");
        Play.Until(() => Play.Game.currentStatus == GameStatus.FinishStep);
        Assert.Equal(BallStatus.Goal, Play.Player.ballController.currentStatus);
        Assert.Equal(2, Play.Player.indexWin);
        Assert.True(Play.Player.anim.IsPlaying("Player01_ChienThang_02"));
        string screen = Play.Do("show");
        Assert.Contains("Score: 1 - 0", screen);
        // Either goal grade may come out; without a fireball they are worth +50 or +100.
        Assert.Matches("TypeGoalScore: (Wonderful \\+50|Perfect \\+100)", screen);
        Play.Until(() => Play.Game.currentStatus == GameStatus.Startup);
        Assert.Equal(BallStatus.Normal, Play.Player.ballController.currentStatus);
        Assert.Equal(0, Main.transform.position.z);
    }

    [Fact]
    public void AShotAtTheKeeperIsSavedAndTheMissionLost()
    {
        Play.Start();
        Play.Mission(1);
        Play.Do("key LeftArrow");
        Play.Until(() => Play.Player.currentStatus == PlayerStatus.Kick);
        Play.Do("wait 0.5");
        // A low shot at the keeper's x, at height 1, stays on the ground and is saved, so the
        // score stays 0 - 0.
        Play.Kick(Play.Game.teamBController.goalController.goalKeeperController.transform.position.x, 1);
        Play.Until(() => Play.Player.ballController.currentStatus == BallStatus.MoveOnGround);
        Play.Until(() => Play.Game.currentStatus == GameStatus.FinishStep);
        Assert.Equal(BallStatus.Lose, Play.Player.ballController.currentStatus);
        Assert.Contains("Score: 0 - 0", Play.Do("show"));
    }

    [Fact]
    public void TimeOutShowsTheResultsWithTheCupCountingUp()
    {
        Play.Start();
        Play.Mission(1);
        Play.Do("key LeftArrow");
        Play.Kick(0, 1.85f);
        Play.Until(() => Play.Game.currentStatus == GameStatus.FinishStep);
        int score = GuiManager.instance.mainUIController.GetPlayerScore();
        Play.NextMission(1);
        // After the goal, mission 1 loads again. Setting timePlay one second past the elapsed time
        // leaves the clock one second from its limit, which leads to Finish and then Result.
        Play.Game.timePlay = Play.Game.currentTimePlay + 1;
        Play.Until(() => Play.Game.currentStatus == GameStatus.Finish);
        Play.Until(() => Play.Game.currentStatus == GameStatus.Result);
        string screen = Play.Do("show");
        Assert.Contains("== Screens: ScoreTable, Result", screen);
        Assert.Contains("ResultScore: 1 - 0", screen);
        Assert.Contains("NearMisses: Near miss X 1", screen);
        Assert.Contains("NearMissPoints: 20", screen);
        Assert.Contains("Passes: Pass X 0", screen);
        Assert.Contains("FinalScore: " + score, screen);
        Assert.Contains("NewBestScore: " + score, screen);
        Assert.Contains("Date: ", screen);
        screen = Play.Do("wait 2.5", "show");
        Assert.Contains("Cup: [TrophyFirst]", screen);
        // The 2.5 s wait lets the cup bar count up. The next cup's fill is score / 100 written as
        // a whole percentage.
        Assert.Contains($"NextCup: [TrophySteel] filled {score / 100f:P0}", screen);
        Assert.Contains("== Screens: ScoreTable, BoostShop", Play.Do("click New NewClick", "show"));
    }

    [Fact]
    public void TheFirstGamePlaysTheTutorial()
    {
        Play.Start();
        // Two Play clicks and 8.6 s bring up the first tutorial prompt in mission 0, with the main
        // character paused.
        Play.Do("click Play PlayClick", "click Play PlayClick", "wait 8.6");
        Assert.Equal(0, Play.Game.mission);
        Assert.Contains("TutorialSwipeLeft: Swipe left to dodge", Play.Do("show"));
        Assert.Equal(MainCharacterStatus.Pause, Main.currentStatus);
        Play.Do("drag 600 700 300 700");
        // The left swipe moves the player to lane -1, and the right swipe brings the player back
        // to 0.
        Assert.Equal(-1, Play.Player.currentLane);
        Assert.Contains("TutorialSwipeRight: Swipe right to dodge", Play.Do("wait 1.6", "show"));
        Play.Do("drag 300 700 600 700");
        Assert.Equal(0, Play.Player.currentLane);
        Assert.Contains("TutorialKick: Draw from the player to the goal to kick", Play.Do("wait 2.5", "show"));
        Assert.False(Play.Game.userData.isTutorialDone);
        Play.Kick(0, 1.85f);
        // The kick drag itself marks the tutorial done and clears every tutorial prompt.
        Assert.True(Play.Game.userData.isTutorialDone);
        Assert.DoesNotContain("Tutorial", Play.Do("show"));
    }

    [Fact]
    public void EventsPlayTheirSoundsAndEffects()
    {
        Play.Start();
        Play.Game.AddBoot(ItemType.FireBall, 1);
        Play.Game.AddBoot(ItemType.Shield, 1);
        Play.Mission(1, "click Use1 BtnSttClick", "click Use2 BtnSttClick");
        Assert.True(Play.Game.effectProgress.EF_Shield.gameObject.activeSelf);
        Assert.Contains("Sound: ChangeLane", Play.Do("key LeftArrow"));
        // Text printed during Until stays in the buffer, so the later show call returns it along
        // with the screen. This lets the goal sounds be found in it.
        string output = Play.Kick(0, 1.85f);
        Play.Until(() => Play.Game.currentStatus == GameStatus.FinishStep);
        output += Play.Do("show");
        Assert.True(Play.Game.effectProgress.EF_BallFire_01.GetComponent<TrailRenderer>().enabled);
        Assert.True(Play.Game.effectProgress.Ef_StarFlash.isPlaying);
        Assert.Contains("Sound: Win", output);
        Assert.Contains("Sound: GoalCheer", output);
        // With the fireball on, the goal grade doubles to +100 or +200.
        Assert.Matches("TypeGoalScore: (Wonderful \\+100|Perfect \\+200)", output);
    }

    [Fact]
    public void RoadFenceAndStadiumFollowAndDefendersAreMarked()
    {
        Play.Start();
        Play.Mission(2);
        MapController map = Play.Game.mapController;
        EnemyController defender = Play.Game.teamBController.teamBSpawned.OfType<EnemyController>().Single();
        WarningObjectController marker = GuiManager.instance.mainUIController.warningController.warningObjectSpawned.Last();
        Play.Do("wait 0.5");
        Assert.True(marker.gameObject.activeSelf);
        Vector3 onScreen = Camera.main.WorldToScreenPoint(defender.transform.position);
        // The marker's x is the defender's screen position carried into the UI camera's world
        // space, compared to one decimal place.
        Assert.Equal(GuiManager.instance.uICamera.ScreenToWorldPoint(onScreen).x, marker.transform.position.x, 1);
        Play.Do("wait 3");
        float z = Main.transform.position.z;
        Assert.False(marker.gameObject.activeSelf);
        // 3 s later the marker is hidden and the stadium is 150 ahead of the player. The first
        // road piece lies within 30 behind, and the last road and fence pieces are 90 to 110
        // ahead.
        Assert.Equal(z + 150, map.staticStadium.transform.position.z, 1);
        Assert.InRange(map.roadSpawned.First().transform.position.z, z - 30, z);
        Assert.InRange(map.roadSpawned.Last().transform.position.z, z + 90, z + 110);
        Assert.InRange(map.fenceSpawned.Last().transform.position.z, z + 90, z + 110);
    }
}
