/*
 * Moves a player between StadiumManager lanes. MoveToLeft and MoveToRight play a side clip, set a
 * moving status and shift targetLane. Update translates at moveSpeed until the player passes that
 * lane's position, snaps onto it and marks MovedToTarget, then returns to running once the clip
 * has stopped. Init needs stadium.laneSpace already set.
 */
using System;
using UnityEngine;

public class PlayerMain : PlayerBase
{
    public StadiumManager stadium;

    public float moveLeftRightTime;
    public float animBlendTime;

    private float moveSpeed;
    public PlayerStatus currentStatus;

    public int targetLane;

    private Animation anim;

    public void Init()
    {
        currentLane = 1;
        // Speed covers one lane gap in moveLeftRightTime; for example, laneSpace 3 and time 0.5
        // give 6 units per second.
        moveSpeed = stadium.laneSpace / moveLeftRightTime;
    }

    void Start()
    {
        anim = gameObject.GetComponent<Animation>();
        
    }

    void Update()
    {
        if(currentStatus == PlayerStatus.MovingLeft)
        {
            gameObject.transform.Translate(-moveSpeed * Time.deltaTime, 0, 0);
        }
        else if(currentStatus == PlayerStatus.MovingRight)
        {
            Debug.Log("Update.PlayerStatus.MovingRight) MS = " + moveSpeed.ToString());
            gameObject.transform.Translate(moveSpeed * Time.deltaTime, 0, 0);
        }

        // listLane is indexed by targetLane every frame, even when the player is not moving.
        float targetPos = stadium.listLane[targetLane].pos;
        if( (currentStatus == PlayerStatus.MovingLeft && gameObject.transform.position.x <= targetPos)
            || (currentStatus == PlayerStatus.MovingRight && gameObject.transform.position.x >= targetPos)
            )
        {
            Debug.Log("MovedToTarget");
            currentStatus = PlayerStatus.MovedToTarget;
            PositionTo(targetPos);
            // currentLane changes only on arrival, while targetLane changes as soon as a move
            // starts.
            currentLane = targetLane;
        }

        if (IsMoveDone())
        {
            ProcessMoveDone();
        }
    }

    public bool IsMoveDone()
    {
        // Arrival alone is not enough; the side clip must also have stopped before running
        // resumes.
        return (currentStatus == PlayerStatus.MovedToTarget) && !anim.isPlaying;
    }

    private void ProcessMoveDone()
    {
        ChangeToRun ();
    }

    private void PositionTo(float pos)
    {
        Vector3 vec = new Vector3(pos, gameObject.transform.position.y, gameObject.transform.position.z);
        gameObject.transform.position = vec;
    }

    public void PlayAnimRun()
    {
        PlayAnim ("Player_Chay_01");
    }

    public void PlayAnimLeft()
    {
        PlayAnim ("Player_QuaTrai_01");
    }

    public void PlayAnimRight()
    {       
        PlayAnim ("Player_QuaPhai_01");
    }

    private void PlayAnim (String name)
    {
        anim.Play (name);
    }

    public void MoveToLeft()
    {
        PlayAnimLeft();
        currentStatus = PlayerStatus.MovingLeft;
        targetLane--;
    }

    public void MoveToRight()
    {
        PlayAnimRight();
        currentStatus = PlayerStatus.MovingRight;
        targetLane++;
    }

    public void ChangeToRun()
    {
        PlayAnimRun();
        currentStatus = PlayerStatus.Running;
    }
}
