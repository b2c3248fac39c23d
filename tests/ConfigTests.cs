using RProject;
using UnityEngine;
using Xunit;

public class ConfigTests
{
    [Fact]
    public void TablesLoadThroughInit()
    {
        ConfigManager.instance.Reload();
        Assert.Equal(LevelCup.BronzeCup, ConfigManager.instance.configLevelCup.DetectLevelCup(350));
    }
}
