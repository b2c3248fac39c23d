using System.Collections.Generic;
using GFramework;
using FileHelpers;
using UnityEngine;

/// <summary>
/// A team by country code and state. The first row is the default team.
/// </summary>
[DelimitedRecord("\t")]
[IgnoreFirst(1)]
public class TeamConfig
{
    public string ctCode;
    public string state;
    public string flagName;
    public string shortname;
    public string name;
}

public class ConfigTeam : GConfigDataTable<TeamConfig>
{
    public ConfigTeam() : base("ConfigTeam")
    {
    }

    /// <summary>
    /// The team of the country and state, else the country's team with no state, else null.
    /// </summary>
    public TeamConfig GetConfigByCountryCode(string ctCode, string state)
    {
        TeamConfig countryTeam = null;
        foreach (TeamConfig config in records)
        {
            if (config.ctCode != ctCode)
            {
                continue;
            }
            if (config.state == state)
            {
                return config;
            }
            if (countryTeam == null && string.IsNullOrEmpty(config.state))
            {
                countryTeam = config;
            }
        }
        return countryTeam;
    }

    public TeamConfig GetConfigDefault()
    {
        return records.Count > 0 ? records[0] : null;
    }

    public TeamConfig GetConfigRandom()
    {
        return records[Random.Range(0, records.Count)];
    }

    /// <summary>
    /// A random team other than the one given.
    /// </summary>
    public TeamConfig GetConfigRandomBut(TeamConfig but)
    {
        List<TeamConfig> others = records.FindAll(config => config != but);
        return others[Random.Range(0, others.Count)];
    }
}
