/*
 * Checks the lookup rules of the config tables and the JSON round trip of saved user data. Each
 * config test gets the shared ConfigManager through Config(), which reloads the tables first. The
 * UserData test needs no config and checks that values survive ToJsonClass and ToThis.
 */
using RProject;
using SimpleJSON;
using Xunit;

public class ConfigTests
{
    /// <summary>
    /// Reloads the shared singleton each time, so a test reads tables built anew instead of objects
    /// left by an earlier test.
    /// </summary>
    static ConfigManager Config()
    {
        ConfigManager.instance.Reload();
        return ConfigManager.instance;
    }

    [Fact]
    public void CupsForScores()
    {
        ConfigLevelCup cups = Config().configLevelCup;
        // Score 99 gives FirstStart, 300 bronze and 5000 gold. 150 already gives the steel icon,
        // while a negative score matches no cup and gives an empty icon name.
        Assert.Equal(LevelCup.FirstStart, cups.DetectLevelCup(99));
        Assert.Equal(LevelCup.BronzeCup, cups.DetectLevelCup(300));
        Assert.Equal(LevelCup.GoldCup, cups.DetectLevelCup(5000));
        Assert.Equal("TrophySteel", cups.GetIconCup(150));
        Assert.Equal("", cups.GetIconCup(-10));
    }

    [Fact]
    public void TeamsByCountryAndState()
    {
        ConfigTeam teams = Config().configTeam;
        // California has its own team; Texas falls back to the country team; France with no state
        // has no team.
        Assert.Equal("California", teams.GetConfigByCountryCode("US", "CA").name);
        Assert.Equal("United States", teams.GetConfigByCountryCode("US", "TX").name);
        Assert.Null(teams.GetConfigByCountryCode("FR", ""));
        Assert.Equal("VN", teams.GetConfigDefault().ctCode);
        TeamConfig home = teams.GetConfigDefault();
        for (int i = 0; i < 20; i++) Assert.NotSame(home, teams.GetConfigRandomBut(home));
    }

    [Fact]
    public void MissionsBoostsEffectsAndScores()
    {
        ConfigManager config = Config();
        for (int i = 0; i < 20; i++)
        {
            int mission = config.configMission.GetRandomMission(MissionType.Hard);
            Assert.All(config.configMission.GetConfigMissionByMission(mission), r => Assert.Equal(MissionType.Hard, r.missionType));
        }
        Assert.Equal(2, config.configMission.GetConfigMissionByMission(0).Count);
        Assert.Equal("Shield", config.configBoost.GetConfigById((int)ItemType.Shield).name);
        // Unknown ids give null for boosts but an empty string for effect paths.
        Assert.Null(config.configBoost.GetConfigById(9));
        Assert.Equal("Effects/Ef_StarFlash", config.configEff.GetPathById(1));
        Assert.Equal(string.Empty, config.configEff.GetPathById(99));
        Assert.Equal(new[] { 1, 2, 3, 4 }, System.Array.ConvertAll(config.configScoreDefine.GetAllConfig(), c => c.id));
    }

    [Fact]
    public void ReloadReadsTheTablesAgain()
    {
        ConfigManager config = Config();
        ConfigTeam before = config.configTeam;
        config.Reload();
        // Reload replaces the team table with a new object that holds the same number of records.
        Assert.NotSame(before, config.configTeam);
        Assert.Equal(before.records.Count, config.configTeam.records.Count);
    }

    [Fact]
    public void UserDataToJsonAndBack()
    {
        // isEnableSound is left unset here, so its default true is expected after the round trip.
        UserData saved = new UserData { countryCode = "US", countryState = "New York, NY", isEnableMusic = false, isTutorialDone = true, bestScore = 420, indexNotEnough = 2 };
        UserData loaded = new UserData();
        loaded.ToThis(JSONNode.Parse(saved.ToJsonClass().ToString()));
        Assert.Equal("US", loaded.countryCode);
        Assert.Equal("New York, NY", loaded.countryState);
        Assert.False(loaded.isEnableMusic);
        Assert.True(loaded.isEnableSound);
        Assert.True(loaded.isTutorialDone);
        Assert.Equal(420, loaded.bestScore);
        Assert.Equal(2, loaded.indexNotEnough);
        // ToThis also copies the loaded best score into ResultViewController's static
        // bestScoreOld.
        Assert.Equal(420, ResultViewController.bestScoreOld);
        loaded.ToThis(JSONNode.Parse("{}"));
        Assert.Equal(0, loaded.bestScore);
    }
}
