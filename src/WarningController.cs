/*
 * Manages warning markers through a SpawnPool. SpawnWarnigObject spawns the prefab at
 * poolItems[(int)type] and tracks it in warningObjectSpawned, while the despawn methods return
 * objects to the pool and drop them from the list. Init spawns ten Exclamation markers and
 * despawns them at once, which leaves them in the pool for reuse.
 */
using System.Collections.Generic;
using UnityEngine;
using RProject;

public class WarningController : MonoBehaviour {
    public List<WarningObjectController> poolItems;
    public List<WarningObjectController> warningObjectSpawned;
    public SpawnPool spawnPool;

    // Use this for initialization
    void Start () {
        Init();
    }

    void Init () {
        warningObjectSpawned = new List<WarningObjectController>();
        int numberObject = 10;
        for (int i = 0; i < numberObject; i++)
        {
            SpawnWarnigObject(Warning.Exclamation);
        }
        DespawnAll();
    }

    public WarningObjectController SpawnWarnigObject(Warning type)
    {
        Vector3 position = Vector3.zero;
        WarningObjectController warningOb = Spawn((int)type, position).GetComponent<WarningObjectController>();
        warningObjectSpawned.Add(warningOb);
        return warningOb;
    }

    public void DespawnAll()
    {
        // Each pass removes index 0, which DespawnWarningObject takes out of the list, so the loop
        // ends when the list is empty.
        while (warningObjectSpawned.Count != 0)
        {
            DespawnWarningObject(warningObjectSpawned[0]);
        }
    }

    public void DisableAll()
    {
        // This only hides the markers; they stay spawned and tracked.
        foreach(WarningObjectController warningOb in warningObjectSpawned)
        {
            warningOb.gameObject.SetActive(false);
        }
    }

    void DespawnWarningObject(WarningObjectController obs)
    {
        warningObjectSpawned.Remove(obs);
        Despawn(obs.gameObject);
    }

    public GameObject Spawn(int ID, Vector3 position)
    {
        return spawnPool.Spawn(poolItems[ID].transform, position, poolItems[ID].transform.rotation).gameObject;
    }
    public void Despawn(GameObject obj)
    {
        spawnPool.Despawn(obj.transform);
    }
}
