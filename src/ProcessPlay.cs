/*
 * Bootstraps a play scene. Start initialises the stadium, enemies and player in that order,
 * because player.Init reads the stadium's laneSpace. Update maps the arrow keys to lane moves,
 * bounded by the stadium's lane limits.
 */
using UnityEngine;

public class ProcessPlay : MonoBehaviour
{
    public StadiumManager stadiumManager;
    public TeamBController enemyManager;

    public PlayerMain player;

    private void Start()
    {
        stadiumManager.Init();
        enemyManager.Init();
        player.Init();
        player.PlayAnimRun();
        
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.LeftArrow))
        {
            MoveToLeft();
        }
        if (Input.GetKeyDown(KeyCode.RightArrow))
        {
            MoveToRight();
        }
    }

    void MoveToLeft()
    {
        if (player.targetLane > stadiumManager.minLane)
        {
            player.MoveToLeft();
        }
    }


    void MoveToRight()
    {
        // maxLane acts as an exclusive bound: with maxLane 3, targetLane stops at 2.
        if (player.targetLane < stadiumManager.maxLane - 1)
        {
            player.MoveToRight();              
        }
    }
}
