/*
 * Builds the obstacles for a mission from a spawn pool. LoadMission first despawns every tracked
 * obstacle, then fetches the config records for the game manager's current mission. It spawns one
 * pooled object per Obstruction record at the record's position, initializes it and tracks it.
 * Records of other enemy types are skipped.
 */
using UnityEngine;
using System.Collections.Generic;

using RProject;

public class ObstructionController : MonoBehaviour
{
    public List<ObstructionObjectController> poolItems;
    public List<ObstructionObjectController> obstructionObjectSpawned;

    public SpawnPool spawnPool;

    private List<ConfigMissionRecord> missionRecords;

	// Use this for initialization
	void Start ()
    {
        obstructionObjectSpawned = new List<ObstructionObjectController>();
    }

    public void Init()
    {
       
    }

    public void LoadMission()
    {
        DespawnAll();
        LoadNewMission();
    }

    void LoadNewMission()
    {
        missionRecords = Singleton<ConfigManager>.instance.configMission.GetConfigMissionByMission(SingletonMono<GameManager>.instance.mission);

        foreach( var record in missionRecords)
        {
            SpawnObstruction(record);
        }
    }

    public void SpawnObstruction(ConfigMissionRecord record)
    {
        if (record.enemyType == EnemyType.Obstruction)
        {
            Vector3 pos = record.PositionSpawn;

            var obj = Spawn(record.poolIndex, pos).GetComponent<ObstructionObjectController>();
            obj.Init();
            obstructionObjectSpawned.Add(obj);
        }
    }

    void DespawnAll()
    {
        // Always takes index 0 because DespawnObstruction removes that item from the list. The
        // loop ends when the list is empty.
        while(obstructionObjectSpawned.Count != 0)
        {
            DespawnObstruction(obstructionObjectSpawned[0]);
        }
    }

    void DespawnObstruction(ObstructionObjectController obs)
    {
        // Drops the item from tracking before returning it to the pool.
        obstructionObjectSpawned.Remove(obs);
        Despawn(obs.gameObject);
    }

    /// <summary>
    /// ID comes from the record's poolIndex and must index poolItems. The spawn uses that prefab's
    /// rotation.
    /// </summary>
    public GameObject Spawn(int ID, Vector3 position)
    {
        return spawnPool.Spawn(poolItems[ID].transform, position, poolItems[ID].transform.rotation).gameObject;
    }

    public void Despawn(GameObject obj)
    {
        spawnPool.Despawn(obj.transform);
    }
}
