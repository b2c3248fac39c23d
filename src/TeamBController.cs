/*
 * Spawns and tracks the opposing side of a mission. LoadMission empties teamBSpawned, reads the
 * mission's records from ConfigManager, spawns each Enemy record from the pool, resets the goal
 * and sets the wave status to Start. Init must run first so the list exists. AutoSpawnEnemy steps
 * a small status machine on each call. The goal is shown by moving it in front of the main
 * character and hidden by moving it far away. Pause, Resume and StopSoccer are passed on to the
 * spawned characters and the goalkeeper.
 */
using UnityEngine;
using System.Collections.Generic;
using RProject;

public class TeamBController : MonoBehaviour
{

	/// <summary>
	/// Prefabs indexed by a record's poolIndex.
	/// </summary>
	public List<CharacterController> poolItems;
	/// <summary>
	/// Spawned characters in spawn order; DespawnEnemy() and DespawnImmediate only look at index 0.
	/// </summary>
	public List<CharacterController> teamBSpawned;
	public SpawnPool spawnPool;
	/// <summary>
	/// Z distance ahead of the main character at which SpawnGoal places the goal.
	/// </summary>
	public float distanceSpawn;
	/// <summary>
	/// How far in z the player must be past the first spawned character before it is removed.
	/// </summary>
	public float behidLenght;

    private List<ConfigMissionRecord> missionRecords;
	private TeamBStatus currentStatus;
	public GoalController goalController;
	public int indexTexture;
	private float timeWaitingForWave;
    private TeamBStatus beforStatus;
    public void Init ()
	{
		teamBSpawned = new List<CharacterController> ();
	}

    void LoadNewMission ()
	{
		missionRecords = Singleton<ConfigManager>.instance.configMission.GetConfigMissionByMission (SingletonMono<GameManager>.instance.mission);
		foreach (ConfigMissionRecord record in missionRecords) {
			SpawnEnemy (record);
		}
		goalController.LoadNewMission();
	}
	/// <summary>
	/// Each call moves at most one step: Start goes to SpawnEnemy, and SpawnEnemy goes to Waiting
	/// with the wave timer reset to 0. Waiting stays put here, and SpawnGoal places the goal and
	/// sets Pause.
	/// </summary>
	public void AutoSpawnEnemy ()
	{
		switch (currentStatus) {
			case TeamBStatus.None:
				break;
			case TeamBStatus.Start:
				SetStatus (TeamBStatus.SpawnEnemy);
				break;
			case TeamBStatus.SpawnEnemy:
				timeWaitingForWave = 0;
				SetStatus (TeamBStatus.Waiting);
				break;
			case TeamBStatus.Waiting:
				break;
			case TeamBStatus.SpawnGoal:
				SpawnGoal ();
				break;
		}
	}
	void SetStatus (TeamBStatus status)
	{
		currentStatus = status;
	}
	public void SpawnGoal ()
	{
		// Example: with the main character at z 40 and distanceSpawn 25, the goal goes to (0, 0,
		// 65).
		goalController.transform.position = new Vector3 (0, 0, SingletonMono<GameManager>.instance.mainCharacterController.transform.position.z + distanceSpawn);

		SetStatus (TeamBStatus.Pause);
	}
	public void DespawnGoal ()
	{
		// Hides the goal by moving it far away instead of destroying it.
		goalController.transform.position = new Vector3 (1000, 1000, 1000);
	}
	/// <summary>
	/// Skips records of any other type. The instance gets the record's values and joins
	/// teamBSpawned, so pause, resume and despawn reach it.
	/// </summary>
	public void SpawnEnemy (ConfigMissionRecord record)
	{
		if (record.enemyType == EnemyType.Enemy) {
			Vector3 position = record.PositionSpawn;
			CharacterController enemyController = Spawn (record.poolIndex, position).GetComponent<CharacterController> ();
			enemyController.Init (record.speed, record.rangeAttack, record.rangeSlide, record.speedSlide, record.alphaZSlide);
			enemyController.SetWarningObject ();
			teamBSpawned.Add (enemyController);
		}
	}
	/// <summary>
	/// Checks only the oldest entry, so at most one character is removed per call.
	/// </summary>
	void DespawnEnemy ()
	{
		if (teamBSpawned.Count > 0) {
			if (SingletonMono<GameManager>.instance.mainCharacterController.playerController.transform.position.z - teamBSpawned [0].transform.position.z > behidLenght) {
				DespawnImmediate ();
			}
		}
	}
	public void DespawnEnemy (EnemyController enemyController)
	{
		Despawn (enemyController.gameObject);
		teamBSpawned.Remove (enemyController);
	}
	public void DespawnReferee (RefereeController refereeController)
	{
		Despawn (refereeController.gameObject);
		teamBSpawned.Remove (refereeController);
	}
	/// <summary>
	/// Needs a non-empty list; returns index 0 to the pool and removes it from the list.
	/// </summary>
	void DespawnImmediate ()
	{
		Despawn (teamBSpawned [0].gameObject);
		teamBSpawned.RemoveAt (0);
	}
	public GameObject Spawn (int ID, Vector3 position)
	{
		// Places the pooled object at the given position with the prefab's rotation.
		return spawnPool.Spawn (poolItems [ID].transform, position, poolItems [ID].transform.rotation).gameObject;
	}
	public void Despawn (GameObject obj)
	{
		spawnPool.Despawn (obj.transform);
	}
	/// <summary>
	/// Saves the status before it is overwritten with Pause, so Pause and Resume must alternate.
	/// </summary>
	public void Pause ()
	{
        beforStatus = currentStatus;
        foreach (CharacterController character in teamBSpawned) {
			character.Pause ();
		}
		goalController.goalKeeperController.Pause ();
        SetStatus(TeamBStatus.Pause);
	}
	public void Resume ()
	{
        // The status is restored before the characters resume.
        SetStatus(beforStatus);
        foreach (CharacterController character in teamBSpawned) {
			character.Resume ();
		}
		goalController.goalKeeperController.Resume ();
	}
	public void StopSoccer ()
	{
		// Pauses only EnemyController entries; the as cast gives null for referees and other
		// types, so they keep running.
		foreach (CharacterController character in teamBSpawned) {
			if (character as EnemyController) {
				character.Pause ();
			}
		}
	}
	public void LoadMission ()
	{
		// Empties the list through DespawnImmediate so each object also goes back to the pool.
		while (teamBSpawned.Count != 0) {
			DespawnImmediate ();
		}
		LoadNewMission ();

		SetStatus (TeamBStatus.Start);
		goalController.PlayerRevive ();
	}
	public Vector3 DetectPositionClickOnGoal (Vector3 pos)
	{
		return  goalController.MyRayCast (pos);
	}
	public void PlayerWinOrLose (bool isWin)
	{
		// Both branches pass isWin on unchanged.
		if (isWin) {
			goalController.PlayerWinOrLose (isWin);
		} else {
			goalController.PlayerWinOrLose (isWin);
		}
	}
	public void RandomTexture ()
	{
		// Integer Random.Range(0, 3) gives 0, 1 or 2.
		indexTexture = UnityEngine.Random.Range (0, 3);
	}
}
