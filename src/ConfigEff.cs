/*
 * Reads tab-separated effect rows, skipping one header line, and indexes them by id for path
 * lookup.
 */
using System.Collections.Generic;
using GFramework;
using FileHelpers;

[DelimitedRecord("\t")]
[IgnoreFirst(1)]
public class EffConfig
{
    public int id;
    public string type;
    public string path;
    public string des;
    public int num;
}

public class ConfigEff : GConfigDataTable<EffConfig>
{
    public ConfigEff() : base("ConfigEff")
    {
    }

    protected override void OnDataLoaded()
    {
        RebuildIndexField<int>(nameof(EffConfig.id));
    }

    /// <summary>
    /// Returns an empty string when no row has the id.
    /// </summary>
    public string GetPathById(int id)
    {
        EffConfig effConfig = FindRecordByIndex<int>(nameof(EffConfig.id), id);
        if (effConfig != null) return effConfig.path;
        return string.Empty;
    }

    /// <summary>
    /// Returns the table's loaded record list itself.
    /// </summary>
    public List<EffConfig> GetAllConfig()
    {
        return records;
    }
}
