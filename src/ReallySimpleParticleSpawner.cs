/*
 * Spawns the prefab from the named pool at this object's position and rotation every spawnInterval
 * seconds, starting in Start and never ending the loop.
 */
using System.Collections;
using UnityEngine;

public class ReallySimpleParticleSpawner : MonoBehaviour
{
	public string poolName;
	public ParticleSystem prefab;

	public float spawnInterval = 1;

	void Start()
	{
		StartCoroutine(ParticleSpawner());
	}

	IEnumerator ParticleSpawner()
	{
		while (true)
		{
			PoolManager.Pools[poolName].Spawn(prefab, transform.position, transform.rotation);
			yield return new WaitForSeconds(spawnInterval);
		}
	}
}
