/*
 * Checks scoring and boost bookkeeping directly on GameManager after a plain Play.Start, reading
 * the score from the main UI. The scoring test stacks modifiers in order, so each expected total
 * adds the new points to the one before.
 */
using System;
using RProject;
using Xunit;

/// <summary>
/// The rules the jobs rest on: points per kind with the boosts and the double score, and the
/// boost inventory and charges.
/// </summary>
public class RuleTests
{
    static int Score => GuiManager.instance.mainUIController.GetPlayerScore();

    [Fact]
    public void PointsByKindWithExtraScoreFireBallAndDouble()
    {
        Play.Start();
        // Good is a pass worth 10, and GoalPerfect adds 100, giving 110.
        Play.Game.PlayerPlusScore(EnemyDetectScore.Good);
        Assert.Equal(10, Score);
        Assert.Contains("TypeScore: Pass +10", Play.Do("show"));
        Play.Game.PlayerPlusScore(EnemyDetectScore.GoalPerfect);
        Assert.Equal(110, Score);

        // ExtraScore doubles the near miss to +40 (150), but GoalGood still adds its plain 50
        // (200).
        Play.Game.AddBoot(ItemType.ExtraScore, 1);
        Play.Game.UseBoot(ItemType.ExtraScore);
        Play.Game.PlayerPlusScore(EnemyDetectScore.Perfect);
        Assert.Equal(150, Score);
        Assert.Contains("TypeScore: Near Miss +40", Play.Do("show"));
        Play.Game.PlayerPlusScore(EnemyDetectScore.GoalGood);
        Assert.Equal(200, Score);

        // After D the added points double while the shown line does not: the line says Pass +20
        // but the total rises by 40 to 240.
        Play.Do("key D");
        Play.Game.PlayerPlusScore(EnemyDetectScore.Good);
        Assert.Equal(240, Score);
        Assert.Contains("TypeScore: Pass +20", Play.Do("show"));

        // FireBall doubles GoalGood to a shown +100, and D doubles it again in the total: 240 +
        // 200 = 440.
        Play.Game.AddBoot(ItemType.FireBall, 1);
        Play.Game.UseBoot(ItemType.FireBall);
        Play.Game.PlayerPlusScore(EnemyDetectScore.GoalGood);
        Assert.Equal(440, Score);
        Assert.Contains("TypeGoalScore: Wonderful +100", Play.Do("show"));
        Assert.Equal(2, Play.Game.dicScore[EnemyDetectScore.Good]);
    }

    [Fact]
    public void BoostsAreUsedOnceChargedAndGivenBack()
    {
        Play.Start();
        MainCharacterController main = Play.Game.mainCharacterController;
        // With nothing in the inventory, UseBoot changes nothing.
        Play.Game.UseBoot(ItemType.Shield);
        Assert.Equal(0, Play.Game.GetAmountActiveBoot(ItemType.Shield));
        Assert.False(main.ActiveBoot(ItemType.Shield));

        Play.Game.AddBoot(ItemType.Shield, 2);
        // Only one of the two uses takes from the inventory, leaving 1, and it gives 3 charges.
        // Each ActiveBoot call spends one charge, and the fourth call fails.
        Play.Game.UseBoot(ItemType.Shield);
        Play.Game.UseBoot(ItemType.Shield);
        Assert.Equal(1, Play.Game.GetAmountInvenBoot(ItemType.Shield));
        Assert.Equal(3, Play.Game.GetAmountActiveBoot(ItemType.Shield));
        Assert.True(main.ActiveBoot(ItemType.Shield));
        Assert.True(main.ActiveBoot(ItemType.Shield));
        Assert.True(main.ActiveBoot(ItemType.Shield));
        Assert.False(main.ActiveBoot(ItemType.Shield));
        Assert.Empty(Play.Game.GetListActiveBoot());

        Play.Game.AddBoot(ItemType.ExtraScore, 1);
        // ExtraScore gets Int32.MaxValue charges; UnUseBoot puts it back in the inventory and
        // clears the charges.
        Play.Game.UseBoot(ItemType.ExtraScore);
        Assert.Equal(Int32.MaxValue, Play.Game.GetAmountActiveBoot(ItemType.ExtraScore));
        Play.Game.UnUseBoot(ItemType.ExtraScore);
        Assert.Equal(1, Play.Game.GetAmountInvenBoot(ItemType.ExtraScore));
        Assert.Equal(0, Play.Game.GetAmountActiveBoot(ItemType.ExtraScore));
    }
}
