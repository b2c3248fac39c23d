/*
 * Loads cup tiers from tab-separated rows, skipping the header and lines starting with //. It maps
 * a score to a tier, icon, threshold or next threshold. Lookups scan from the last record backward
 * and take the first record whose score is at most the given score, so rows must be in ascending
 * score order.
 */
using UnityEngine;
using GFramework;
using FileHelpers;
using RProject;


[DelimitedRecord("\t")]
[IgnoreFirst(1)]
[IgnoreCommentedLines("//")]
public class ConfigLevelCupRecord
{
    public int iD;
    public int score;
    public string icon;
    [FieldIgnored]
    public LevelCup levelCup;
    public string nameCup;

    /// <summary>
    /// Maps iD 0 to 4 onto LevelCup; any other iD leaves levelCup at its default.
    /// </summary>
    public void ParseData()
    {
        switch (iD)
        {
            case 0:
                levelCup = LevelCup.FirstStart;
                break;
            case 1:
                levelCup = LevelCup.SteelCup;
                break;
            case 2:
                levelCup = LevelCup.BronzeCup;
                break;
            case 3:
                levelCup = LevelCup.SilverCup;
                break;
            case 4:
                levelCup = LevelCup.GoldCup;
                break;
        }
    }
}

public class ConfigLevelCup : GConfigDataTable<ConfigLevelCupRecord>
{
    public ConfigLevelCup() : base("ConfigLevelCup")
    {
    }

    protected override void OnDataLoaded()
    {
        RebuildIndexField<int>(nameof(ConfigLevelCupRecord.iD));
        foreach (ConfigLevelCupRecord config in records)
        {
            config.ParseData();
        }
    }

    /// <summary>
    /// The loop stops before index 0, so scores below record 1 give FirstStart. Example: thresholds
    /// 0, 100 and 300 with score 150 give record 1's cup.
    /// </summary>
    public LevelCup DetectLevelCup(int score)
    {
        for (int i = records.Count - 1; i > 0; i--)
        {
            if (score >= records[i].score) return records[i].levelCup;
        }
        return LevelCup.FirstStart;
    }

    public string GetIconCup(int score)
    {
        for (int i = records.Count - 1; i >= 0; i--)
        {
            if (score >= records[i].score) return records[i].icon;
        }
        return "";
    }

    /// <summary>
    /// Returns -10 when the score is below every threshold.
    /// </summary>
    internal int GetScoreCurCup(int score)
    {
        for (int i = records.Count - 1; i >= 0; i--)
        {
            if (score >= records[i].score) return records[i].score;
        }
        return -10;
    }

    /// <summary>
    /// Example: with thresholds 0, 100 and 300, a score of 150 gives 300, and 350 also gives 300
    /// because the top tier returns its own. A score below all thresholds gives 0.
    /// </summary>
    internal int GetScoreNexCup(int score)
    {
        for (int i = records.Count - 1; i >= 0; i--)
        {
            if (score >= records[i].score) 
            {
                if(i+1<records.Count) return records[i+1].score;
                return records[i].score;
            };
        }
        return 0;
    }

    /// <summary>
    /// Falls back to "TrophySteel" when the score is below every threshold.
    /// </summary>
    internal string GetIconNextCup(int score)
    {
        for (int i = records.Count - 1; i >= 0; i--)
        {
            if (score >= records[i].score)
            {
                if (i + 1 < records.Count) return records[i + 1].icon;
                return records[i].icon;
            } 
        }
        return "TrophySteel";
    }

    /// <summary>
    /// idx is a list position, not an iD.
    /// </summary>
    public string GetCupName(int idx)
    {
        return records[idx].nameCup;
    }
}
