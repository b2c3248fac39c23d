/*
 * Singleton that holds every config table. Init loads only the tables that are still null, and
 * Reload clears them all first so Init loads every table again.
 */
using GFramework;
using UnityEngine;
using System;

public class ConfigManager : Singleton<ConfigManager>
{
    public ConfigMission configMission;
    public ConfigLevelCup configLevelCup;
    public ConfigEff configEff;
    public ConfigScoreDefine configScoreDefine;
    public ConfigTeam configTeam;
    public ConfigBoost configBoost;

    
    /// <summary>
    /// Creates the table, then appends each path between BeginLoadAppend and EndLoadAppend. On an
    /// exception the field keeps the table already created, and the error is logged instead of
    /// thrown.
    /// </summary>
    void LoadDataConfig<TConfigTable>(ref TConfigTable configTable, params string[] dataPaths) where TConfigTable : IConfigDataTable, new()
    {
        try
        {
            if (configTable == null)
            {
                configTable = new TConfigTable();

                configTable.BeginLoadAppend();
                foreach (var dataPath in dataPaths)
                {
                   configTable.LoadFromAssetPath(dataPath);
                }
                configTable.EndLoadAppend();
                
                Debug.Log($"Config [{configTable.GetName()}] loaded");
            }
        }
        catch (Exception ex)
        {
            Debug.LogError($"Load Config [{configTable.GetName()}] Error = {ex.ToString()}");
        }
    }

    /// <summary>
    /// UnLoad must come first because LoadDataConfig skips any table that is not null.
    /// </summary>
    public void Reload()
    {
        UnLoad();
        Init();
    }

    public void Init()
    {
        LoadDataConfig<ConfigMission>(ref configMission, "Config/ConfigMission");
        LoadDataConfig<ConfigLevelCup>(ref configLevelCup, "Config/ConfigLevelCup");
        LoadDataConfig<ConfigEff>(ref configEff, "Config/ConfigEff");
        LoadDataConfig<ConfigScoreDefine>(ref configScoreDefine, "Config/ConfigScoreDefine");
        LoadDataConfig<ConfigTeam>(ref configTeam, "Config/ConfigTeam");
        LoadDataConfig<ConfigBoost>(ref configBoost, "Config/ConfigBoost");
    }

    public void UnLoad()
    {
        configMission = null;
        configLevelCup = null;
        configEff = null;
        configScoreDefine = null;
        configTeam = null;
        configBoost = null;
    }
}
