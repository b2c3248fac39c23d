using GFramework;
using FileHelpers;

/// <summary>
/// Points for each score id: 1 pass, 2 near miss, 3 goal, 4 perfect goal.
/// </summary>
[DelimitedRecord("\t")]
[IgnoreFirst(1)]
public class ScoreDefineConfig
{
    public int id;
    public int score;
}

public class ConfigScoreDefine : GConfigDataTable<ScoreDefineConfig>
{
    public ConfigScoreDefine() : base("ConfigScoreDefine")
    {
    }

    public ScoreDefineConfig[] GetAllConfig()
    {
        return records.ToArray();
    }
}
