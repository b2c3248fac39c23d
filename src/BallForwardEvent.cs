/*
 * Passes the ball body's physics collisions on to BallController and GameManager. It chooses the
 * outcome by the other object's layer and, for goal-frame objects, by its tag.
 */
using RProject;
using UnityEngine;

public class BallForwardEvent : MonoBehaviour
{
	public BallController ballController;

	/// <summary>
	/// Stay as well as Enter lets a ball already touching the ground when it enters MovePhysic
	/// still switch to MoveOnGround.
	/// </summary>
	void OnCollisionStay(Collision other) {
		if(other.gameObject.layer == LayerMask.NameToLayer("Ground"))
		{
			ballController.MoveOnGround();
		}
	}
	void OnCollisionEnter(Collision other)
	{
		if(other.gameObject.layer == LayerMask.NameToLayer("Ground"))
		{
			ballController.MoveOnGround();
		}
		// Marks the goalkeeper hit; the global status changes only when the game is not at
		// FinishStep.
		if(other.gameObject.layer == LayerMask.NameToLayer("GoalKeeper"))
		{
			ballController.EnterGoalKeeper();
			if(SingletonMono<GameManager>.instance.currentStatus != GameStatus.FinishStep)
				SingletonMono<GameManager>.instance.SetAllStatus(AllStatus.BallBumpGoalKeeper);
		}
		// The layer checks are separate ifs, so an object matching more than one layer triggers
		// each matching branch.
		if(other.gameObject.layer == LayerMask.NameToLayer("Enroll"))
		{
			ballController.LoseLoseLose();
		}
		if(other.gameObject.layer == LayerMask.NameToLayer("OutsideGoal"))
		{
			// Net hits also set the goal controller's net status; other tags on this layer do
			// nothing.
			switch(other.gameObject.tag)
			{
				case "FrameSide":
					SingletonMono<GameManager>.instance.SetAllStatus(AllStatus.BallFrameSide);
					break;
				case "FrameBar":
					SingletonMono<GameManager>.instance.SetAllStatus(AllStatus.BallFrameBar);
					break;
				case "Left":
					SingletonMono<GameManager>.instance.SetAllStatus(AllStatus.BallNetLeft);
					SingletonMono<GameManager>.instance.teamBController.goalController.SetStatus(GoalStatus.NetLeft);
					break;
				case "Right":
					SingletonMono<GameManager>.instance.SetAllStatus(AllStatus.BallNetRight);
					SingletonMono<GameManager>.instance.teamBController.goalController.SetStatus(GoalStatus.NetRight);
					break;
				case "Center":
					SingletonMono<GameManager>.instance.SetAllStatus(AllStatus.BallNetCenter);
					SingletonMono<GameManager>.instance.teamBController.goalController.SetStatus(GoalStatus.NetCenter);
					break;
			}
		}
	}
}
