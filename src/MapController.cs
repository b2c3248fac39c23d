/*
 * Keeps a running strip of road and fence pieces around the player. Each frame it spawns at most
 * one new road piece and one new fence piece when the newest one is less than forwardLenght ahead
 * of the player's z. It also despawns at most one oldest piece of each kind once that piece is
 * more than behidLenght behind. The stadium is kept at a fixed z offset from the player. Both
 * lists hold pieces from oldest to newest, and Init replaces them with empty lists.
 */
using UnityEngine;
using System.Collections.Generic;

public class MapController : MonoBehaviour
{
    public float forwardLenght;
    public float behidLenght;

    // 0 : list of road
    // 1 : list of fence
    public List<float> Lenght;
    public SpawnPool spawnPool;
    public List<GameObject> poolItems;
    public List<GameObject> roadSpawned;
    public List<GameObject> fenceSpawned;
    public GameObject staticStadium;
    /// <summary>
    /// Captured in Start. AutoMoveStadium adds its z to the player's z.
    /// </summary>
    Vector3 startPositionStadium;

    // Use this for initialization
    void Start ()
    {
        startPositionStadium = staticStadium.transform.position;
	}

    // Update is called once per frame
    void Update ()
    {
        AutoSpawnRoad();
        AutoSpawnFence();
        DespawnRoad();
        DespawnFence();
        AutoMoveStadium();
    }

    public void Init()
    {
        roadSpawned = new List<GameObject>();
        fenceSpawned = new List<GameObject>();
    }

    public void AutoSpawnRoad()
    {
        // With no pieces, the reference z is 0, so the first piece spawns as soon as the player is
        // less than forwardLenght beyond the origin.
        Vector3 lastRoadPos = Vector3.zero;

        if ( roadSpawned.Count != 0)
        {
            lastRoadPos = roadSpawned[roadSpawned.Count - 1].transform.position;
        }

        // Spawns only one piece per frame, so a large gap ahead is filled over several frames.
        if (lastRoadPos.z - SingletonMono<GameManager>.instance.mainCharacterController.playerController.transform.position.z < forwardLenght)
        {
            SpawnRoad();
        }
    }

    public void AutoSpawnFence()
    {
        Vector3 lastfencePos = Vector3.zero;

        if (fenceSpawned.Count != 0)
        {
            lastfencePos = fenceSpawned[fenceSpawned.Count - 1].transform.position;
        }

        if (lastfencePos.z - SingletonMono<GameManager>.instance.mainCharacterController.playerController.transform.position.z < forwardLenght)
        {
            SpawnFence();
        }
    }

    public void AutoMoveStadium()
    {
        // Keeps the stadium's own x and y and places it at the player's z plus the starting z
        // offset.
        staticStadium.transform.position = new Vector3(staticStadium.transform.position.x, staticStadium.transform.position.y, SingletonMono<GameManager>.instance.mainCharacterController.playerController.transform.position.z + startPositionStadium.z);
    }

    /// <summary>
    /// Each piece is placed Lenght[0] further along z than the previous one. For example, with
    /// Lenght[0] = 10 and pieces at 0, 10 and 20, the next one goes to 30.
    /// </summary>
    public void SpawnRoad()
    {
        if (roadSpawned.Count != 0)
        {
            Vector3 lastBlockPos = roadSpawned[roadSpawned.Count - 1].transform.position + new Vector3(0, 0, Lenght[0]);
            var obj = Spawn(0, lastBlockPos);
            roadSpawned.Add(obj);
        }else
        {
            var obj = Spawn(0, Vector3.zero);
            roadSpawned.Add(obj);
        }
    }

    public void SpawnFence()
    {
        if (fenceSpawned.Count != 0)
        {
            Vector3 lastBlockPos = fenceSpawned[fenceSpawned.Count - 1].transform.position + new Vector3(0, 0, Lenght[1]);
            var obj = Spawn(1, lastBlockPos);
            fenceSpawned.Add(obj);
        }else
        {
            var obj = Spawn(1, Vector3.zero);
            fenceSpawned.Add(obj);
        }
    }

    void DespawnRoad()
    {
        if (roadSpawned.Count != 0)
        {
            // Only the oldest piece is checked and at most one is removed per frame. Removing
            // index 0 keeps the list in oldest-first order.
            float alpha = SingletonMono<GameManager>.instance.mainCharacterController.playerController.transform.position.z - roadSpawned[0].transform.position.z;
            if (alpha > behidLenght)
            {
                Despawn(roadSpawned[0]);
                roadSpawned.RemoveAt(0);
            }
        }
    }

    void DespawnFence()
    {
        if (fenceSpawned.Count != 0)
        {
            float alpha = SingletonMono<GameManager>.instance.mainCharacterController.playerController.transform.position.z - fenceSpawned[0].transform.position.z;
            if (alpha > behidLenght)
            {
                Despawn(fenceSpawned[0]);
                fenceSpawned.RemoveAt(0);
            }
        }
    }

    public GameObject Spawn(int ID, Vector3 position)
    {
        // ID indexes poolItems, with 0 for road and 1 for fence. The spawn uses the prefab's own
        // rotation.
        return spawnPool.Spawn(poolItems[ID].transform, position, poolItems[ID].transform.rotation).gameObject;
    }

    public void Despawn(GameObject obj)
    {
        spawnPool.Despawn(obj.transform);
    }
}
