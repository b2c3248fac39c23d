/*
 * Grades how the player passes a referee and pays the grade through GameManager. Each frame,
 * DetectScore raises the grade from None to Good to Perfect as the player comes within range on
 * the referee's minus-z side. PlusScoreForPlayer pays once the player's z reaches the referee's,
 * and AutoDespawn hands the referee back to TeamBController once the player is 8 units past.
 * Status changes go through SetStatus, which reports to GameManager and then picks a clip; Pause
 * and Resume save and restore the status.
 */
using UnityEngine;
using RProject;
public class RefereeController : CharacterController
{
	public RefereeStatus currentStatus;
	public Animation anim;
	/// <summary>
	/// Moves from None to Good, Perfect and then Done; Init resets it to None.
	/// </summary>
	public EnemyDetectScore currentEnemyDetectScore;
	/// <summary>
	/// Radius for Perfect; it is only checked once the grade is Good.
	/// </summary>
	public float rangePerfect;
	public float rangeGood;
	/// <summary>
	/// Largest angle, in degrees, between the referee-to-player vector and world minus z.
	/// </summary>
	public float angle;
    private RefereeStatus beforStop;

    /// <summary>
    /// Grading runs before payout, so a grade reached this frame can be paid in the same frame.
    /// </summary>
    void Update ()
	{
		DetectScore ();
		PlusScoreForPlayer ();
		AutoDespawn ();
	}
	/// <summary>
	/// Moves up one step per frame, so Perfect can only come on a frame after Good. Example:
	/// rangeGood 5, rangePerfect 2 and angle 30, with the player 4 units straight along minus z,
	/// gives angle 0 and distance 4, so Good; at 1.5 units the next check gives Perfect.
	/// </summary>
	private void DetectScore ()
	{
	        Vector3 playerPosition = SingletonMono<GameManager>.instance.mainCharacterController.playerController
	            .transform.position;
	        Vector3 toVector = playerPosition - transform.position;
	        switch (currentEnemyDetectScore)
	        {
	            case EnemyDetectScore.None:
	                if (toVector.magnitude <= rangeGood && Vector3.Angle(toVector, -Vector3.forward) <= angle)
	                {
	                    currentEnemyDetectScore = EnemyDetectScore.Good;
	                }
	                break;
	            case EnemyDetectScore.Good:
	                if (toVector.magnitude <= rangePerfect && Vector3.Angle(toVector, -Vector3.forward) <= angle)
	                {
	                    currentEnemyDetectScore = EnemyDetectScore.Perfect;
	                }
	                break;
	            case EnemyDetectScore.GoalGood:
	                break;
	            case EnemyDetectScore.GoalPerfect:
	                break;
	            case EnemyDetectScore.Done:
	                break;
	        }
	}
	/// <summary>
	/// Pays only Good or Perfect, only while the player is alive and level with or past the referee
	/// in z; setting Done blocks a second payout.
	/// </summary>
	private void PlusScoreForPlayer ()
	{
		if (SingletonMono<GameManager>.instance.mainCharacterController.PlayerAlive () == true) {
			if (transform.position.z <= SingletonMono<GameManager>.instance.mainCharacterController.playerController.transform.position.z) {
				switch (currentEnemyDetectScore) {
					case EnemyDetectScore.None:
						break;
					case EnemyDetectScore.Good:
						SingletonMono<GameManager>.instance.PlayerPlusScore (currentEnemyDetectScore);
						currentEnemyDetectScore = EnemyDetectScore.Done;
						break;
					case EnemyDetectScore.Perfect:
						SingletonMono<GameManager>.instance.PlayerPlusScore (currentEnemyDetectScore);
						currentEnemyDetectScore = EnemyDetectScore.Done;
						break;
					case EnemyDetectScore.GoalGood:
						break;
					case EnemyDetectScore.GoalPerfect:
						break;
					case EnemyDetectScore.Done:
						break;
				}
			}
		}
	}

    /// <summary>
    /// Removes the referee from TeamBController's list and returns it to the pool once the player
    /// is more than 8 units past it in z.
    /// </summary>
    void AutoDespawn ()
	{
		if (SingletonMono<GameManager>.instance.mainCharacterController.playerController.transform.position.z > transform.position.z + 8) {
			SingletonMono<GameManager>.instance.teamBController.DespawnReferee (this);
		}
	}

    void OnDrawGizmos ()
	{
		Gizmos.color = Color.blue;
		Gizmos.DrawWireSphere (transform.position, rangeGood);
		Gizmos.color = Color.cyan;
		Gizmos.DrawWireSphere (transform.position, rangePerfect);
	}
	/// <summary>
	/// Ignores its parameters; only the status and the grade are reset, so the instance grades
	/// again from None.
	/// </summary>
	public override void Init (float speed, float rangeAttack, float rangeSlide, float speedSlide, float alphaZSlide)
	{
		SetStatus (RefereeStatus.Standing);
		currentEnemyDetectScore = EnemyDetectScore.None;
	}
	/// <summary>
	/// Only a Standing referee reacts; a call during Fall or Amerce does nothing.
	/// </summary>
	public void PlayerAmercement ()
	{
		if (currentStatus == RefereeStatus.Standing) {
			SetStatus (RefereeStatus.Fall);
		}
	}
	public void SetStatus (RefereeStatus status)
	{
		currentStatus = status;
	    switch (currentStatus)
	    {
	        case RefereeStatus.Standing:
	            SingletonMono<GameManager>.instance.SetAllStatus(AllStatus.RefereeIdle);
                break;
	        case RefereeStatus.Fall:
	            SingletonMono<GameManager>.instance.SetAllStatus(AllStatus.RefereeFall);
                break;
	        case RefereeStatus.Amerce:
	            SingletonMono<GameManager>.instance.SetAllStatus(AllStatus.RefereeAmerce);
                break;
	        case RefereeStatus.Toot:
	            SingletonMono<GameManager>.instance.SetAllStatus(AllStatus.RefereeToot);
                break;
	    }
		SetAnim ();
	}
	/// <summary>
	/// Toot and Pause have no case, so the running clip stays.
	/// </summary>
	public void SetAnim ()
	{
		switch (currentStatus) {

			case RefereeStatus.Standing:
			{
				// Integer Random.Range(1, 4) gives 1, 2 or 3, and that digit is appended to pick
				// one of three looping idle clips.
				int index = UnityEngine.Random.Range (1, 4);
                string animName = "Referee01_Idle_0" + index;
                anim.wrapMode = WrapMode.Loop;
                anim.CrossFadeQueued(animName, 0, QueueMode.PlayNow);
				}
				break;
			case RefereeStatus.Fall:
			anim.wrapMode = WrapMode.Default;
			anim.CrossFadeQueued ("Referee01_Te_01", 0.1f, QueueMode.PlayNow);
                break;
			case RefereeStatus.Amerce:
			anim.wrapMode = WrapMode.Default;
			anim.CrossFadeQueued ("Referee01_Phatthedo_01", 0.1f, QueueMode.PlayNow);
		        break;
		}
	}
    /// <summary>
    /// Moves Fall on to Amerce when the end of the Fall clip is reported.
    /// </summary>
    void FinishAnim(RefereeStatus status)
	{
		switch (status) {
			case RefereeStatus.Standing:
				break;
			case RefereeStatus.Fall:
				SetStatus (RefereeStatus.Amerce);
				break;
			case RefereeStatus.Amerce:
				break;
		}
	}

    /// <summary>
    /// Calls Revet on the main character before switching to Toot.
    /// </summary>
    void Toot ()
	{
		SingletonMono<GameManager>.instance.mainCharacterController.Revet ();
		SetStatus (RefereeStatus.Toot);
	}

    /// <summary>
    /// Saves the status before SetStatus(Pause) overwrites it; speed 0 freezes every clip.
    /// </summary>
    public override void Pause()
	{
		base.Pause();
        beforStop = currentStatus;
        SetStatus(RefereeStatus.Pause);
        SetAnimationSpeed(0);
    }

	/// <summary>
	/// Returning through SetStatus restarts the saved status's clip, and a Standing referee draws a
	/// new random idle clip.
	/// </summary>
	public override void Resume()
	{
		base.Resume();
        SetStatus(beforStop);
        SetAnimationSpeed(1);
    }
    
    public void SetAnimationSpeed(float speed)
    {
        foreach (AnimationState animationState in anim)
        {
            animationState.speed = speed;
        }
    }
}
