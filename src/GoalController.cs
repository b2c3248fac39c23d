/*
 * Relays mission loading, win or lose, revive and ball-target calls to the goalkeeper controller,
 * maps a screen point onto the kick-detect collider, and plays one net animation per shot.
 * currentStatus works as a latch: LoadNewMission resets it to None, SetStatus accepts a status
 * only while it is None, and SetAnim turns any net status into Done. Further SetStatus calls are
 * then ignored until the next LoadNewMission.
 */
using UnityEngine;

using RProject;

public class GoalController : MonoBehaviour
{

    public GoalkeeperController goalKeeperController;
    public Collider kickDetectCollider;

    public ePositionCollider positionGoalDetectBall;

    public Animation anim;
    public GoalStatus currentStatus;

    // Use this for initialization
    void Start ()
    {
		
	}

    /// <summary>
    /// Casts a camera ray through the screen position against kickDetectCollider alone, up to 1000
    /// units, and returns the hit point. A miss returns Vector3.zero.
    /// </summary>
    public Vector3 MyRayCast(Vector3 pos)
    {
        Vector3 pick = new Vector3(0, 0, 0);
        Ray r = Camera.main.ScreenPointToRay(pos);
        RaycastHit rh;

        if( kickDetectCollider.Raycast(r, out rh, 1000f))
        {
            pick = rh.point;
            return pick;
        }

        return pick;
    }


    public void LoadNewMission()
    {
        goalKeeperController.LoadNewMission();
        currentStatus = GoalStatus.None;
    }

    public void PlayerWinOrLose( bool isWin)
    {
        goalKeeperController.PlayerWinOrLose(isWin);
    }

    public void PlayerRevive()
    {
        goalKeeperController.PlayerRevive();
    }

    public void SetPositionBallDetected( Vector3 des)
    {
        goalKeeperController.SetPositionBallDetected(des);
    }

    /// <summary>
    /// Only the first status after a reset is accepted. For example, NetLeft followed by NetRight
    /// in the same mission plays only the left animation, because SetAnim has already set Done.
    /// </summary>
    public void SetStatus( GoalStatus status)
    {
        if(currentStatus == GoalStatus.None)
        {
            currentStatus = status;
            SetAnim();
        }
    }

    /// <summary>
    /// For None, Done or any other non-net status, nothing plays and the status is left unchanged.
    /// </summary>
    public void SetAnim()
    {
        switch (currentStatus)
        {
            case GoalStatus.NetLeft:
                anim.Play("khung thanh_trai_01");
                currentStatus = GoalStatus.Done;
                break;
            case GoalStatus.NetRight:
                anim.Play("khung thanh_phai_01");
                currentStatus = GoalStatus.Done;
                break;
            case GoalStatus.NetCenter:
                anim.Play("khung thanh_giua_01");
                currentStatus = GoalStatus.Done;
                break;
            default:
                break;
        }
    }
}
