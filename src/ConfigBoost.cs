/*
 * Reads tab-separated boost rows, skipping one header line, into a table indexed by idtype.
 */
using GFramework;
using FileHelpers;

[DelimitedRecord("\t")]
[IgnoreFirst(1)]
public class BoostConfig
{
    public int idtype;
    public string name;
    public string des;
    public string icon;

    public string struse;
    public string strused;
    public string strbuy;
    public float price;

    public int amountsell;
}

public class ConfigBoost : GConfigDataTable<BoostConfig>
{
    public ConfigBoost() : base("ConfigBoost")
    {
    }

    /// <summary>
    /// The idtype index is rebuilt after loading, so GetConfigById finds the loaded rows.
    /// </summary>
    protected override void OnDataLoaded()
    {
        RebuildIndexField<int>(nameof(BoostConfig.idtype));
    }

    public BoostConfig GetConfigById(int idtype)
    {
        return FindRecordByIndex<int>(nameof(BoostConfig.idtype), idtype);
    }
}
