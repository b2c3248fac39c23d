/*
 * Drives a goalkeeper as a status machine. SetStatus stores a status, reports the matching
 * AllStatus to GameManager and then picks a clip in SetAnim, while Update moves the transform each
 * frame according to the stored status. The idle patrol turns around at local x of minus or plus
 * alphaMove. SetPositionBallDetected turns a target point into one of nine claw statuses, and the
 * side claws slide the keeper toward xAfterJump. Each frame the keeper also grades a goal once, as
 * GoalPerfect or GoalGood, until LoadNewMission clears the grade. Pause saves the status in
 * beforStop for Resume, and both change every clip's speed through SetAnimationSpeed.
 */
using UnityEngine;
using RProject;
public class GoalkeeperController : CharacterController
{
	public GoalController goalController;
	/// <summary>
	/// Legacy Animation component; every clip change and the pause speed go through it.
	/// </summary>
	public Animation anim;
	public DetectBallController detectBallController;
	/// <summary>
	/// Read by UpdateStatus every frame; change it through SetStatus so GameManager and the
	/// animation stay in step with it.
	/// </summary>
	public GoalKeeperStatus currentStatus;
	/// <summary>
	/// Scale and local position captured in Start; PlayerRevive puts the keeper back to them.
	/// </summary>
	private Vector3 lastLocalScale;
	private Vector3 lastLocalPosition;
	/// <summary>
	/// Added to the keeper's world x when a moving status is entered, giving xAfterJump.
	/// </summary>
	public float distanceJump;
	/// <summary>
	/// Units per second for the sideways slide in the left and right claw statuses.
	/// </summary>
	public float speedJump;
	/// <summary>
	/// Half-width of the patrol: the moving statuses turn around at local x of minus or plus this
	/// value.
	/// </summary>
	public float alphaMove;
	/// <summary>
	/// Target x for the side claw slides; written by SetPositionBallDetected and, on entering a
	/// moving status, by SetAnim.
	/// </summary>
	private float xAfterJump;
	/// <summary>
	/// Radius around the keeper inside which a goal counts as GoalPerfect; also drawn as a gizmo.
	/// </summary>
	public float rangePerfect;
	/// <summary>
	/// Stays None until DetectScore grades the first goal; only LoadNewMission sets it back.
	/// </summary>
	public EnemyDetectScore currentEnemyDetectScore;
    /// <summary>
    /// Status saved by Pause so that Resume can return to it.
    /// </summary>
    private GoalKeeperStatus beforStop;
    /// <summary>
    /// Captures the starting pose before anything moves the keeper, so PlayerRevive has a pose to
    /// restore.
    /// </summary>
    void Start ()
	{
		lastLocalScale = transform.localScale;
		lastLocalPosition = transform.localPosition;
	}
	
	/// <summary>
	/// Movement runs before goal grading each frame; DetectScore still runs while paused, but the
	/// Pause status has no movement.
	/// </summary>
	void Update ()
	{
		UpdateStatus ();
		DetectScore ();
	}
	/// <summary>
	/// Applies one frame of movement for the current status; statuses with an empty case leave the
	/// keeper where it is.
	/// </summary>
	private void UpdateStatus ()
	{
		switch (currentStatus) {
			case GoalKeeperStatus.None:
				break;
			case GoalKeeperStatus.Stand:
				break;
			// Translate works in the keeper's own space while the bound is checked on local x;
			// reaching -alphaMove goes through SetStatus, which also picks a new step clip.
			case GoalKeeperStatus.MovingLeft:
			if (transform.localPosition.x > -alphaMove) {
				transform.Translate (new Vector3 (speedChangeLane * Time.deltaTime, 0, 0));
			} else {
				SetStatus (GoalKeeperStatus.MovingRight);
			}
				break;
			case GoalKeeperStatus.MovingRight:
			if (transform.localPosition.x < alphaMove) {
				transform.Translate (new Vector3 (-speedChangeLane * Time.deltaTime, 0, 0));
			} else {
				SetStatus (GoalKeeperStatus.MovingLeft);
			}
				break;
			// Slides by speedJump per second until local x is no longer above xAfterJump, then
			// pins x there so the keeper does not overshoot. The same clamp repeats every later
			// frame. Example: speedJump 4 at 60 frames per second moves about 0.067 per frame.
			case GoalKeeperStatus.ClawTopLeft:
			if (transform.localPosition.x > xAfterJump) {
				transform.Translate (new Vector3 (speedJump * Time.deltaTime, 0, 0));
			} else {
				transform.localPosition=new Vector3(xAfterJump,transform.localPosition.y,transform.localPosition.z);
			}
				break;
			// Center claws have no slide; only their clip plays.
			case GoalKeeperStatus.ClawTopCenter:
				break;
			// Mirrors the left claws: negative translation while local x is below xAfterJump, then
			// pin x there.
			case GoalKeeperStatus.ClawTopRight:
			if (transform.localPosition.x < xAfterJump) {
				transform.Translate (new Vector3 (-speedJump * Time.deltaTime, 0, 0));
			} else {
				transform.localPosition=new Vector3(xAfterJump,transform.localPosition.y,transform.localPosition.z);
			}
				break;
			case GoalKeeperStatus.ClawMidLeft:
			if (transform.localPosition.x > xAfterJump) {
				transform.Translate (new Vector3 (speedJump * Time.deltaTime, 0, 0));
			} else {
				transform.localPosition=new Vector3(xAfterJump,transform.localPosition.y,transform.localPosition.z);
			}
				break;
			case GoalKeeperStatus.ClawMidCenter:
				break;
			case GoalKeeperStatus.ClawMidRight:
			if (transform.localPosition.x < xAfterJump) {
				transform.Translate (new Vector3 (-speedJump * Time.deltaTime, 0, 0));
			} else {
				transform.localPosition=new Vector3(xAfterJump,transform.localPosition.y,transform.localPosition.z);
			}
				break;
			case GoalKeeperStatus.ClawBotLeft:
			if (transform.localPosition.x > xAfterJump) {
				transform.Translate (new Vector3 (speedJump * Time.deltaTime, 0, 0));
			} else {
				transform.localPosition=new Vector3(xAfterJump,transform.localPosition.y,transform.localPosition.z);
			}
				break;
			case GoalKeeperStatus.ClawBotCenter:
				break;
			case GoalKeeperStatus.ClawBotRight:
				if (transform.localPosition.x < xAfterJump) {
					transform.Translate (new Vector3 (-speedJump * Time.deltaTime, 0, 0));
				} else {
					transform.localPosition=new Vector3(xAfterJump,transform.localPosition.y,transform.localPosition.z);
				}
				break;
			case GoalKeeperStatus.Win1:
				break;
			case GoalKeeperStatus.Win2:
				break;
			case GoalKeeperStatus.Lose1:
				break;
			case GoalKeeperStatus.Lose2:
				break;
		    case GoalKeeperStatus.Pause:
		    break;
		}
	}

    /// <summary>
    /// Editor view of rangePerfect around the keeper's world position.
    /// </summary>
    void OnDrawGizmos ()
	{
		Gizmos.color = Color.blue;
		Gizmos.DrawWireSphere (transform.position, rangePerfect);
	}
	/// <summary>
	/// Grades a goal once the ball's forward event reaches the keeper's z and no grade exists yet.
	/// The z test uses ballForwardEvent, while the distance uses the ball's own transform. Example:
	/// with rangePerfect 1.5, a ball 1.2 units away gives GoalPerfect and one 2 units away gives
	/// GoalGood. Because of the None check, later frames keep the first grade.
	/// </summary>
	void DetectScore ()
	{
		if (SingletonMono<GameManager>.instance.mainCharacterController.playerController.ballController.ballForwardEvent.transform.position.z >= transform.position.z && currentEnemyDetectScore == EnemyDetectScore.None) {
			if ((SingletonMono<GameManager>.instance.mainCharacterController.playerController.ballController.transform.position - transform.position).magnitude <= rangePerfect) {
				currentEnemyDetectScore = EnemyDetectScore.GoalPerfect;
			} else {
				currentEnemyDetectScore = EnemyDetectScore.GoalGood;
			}
		}
	}

	/// <summary>
	/// A player win makes the keeper lose, and a player loss makes it win. Center claws pick the
	/// second variant (Lose2 or Win2), while moving and side claws pick the first. Stand and any
	/// unlisted status, such as Pause or an earlier Win or Lose, leave the status unchanged.
	/// </summary>
	public void PlayerWinOrLose (bool isWin)
	{
		if (isWin) {
			switch (currentStatus) {
				case GoalKeeperStatus.Stand:
					break;
				case GoalKeeperStatus.MovingLeft:
					SetStatus (GoalKeeperStatus.Lose1);
					break;
				case GoalKeeperStatus.MovingRight:
					SetStatus (GoalKeeperStatus.Lose1);
					break;
				case GoalKeeperStatus.ClawTopLeft:
					SetStatus (GoalKeeperStatus.Lose1);
					break;
				case GoalKeeperStatus.ClawTopCenter:
					SetStatus (GoalKeeperStatus.Lose2);
					break;
				case GoalKeeperStatus.ClawTopRight:
					SetStatus (GoalKeeperStatus.Lose1);
					break;
				case GoalKeeperStatus.ClawMidLeft:
					SetStatus (GoalKeeperStatus.Lose1);
					break;
				case GoalKeeperStatus.ClawMidCenter:
					SetStatus (GoalKeeperStatus.Lose2);
					break;
				case GoalKeeperStatus.ClawMidRight:
					SetStatus (GoalKeeperStatus.Lose1);
					break;
				case GoalKeeperStatus.ClawBotLeft:
					SetStatus (GoalKeeperStatus.Lose1);
					break;
				case GoalKeeperStatus.ClawBotCenter:
					SetStatus (GoalKeeperStatus.Lose2);
					break;
				case GoalKeeperStatus.ClawBotRight:
					SetStatus (GoalKeeperStatus.Lose1);
					break;
			}
		} else {
			switch (currentStatus) {
				case GoalKeeperStatus.Stand:
					break;
				case GoalKeeperStatus.MovingLeft:
					SetStatus (GoalKeeperStatus.Win1);
					break;
				case GoalKeeperStatus.MovingRight:
					SetStatus (GoalKeeperStatus.Win1);
					break;
				case GoalKeeperStatus.ClawTopLeft:
					SetStatus (GoalKeeperStatus.Win1);
					break;
				case GoalKeeperStatus.ClawTopCenter:
					SetStatus (GoalKeeperStatus.Win2);
					break;
				case GoalKeeperStatus.ClawTopRight:
					SetStatus (GoalKeeperStatus.Win1);
					break;
				case GoalKeeperStatus.ClawMidLeft:
					SetStatus (GoalKeeperStatus.Win1);
					break;
				case GoalKeeperStatus.ClawMidCenter:
					SetStatus (GoalKeeperStatus.Win2);
					break;
				case GoalKeeperStatus.ClawMidRight:
					SetStatus (GoalKeeperStatus.Win1);
					break;
				case GoalKeeperStatus.ClawBotLeft:
					SetStatus (GoalKeeperStatus.Win1);
					break;
				case GoalKeeperStatus.ClawBotCenter:
					SetStatus (GoalKeeperStatus.Win2);
					break;
				case GoalKeeperStatus.ClawBotRight:
					SetStatus (GoalKeeperStatus.Win1);
					break;
			}
		}
	}

	/// <summary>
	/// Clears the grade so DetectScore can grade the next goal.
	/// </summary>
	public void LoadNewMission ()
	{
		currentEnemyDetectScore = EnemyDetectScore.None;
	}
	/// <summary>
	/// Needs Start to have run, since the saved pose is only captured there.
	/// </summary>
	public void PlayerRevive ()
	{
		transform.localScale = lastLocalScale;
		transform.localPosition = lastLocalPosition;
		SetStatus (GoalKeeperStatus.Stand);
	}
	/// <summary>
	/// Stops first (Stand, with its idle report and clip), then picks a claw. The target counts as
	/// a side only when its x is at least 0.5 world units from the keeper's x, and y splits at 1
	/// and 2. Example: keeper at x 0 and target (0.7, 1.5) gives ClawMidRight; target (0.3, 2.5)
	/// gives ClawTopCenter. A y of exactly 1 counts as bottom, and exactly 2 counts as mid.
	/// </summary>
	public void SetPositionBallDetected (Vector3 des)
	{
		StopMoving();
		if (des.x >= transform.position.x + 0.5f) {
			if (des.y <= 1f) {
				SetStatus (GoalKeeperStatus.ClawBotRight);
			} else if (des.y <= 2) {
				SetStatus (GoalKeeperStatus.ClawMidRight);
			} else {
				SetStatus (GoalKeeperStatus.ClawTopRight);
			}
		} else if (des.x <= transform.position.x - 0.5f) {
			if (des.y <= 1f) {
				SetStatus (GoalKeeperStatus.ClawBotLeft);
			} else if (des.y <= 2) {
				SetStatus (GoalKeeperStatus.ClawMidLeft);
			} else {
				SetStatus (GoalKeeperStatus.ClawTopLeft);
			}
		} else {
			if (des.y <= 1f) {
				SetStatus (GoalKeeperStatus.ClawBotCenter);
			} else if (des.y <= 2) {
				SetStatus (GoalKeeperStatus.ClawMidCenter);
			} else {
				SetStatus (GoalKeeperStatus.ClawTopCenter);
			}
		}
		// Set after SetStatus, since the claw cases in SetAnim leave xAfterJump alone; a later
		// move into a moving status would overwrite it.
		xAfterJump = des.x;
	}
	/// <summary>
	/// Random.Range with integer bounds 0 and 2 returns 0 or 1, so each direction has an even
	/// chance. Claw, win, lose and paused statuses are left alone.
	/// </summary>
	public void Moving ()
	{
		if (currentStatus == GoalKeeperStatus.Stand || currentStatus == GoalKeeperStatus.MovingLeft || currentStatus == GoalKeeperStatus.MovingRight) {
			if (UnityEngine.Random.Range (0, 2) == 0) {
				SetStatus (GoalKeeperStatus.MovingLeft);
			} else {
				SetStatus (GoalKeeperStatus.MovingRight);
			}
		}
	}
	public void StopMoving ()
	{
		SetStatus (GoalKeeperStatus.Stand);
	}
	/// <summary>
	/// Stores the status first, then reports the matching AllStatus to GameManager; None and Pause
	/// report nothing. SetAnim runs last so it reads the new status. Both moving statuses report
	/// ChangeLane, and the two Win or two Lose variants each share one value.
	/// </summary>
	public void SetStatus (GoalKeeperStatus status)
	{
		currentStatus = status;
	    switch (currentStatus)
	    {
	        case GoalKeeperStatus.Stand:
	            SingletonMono<GameManager>.instance.SetAllStatus(AllStatus.GoalKeeperIdle);
	            break;
		    case GoalKeeperStatus.MovingLeft:
	            SingletonMono<GameManager>.instance.SetAllStatus(AllStatus.GoalKeeperChangeLane);
                break;
		    case GoalKeeperStatus.MovingRight:
	            SingletonMono<GameManager>.instance.SetAllStatus(AllStatus.GoalKeeperChangeLane);
                break;
		    case GoalKeeperStatus.ClawTopLeft:
	            SingletonMono<GameManager>.instance.SetAllStatus(AllStatus.GoalKeeperClawTopLeft);
                break;
		    case GoalKeeperStatus.ClawTopCenter:
	            SingletonMono<GameManager>.instance.SetAllStatus(AllStatus.GoalKeeperClawTopCenter);
                break;
		    case GoalKeeperStatus.ClawTopRight:
	            SingletonMono<GameManager>.instance.SetAllStatus(AllStatus.GoalKeeperClawTopRight);
                break;
		    case GoalKeeperStatus.ClawMidLeft:
	            SingletonMono<GameManager>.instance.SetAllStatus(AllStatus.GoalKeeperClawMidLeft);
                break;
		    case GoalKeeperStatus.ClawMidCenter:
	            SingletonMono<GameManager>.instance.SetAllStatus(AllStatus.GoalKeeperClawMidCenter);
                break;
		    case GoalKeeperStatus.ClawMidRight:
	            SingletonMono<GameManager>.instance.SetAllStatus(AllStatus.GoalKeeperClawMidRight);
                break;
		    case GoalKeeperStatus.ClawBotLeft:
	            SingletonMono<GameManager>.instance.SetAllStatus(AllStatus.GoalKeeperClawBotLeft);
                break;
		    case GoalKeeperStatus.ClawBotCenter:
	            SingletonMono<GameManager>.instance.SetAllStatus(AllStatus.GoalKeeperClawBotCenter);
                break;
		    case GoalKeeperStatus.ClawBotRight:
	            SingletonMono<GameManager>.instance.SetAllStatus(AllStatus.GoalKeeperClawBotRight);
                break;
		    case GoalKeeperStatus.Win1:
	            SingletonMono<GameManager>.instance.SetAllStatus(AllStatus.GoalKeeperWin);
                break;
		    case GoalKeeperStatus.Win2:
	            SingletonMono<GameManager>.instance.SetAllStatus(AllStatus.GoalKeeperWin);
                break;
		    case GoalKeeperStatus.Lose1:
	            SingletonMono<GameManager>.instance.SetAllStatus(AllStatus.GoalKeeperLose);
                break;
		    case GoalKeeperStatus.Lose2:
	            SingletonMono<GameManager>.instance.SetAllStatus(AllStatus.GoalKeeperLose);
                break;
	    }
		SetAnim ();
	}
    /// <summary>
    /// Idle and step clips loop and cut in with no fade. Claws cross-fade over 0.15 seconds and
    /// play at once. Win and lose clips fade over 0.5 seconds and, with CompleteOthers, wait for
    /// the other clips to finish. Pause and None have no case, so the running clip stays.
    /// </summary>
    public void SetAnim ()
	{
		switch (currentStatus) {
			case GoalKeeperStatus.Stand:
				anim.wrapMode = WrapMode.Loop;
				anim.CrossFadeQueued ("GoalKeeper01_Nhungtaicho_01", 0, QueueMode.PlayNow);
				break;
			case GoalKeeperStatus.MovingLeft:
			anim.wrapMode = WrapMode.Loop;
			// Picks one of two step clips; Random.Range(0, 2) is 0 or 1.
			if (UnityEngine.Random.Range (0, 2) >= 1) {
				anim.CrossFadeQueued ("GoalKeeper01_Buoctrai_01", 0, QueueMode.PlayNow);
			} else {
					anim.CrossFadeQueued ("GoalKeeper01_Buoctrai_02", 0, QueueMode.PlayNow);
			}
			// Uses world x here, unlike the local-x bounds in UpdateStatus.
			xAfterJump = transform.position.x + distanceJump;
				break;
			case GoalKeeperStatus.MovingRight:
			anim.wrapMode = WrapMode.Loop;
			if (UnityEngine.Random.Range (0, 2) >= 1) {
				anim.CrossFadeQueued ("GoalKeeper01_Buocphai_01", 0, QueueMode.PlayNow);
			} else {
					anim.CrossFadeQueued ("GoalKeeper01_Buocphai_02", 0, QueueMode.PlayNow);
			}
			xAfterJump = transform.position.x + distanceJump;
				break;
			case GoalKeeperStatus.ClawTopLeft:
			anim.wrapMode = WrapMode.Default;
			anim.CrossFadeQueued ("GoalKeeper01_Chupgoctrentrai_01", 0.15f, QueueMode.PlayNow);
                break;
			case GoalKeeperStatus.ClawTopCenter:
			anim.wrapMode = WrapMode.Default;
			anim.CrossFadeQueued ("GoalKeeper01_Chupgiuatren_01", 0.15f, QueueMode.PlayNow);
                break;
			case GoalKeeperStatus.ClawTopRight:
			anim.wrapMode = WrapMode.Default;
			anim.CrossFadeQueued ("GoalKeeper01_Chupgoctrenphai_01", 0.15f, QueueMode.PlayNow);
            break;
			case GoalKeeperStatus.ClawMidLeft:
			anim.wrapMode = WrapMode.Default;
			// Mid and bottom side claws share one clip per side; only the center claws have a
			// separate clip for each height.
			anim.CrossFadeQueued ("GoalKeeper01_Chupgocduoitrai_01", 0.15f, QueueMode.PlayNow);
            break;
			case GoalKeeperStatus.ClawMidCenter:
			anim.wrapMode = WrapMode.Default;
			anim.CrossFadeQueued ("GoalKeeper01_Chupngangbung_01", 0.15f, QueueMode.PlayNow);
                break;
			case GoalKeeperStatus.ClawMidRight:
			anim.wrapMode = WrapMode.Default;
			anim.CrossFadeQueued ("GoalKeeper01_Chupgocduoiphai_01", 0.15f, QueueMode.PlayNow);
                break;
			case GoalKeeperStatus.ClawBotLeft:
			anim.wrapMode = WrapMode.Default;
			anim.CrossFadeQueued ("GoalKeeper01_Chupgocduoitrai_01", 0.15f, QueueMode.PlayNow);
                break;
			case GoalKeeperStatus.ClawBotCenter:
			anim.wrapMode = WrapMode.Default;
			anim.CrossFadeQueued ("GoalKeeper01_Chupsatdat_01", 0.15f, QueueMode.PlayNow);
                break;
			case GoalKeeperStatus.ClawBotRight:

			anim.wrapMode = WrapMode.Default;
			anim.CrossFadeQueued ("GoalKeeper01_Chupgocduoiphai_01", 0.15f, QueueMode.PlayNow);
                break;
			case GoalKeeperStatus.Win1:
			anim.wrapMode = WrapMode.Default;
			anim.CrossFadeQueued ("GoalKeeper01_Thang_01", 0.5f, QueueMode.CompleteOthers);
				break;
			case GoalKeeperStatus.Win2:
			anim.wrapMode = WrapMode.Default;
			anim.CrossFadeQueued ("GoalKeeper01_Thang_02", 0.5f, QueueMode.CompleteOthers);
				break;
			case GoalKeeperStatus.Lose1:
			anim.wrapMode = WrapMode.Default;
			anim.CrossFadeQueued ("GoalKeeper01_Thua_01", 0.5f, QueueMode.CompleteOthers);
				break;
			case GoalKeeperStatus.Lose2:
			anim.wrapMode = WrapMode.Default;
			anim.CrossFadeQueued ("GoalKeeper01_Thua_02", 0.5f, QueueMode.CompleteOthers);
				break;
		}
	}

    public void FinishAnim (GoalKeeperStatus status)
	{
		switch (status) {
			case GoalKeeperStatus.Stand:
				break;
			case GoalKeeperStatus.MovingLeft:
				break;
			case GoalKeeperStatus.MovingRight:	
				break;
			case GoalKeeperStatus.ClawTopLeft:
				break;
			case GoalKeeperStatus.ClawTopCenter:
				break;
			case GoalKeeperStatus.ClawTopRight:	
				break;
			case GoalKeeperStatus.ClawMidLeft:
				break;
			case GoalKeeperStatus.ClawMidCenter:
				break;
			case GoalKeeperStatus.ClawMidRight:	
				break;
			case GoalKeeperStatus.ClawBotLeft:
				break;
			case GoalKeeperStatus.ClawBotCenter:
				break;
			case GoalKeeperStatus.ClawBotRight:	
				break;
		}
	}
    /// <summary>
    /// Saves the status before SetStatus(Pause) overwrites it, so Pause and Resume must alternate:
    /// a second Pause would save Pause itself. Movement stops because UpdateStatus does nothing for
    /// Pause, and speed 0 freezes every clip.
    /// </summary>
    public override void Pause()
	{
		base.Pause();
        beforStop = currentStatus;
        SetStatus(GoalKeeperStatus.Pause);
        SetAnimationSpeed(0);
	}

	/// <summary>
	/// Going back through SetStatus reports the status to GameManager again and restarts its clip;
	/// for a moving status, SetAnim also recomputes xAfterJump from the current x.
	/// </summary>
	public override void Resume()
	{
		base.Resume();
        SetStatus(beforStop);
        SetAnimationSpeed(1);
    }
    
    /// <summary>
    /// Sets the playback speed of every state on anim: 0 freezes and 1 is normal.
    /// </summary>
    public void SetAnimationSpeed(float speed)
    {
        foreach (AnimationState animationState in anim)
        {
            animationState.speed = speed;
        }
    }

}
