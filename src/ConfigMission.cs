using System.Collections.Generic;
using GFramework;
using FileHelpers;
using RProject;
using UnityEngine;

/// <summary>
/// One spawn of a mission per row: what it is, which pool prefab, where, and how it moves.
/// </summary>
[DelimitedRecord("\t")]
[IgnoreFirst(1)]
public class ConfigMissionRecord
{
    public int mission;
    public MissionType missionType;
    public EnemyType enemyType;
    public int poolIndex;
    public float x;
    public float y;
    public float z;
    public float speed;
    public float rangeAttack;
    public float rangeSlide;
    public float speedSlide;
    public float alphaZSlide;

    public Vector3 PositionSpawn
    {
        get { return new Vector3(x, y, z); }
    }
}

public class ConfigMission : GConfigDataTable<ConfigMissionRecord>
{
    public ConfigMission() : base("ConfigMission")
    {
    }

    /// <summary>
    /// Every row of the mission, in file order; empty for an unknown mission.
    /// </summary>
    public List<ConfigMissionRecord> GetConfigMissionByMission(int mission)
    {
        return records.FindAll(record => record.mission == mission);
    }

    /// <summary>
    /// A random mission id among those of the type, or 0 when the type has none.
    /// </summary>
    public int GetRandomMission(MissionType missionType)
    {
        List<int> missions = new List<int>();
        foreach (ConfigMissionRecord record in records)
        {
            if (record.missionType == missionType && !missions.Contains(record.mission))
            {
                missions.Add(record.mission);
            }
        }
        if (missions.Count == 0)
        {
            return 0;
        }
        return missions[Random.Range(0, missions.Count)];
    }
}
