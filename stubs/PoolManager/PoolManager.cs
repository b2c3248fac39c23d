// Stand-in for the PoolManager plug-in: a SpawnPool reuses a despawned copy of a prefab or
// instantiates one; PoolManager.Pools finds a pool by name.
using System.Collections.Generic;
using StandIn;
using UnityEngine;

public class SpawnPool : MonoBehaviour
{
    public string poolName;
    readonly List<KeyValuePair<Transform, Transform>> despawned = new List<KeyValuePair<Transform, Transform>>();
    readonly Dictionary<Transform, Transform> prefabOf = new Dictionary<Transform, Transform>();

    void Awake()
    {
        PoolManager.Pools[poolName] = this;
    }

    public Transform Spawn(Transform prefab, Vector3 position, Quaternion rotation)
    {
        int index = despawned.FindIndex(pair => pair.Key == prefab && pair.Value);
        Transform instance;
        if (index >= 0)
        {
            instance = despawned[index].Value;
            despawned.RemoveAt(index);
            instance.position = position;
            instance.rotation = rotation;
        }
        else
        {
            instance = Instantiate(prefab, position, rotation);
            instance.parent = transform;
            prefabOf[instance] = prefab;
        }
        instance.gameObject.SetActive(true);
        return instance;
    }

    /// <summary>
    /// This stub only spawns and plays the particles, while PoolManager's overload also despawns
    /// the instance once all its particles have died, so here it stays out until Despawn is called.
    /// </summary>
    public ParticleSystem Spawn(ParticleSystem prefab, Vector3 position, Quaternion rotation)
    {
        ParticleSystem particles = Spawn(prefab.transform, position, rotation).GetComponent<ParticleSystem>();
        particles.Play();
        return particles;
    }

    public void Despawn(Transform instance)
    {
        instance.gameObject.SetActive(false);
        if (prefabOf.TryGetValue(instance, out Transform prefab) && !despawned.Exists(pair => pair.Value == instance))
            despawned.Add(new KeyValuePair<Transform, Transform>(prefab, instance));
    }
}

public static class PoolManager
{
    public static readonly Dictionary<string, SpawnPool> Pools = new Dictionary<string, SpawnPool>();

    static PoolManager() { Engine.Cleared += Pools.Clear; }
}
