/*
 * Drives the player through a lane-runner state machine. Public actions such as MoveLeft, Kick or
 * PlayerFall check currentStatus and call SetStatus. SetStatus stores the new state, sends the
 * matching AllStatus to GameManager and calls SetAnim, which cross-fades the player clip and
 * mirrors the state on ballController. Update slides the transform toward the x of currentLane
 * while a lane change is active, and FinishAnimation is the return path when a clip ends. Init
 * must run first to reset the lane and capture lastLocalScale. Pause and Resume save and restore
 * the status and animation speed.
 */
using System.Collections.Generic;
using UnityEngine;
using RProject;

public class PlayerController : CharacterController
{
    public MainCharacterController mainCharacterController;
    public BallController ballController;

    public PlayerStatus preStatus;
    public PlayerStatus currentStatus;

    public Animation anim;
    /// <summary>
    /// Scale captured in Init and Revive; SetAnim restores it before starting most clips.
    /// </summary>
    Vector3 lastLocalScale;

    public Collider myCollider;

    /// <summary>
    /// Suffix of the current kick clip; Start sets 1 so the first IsPlaying check has a clip name,
    /// and SetAnim later picks 1 to 5.
    /// </summary>
    public int indexKick;
    public int indexWin;

    /// <summary>
    /// Kick data stored by Kicking while in Kick state and handed to the ball in KickDone.
    /// </summary>
    List<Vector2> values;
    Vector3 positionHit;

    void Start()
    {
        indexKick = 1;
    }

    /// <summary>
    /// SetAnimationSpeed moves the current speed here before overwriting it; Resume restores from
    /// this value.
    /// </summary>
    float lastAnimationSpeed;
    float currentAnimationSpeed;
    /// <summary>
    /// Status saved by Pause and reapplied by Resume.
    /// </summary>
    PlayerStatus beforStop;

    void Update()
    {
        switch (currentStatus)
        {
            case PlayerStatus.Standing:
                break;
            case PlayerStatus.Running:
                break;
            // The target x is currentLane * RDefine.LANE_WIDTH. The player translates toward it
            // and is snapped onto it once reached, so it cannot overshoot; for example, with a
            // width of 2 and lane -1, it moves left until x <= -2 and then sits at -2. The status
            // stays MovingLeft or MovingRight after arrival, and MoveLeft, MoveRight, Kick and the
            // hazard handlers all accept those states.
            case PlayerStatus.MovingLeft:
                if (transform.localPosition.x > currentLane * RDefine.LANE_WIDTH)
                {
                    transform.Translate(new Vector3(-speedChangeLane * Time.deltaTime, 0, 0));
                }
                else
                {
                    transform.localPosition = new Vector3(currentLane * RDefine.LANE_WIDTH, transform.localPosition.y, transform.localPosition.z);
                }
                break;
            case PlayerStatus.MovingRight:
                if (transform.localPosition.x < currentLane * RDefine.LANE_WIDTH)
                {
                    transform.Translate(new Vector3(speedChangeLane * Time.deltaTime, 0, 0));
                }
                else
                {
                    transform.localPosition = new Vector3(currentLane * RDefine.LANE_WIDTH, transform.localPosition.y, transform.localPosition.z);
                }
                break;
            default:
                break;
        }

        
    }

    

    

    public void SetStatus(PlayerStatus status)
    {
        // While penalised, a request to go back to Running is ignored, so Amercement is left only
        // through another status.
        if (currentStatus == PlayerStatus.Amercement && status == PlayerStatus.Running)
            return;

        // After Win or Lose, the FinishKick sent when a kick clip ends is dropped, so the
        // end-of-match clip is not replaced.
        if (currentStatus == PlayerStatus.Win || currentStatus == PlayerStatus.Lose)
        {
            if (status == PlayerStatus.FinishKick)
            {
                return;
            }
        }
        currentStatus = status;

        switch (currentStatus)
        {
            case PlayerStatus.None:
                break;
            case PlayerStatus.Standing:
                SingletonMono<GameManager>.instance.SetAllStatus(AllStatus.PlayerIdle);
                break;
            case PlayerStatus.Running:
                SingletonMono<GameManager>.instance.SetAllStatus(AllStatus.PlayerRun);
                break;
            // Lane changes send two events, the generic one first and then the direction.
            case PlayerStatus.MovingLeft:
                SingletonMono<GameManager>.instance.SetAllStatus(AllStatus.PlayerChangeLane);
                SingletonMono<GameManager>.instance.SetAllStatus(AllStatus.PlayerChangeLaneLeft);
                break;
            case PlayerStatus.MovingRight:
                SingletonMono<GameManager>.instance.SetAllStatus(AllStatus.PlayerChangeLane);
                SingletonMono<GameManager>.instance.SetAllStatus(AllStatus.PlayerChangeLaneRight);
                break;
            case PlayerStatus.Fall:
                SingletonMono<GameManager>.instance.SetAllStatus(AllStatus.PlayerBumpSoccer);
                break;
            case PlayerStatus.Kick:
                SingletonMono<GameManager>.instance.SetAllStatus(AllStatus.PlayerBeginKick);
                break;
            case PlayerStatus.KickDone:
                // Whether the FireBall boot is active decides between a super kick event and a
                // normal one.
                if (SingletonMono<GameManager>.instance.mainCharacterController.ActiveBoot(ItemType.FireBall))
                {
                    SingletonMono<GameManager>.instance.SetAllStatus(AllStatus.PlayerSuperKickDone);
                }
                else
                {
                    SingletonMono<GameManager>.instance.SetAllStatus(AllStatus.PlayerKickDone);
                }
                break;
            case PlayerStatus.Lose:
                SingletonMono<GameManager>.instance.SetAllStatus(AllStatus.PlayerLose);
                break;
            case PlayerStatus.Win:
                SingletonMono<GameManager>.instance.SetAllStatus(AllStatus.PlayerWin);
                break;
            case PlayerStatus.Slide:
                SingletonMono<GameManager>.instance.SetAllStatus(AllStatus.PlayerBumpWarter);
                break;
            case PlayerStatus.Amercement:
                SingletonMono<GameManager>.instance.SetAllStatus(AllStatus.PlayerBumpReferee);
                break;
            case PlayerStatus.Revet:
                SingletonMono<GameManager>.instance.SetAllStatus(AllStatus.PlayerRevet);
                break;
            case PlayerStatus.LoseAmercement:
                SingletonMono<GameManager>.instance.SetAllStatus(AllStatus.PlayerLose);
                break;
            default:
                break;
        }
        // SetAnim runs for every status, including Pause and FinishKick, which send no event;
        // Pause has no clip case, so the current clips simply stay.
        SetAnim();

    }

    /// <summary>
    /// Each case starts its clip only if that clip is not already playing, so repeated SetStatus
    /// calls with the same state do not restart it. It then restores lastLocalScale, sets the wrap
    /// mode, cross-fades with PlayNow and passes the same status to ballController.
    /// </summary>
    public void SetAnim()
    {
        switch (currentStatus)
        {
            case PlayerStatus.Standing:
                if (!anim.IsPlaying("Player01_Idle_01"))
                {
                    transform.localScale = lastLocalScale;
                    anim.CrossFadeQueued("Player01_Idle_01", 0.2f, QueueMode.PlayNow);
                    ballController.SetAnim(PlayerStatus.Standing);
                }
                break;
            case PlayerStatus.Running:
                SetAnimRun();
                break;
            case PlayerStatus.MovingLeft:
                if (!anim.IsPlaying("Player01_QuaTrai_01"))
                {
                    anim.wrapMode = WrapMode.Default;
                    anim.CrossFadeQueued("Player01_QuaTrai_01", 0.15f, QueueMode.PlayNow);
                    ballController.SetAnim(PlayerStatus.MovingLeft);
                }
                break;
            case PlayerStatus.MovingRight:
                if (!anim.IsPlaying("Player01_QuaPhai_01"))
                {
                    transform.localScale = lastLocalScale;
                    anim.wrapMode = WrapMode.Default;
                    anim.CrossFadeQueued("Player01_QuaPhai_01", 0.15f, QueueMode.PlayNow);
                    ballController.SetAnim(PlayerStatus.MovingRight);
                }
                break;
            case PlayerStatus.Fall:
                if (!anim.IsPlaying("Player01_Bidonnga_01_Phai"))
                {
                    transform.localScale = lastLocalScale;
                    anim.wrapMode = WrapMode.Default;
                    anim.CrossFadeQueued("Player01_Bidonnga_01_Phai", 0.0f, QueueMode.PlayNow);
                    ballController.SetAnim(PlayerStatus.Fall);
                }
                break;
            case PlayerStatus.Kick:
                // The check uses the previous kick suffix; Random.Range(1, 6) on ints then picks 1
                // to 5, so Player01_Sut_01 to _05.
                if (!anim.IsPlaying("Player01_Sut_0" + indexKick))
                {
                    transform.localScale = lastLocalScale;

                    anim.wrapMode = WrapMode.Default;
                    indexKick = UnityEngine.Random.Range(1, 6);
                    anim.CrossFadeQueued("Player01_Sut_0" + indexKick, 0.0f, QueueMode.PlayNow);
                    ballController.SetAnim(PlayerStatus.Kick);
                }
                break;
            case PlayerStatus.FinishKick:
                if (!anim.IsPlaying("Player01_Saukhisut_01"))
                {
                    transform.localScale = lastLocalScale;
                    // The post-kick clip loops until another status replaces it.
                    anim.wrapMode = WrapMode.Loop;
                    anim.CrossFadeQueued("Player01_Saukhisut_01", 0.15f, QueueMode.PlayNow);
                    ballController.SetAnim(PlayerStatus.FinishKick);
                }
                break;
            case PlayerStatus.Lose:
                if (!anim.IsPlaying("Player01_Thua_01"))
                {
                    transform.localScale = lastLocalScale;

                    anim.wrapMode = WrapMode.Default;
                    // If the looping post-kick clip is on, the loss clip cuts in at once;
                    // otherwise CompleteOthers queues it after the current clip finishes.
                    if (anim.IsPlaying("Player01_Saukhisut_01"))
                    {
                        anim.CrossFadeQueued("Player01_Thua_01", 0.15f, QueueMode.PlayNow);
                    }
                    else if (!anim.IsPlaying("Player01_Thua_01"))
                    {
                        anim.CrossFadeQueued("Player01_Thua_01", 0.15f, QueueMode.CompleteOthers);
                    }

                    ballController.SetAnim(PlayerStatus.Lose);
                }
                break;
            case PlayerStatus.Win:
                if (!anim.IsPlaying("Player01_ChienThang_0" + indexWin))
                {
                    transform.localScale = lastLocalScale;

                    anim.wrapMode = WrapMode.Default;
                    // Random.Range(1, 3) gives 1 or 2. As with kicks, the playing check above uses
                    // the previous value.
                    indexWin = UnityEngine.Random.Range(1, 3);
                    if (anim.IsPlaying("Player01_Saukhisut_01"))
                    {
                        anim.CrossFadeQueued("Player01_ChienThang_0" + indexWin, 0.15f, QueueMode.PlayNow);
                    }
                    else if (!anim.IsPlaying("Player01_ChienThang_0" + indexWin))
                    {
                        anim.CrossFadeQueued("Player01_ChienThang_0" + indexWin, 0.15f, QueueMode.CompleteOthers);
                    }
                    ballController.SetAnim(PlayerStatus.Win);
                }
                break;
            case PlayerStatus.Slide:
                if (!anim.IsPlaying("Player01_Truotte_01"))
                {
                    transform.localScale = lastLocalScale;

                    anim.wrapMode = WrapMode.Default;
                    anim.CrossFadeQueued("Player01_Truotte_01", 0.0f, QueueMode.PlayNow);


                    ballController.SetAnim(PlayerStatus.Slide);
                }
                break;
            case PlayerStatus.Amercement:
                if (!anim.IsPlaying("Player01_Dungtrongtai_01"))
                {
                    transform.localScale = lastLocalScale;


                    anim.wrapMode = WrapMode.Default;
                    anim.CrossFadeQueued("Player01_Dungtrongtai_01", 0.15f, QueueMode.PlayNow);

                    ballController.SetAnim(PlayerStatus.Amercement);
                }
                break;
            case PlayerStatus.Revet:
                if (!anim.IsPlaying("Player01_DunglainhinTT_01"))
                {
                    transform.localScale = lastLocalScale;


                    anim.wrapMode = WrapMode.Default;
                    anim.CrossFadeQueued("Player01_DunglainhinTT_01", 0.0f, QueueMode.PlayNow);

                    ballController.SetAnim(PlayerStatus.Revet);

                    // Besides the clip, standing back up tells mainCharacterController that the
                    // player is idle.
                    mainCharacterController.PlayerIdle();
                }
                break;
            case PlayerStatus.LoseAmercement:
                if (!anim.IsPlaying("Player01_Thatvong_01"))
                {
                    transform.localScale = lastLocalScale;

                    anim.wrapMode = WrapMode.Default;
                    anim.CrossFadeQueued("Player01_Thatvong_01", 0.15f, QueueMode.PlayNow);
                    ballController.SetAnim(PlayerStatus.LoseAmercement);
                }
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Plays the looping run clip without changing currentStatus; FinishAnimation uses it after
    /// lane changes and penalties.
    /// </summary>
    void SetAnimRun()
    {
        if (!anim.IsPlaying("Player01_Chay_01"))
        {
            transform.localScale = lastLocalScale;

            anim.wrapMode = WrapMode.Loop;
            anim.CrossFadeQueued("Player01_Chay_01", 0.15f, QueueMode.PlayNow);
            ballController.SetAnim(PlayerStatus.Running);
        }
    }



    /// <summary>
    /// lastLocalScale is captured before SetStatus(Standing), because SetAnim restores that scale
    /// when the idle clip starts.
    /// </summary>
    public void Init()
    {
        currentLane = 0;
        lastLocalScale = transform.localScale;
        SetStatus(PlayerStatus.Standing);

        ballController.Init();
        SetAnimationSpeed(1f);
    }



    /// <summary>
    /// Only a running or lane-changing player can move. The lane is decremented before SetStatus,
    /// so Update heads for the new lane at once. Pressing twice during a move shifts two lanes, and
    /// nothing happens at RDefine.MIN_LANE.
    /// </summary>
    public void MoveLeft()
    {
        if (currentStatus == PlayerStatus.Running
            || currentStatus == PlayerStatus.MovingLeft
            || currentStatus == PlayerStatus.MovingRight)
        {
            if (currentLane > RDefine.MIN_LANE)
            {
                currentLane--;
                SetStatus(PlayerStatus.MovingLeft);
            }
        }
    }


    /// <summary>
    /// Mirror of MoveLeft, bounded by RDefine.MAX_LANE.
    /// </summary>
    public void MoveRight()
    {
        if (currentStatus == PlayerStatus.Running
            || currentStatus == PlayerStatus.MovingRight
            || currentStatus == PlayerStatus.MovingLeft)
        {
            if (currentLane < RDefine.MAX_LANE)
            {
                currentLane++;
                SetStatus(PlayerStatus.MovingRight);
            }
        }
    }

    /// <summary>
    /// A hazard counts only while running, changing lane or kicking. If ActiveBoot(Shield) returns
    /// true, the hit is absorbed with no state change. PlayerSlide and PlayerAmercement follow the
    /// same pattern.
    /// </summary>
    public void PlayerFall()
    {
        if (currentStatus == PlayerStatus.Running
            || currentStatus == PlayerStatus.MovingLeft
            || currentStatus == PlayerStatus.MovingRight
            || currentStatus == PlayerStatus.Kick)
        {
            if (mainCharacterController.ActiveBoot(ItemType.Shield))
            {
                return;
            }
            mainCharacterController.PlayerFall();
            SetStatus(PlayerStatus.Fall);
        }
        
    }

    public void PlayerSlide()
    {
        if (currentStatus == PlayerStatus.Running
        || currentStatus == PlayerStatus.MovingLeft
        || currentStatus == PlayerStatus.MovingRight
        || currentStatus == PlayerStatus.Kick)
        {
            if (mainCharacterController.ActiveBoot(ItemType.Shield))
            {
                return;
            }
            mainCharacterController.PlayerSlide();
            SetStatus(PlayerStatus.Slide);
        }
    }

    /// <summary>
    /// The clip for this state, once finished, returns to running at 0.8 speed in FinishAnimation,
    /// and currentStatus stays Amercement.
    /// </summary>
    public void PlayerAmercement()
    {
        if (currentStatus == PlayerStatus.Running
            || currentStatus == PlayerStatus.MovingLeft
            || currentStatus == PlayerStatus.MovingRight
            || currentStatus == PlayerStatus.Kick)
        {
            if (mainCharacterController.ActiveBoot(ItemType.Shield))
            {
                return;
            }
            mainCharacterController.PlayerAmercement();
            SetStatus(PlayerStatus.Amercement);
        }
    }

    /// <summary>
    /// Restores speed 1 after BeginKick froze it at 0. Hit data is stored only in Kick state, but
    /// the tutorial step and the ball UI change happen regardless.
    /// </summary>
    public void Kicking(Vector3 positionHit, List<Vector2> values)
    {

        SetAnimationSpeed(1.0f);
        if (currentStatus == PlayerStatus.Kick)
        {
            this.positionHit = positionHit;
            this.values = values;
        }
        SingletonMono<TutorialManager>.instance.NextStep();
        SingletonMono<GuiManager>.instance.mainUIController.EnableBall(false);
    }

    /// <summary>
    /// Shows the ball UI that Kicking later hides.
    /// </summary>
    public void Kick()
    {
        if (currentStatus == PlayerStatus.Running
            || currentStatus == PlayerStatus.MovingLeft
            || currentStatus == PlayerStatus.MovingRight)
        {
            SetStatus(PlayerStatus.Kick);
            SingletonMono<GuiManager>.instance.mainUIController.EnableBall(true);
        }
    }

    /// <summary>
    /// Sends the hit data from the last Kicking call to the ball; if Kicking never stored any, the
    /// fields are still unset. SetStatus(KickDone) then chooses the normal or super kick event.
    /// </summary>
    public void KickDone()
    {
        ballController.SetOptionAfterKick(positionHit, values);
        ballController.KickDone(currentLane);
        SetStatus(PlayerStatus.KickDone);
    }

    /// <summary>
    /// Receives the status whose clip ended. Lane changes and penalties return to the run clip
    /// without changing state, Fall and Slide end the run through GameManager.PlayerLose, a kick
    /// moves to FinishKick, and Revet reports PlayerLoseAmercement.
    /// </summary>
    public void FinishAnimation(PlayerStatus status)
    {
        switch (status)
        {
            case PlayerStatus.MovingLeft:
                SetAnimRun();
                break;
            case PlayerStatus.MovingRight:
                SetAnimRun();
                break;
            case PlayerStatus.Fall:
                SingletonMono<GameManager>.instance.PlayerLose();
                break;
            case PlayerStatus.Kick:
                SetStatus(PlayerStatus.FinishKick);
                break;
            case PlayerStatus.Slide:
                SingletonMono<GameManager>.instance.PlayerLose();
                break;
            case PlayerStatus.Amercement:
                SetAnimRun();

                SetAnimationSpeed(0.8f);
                break;
            case PlayerStatus.Revet:
                SingletonMono<GameManager>.instance.PlayerLoseAmercement();
                break;
        }
    }

    /// <summary>
    /// Only Lose counts as not alive; Fall, Slide and LoseAmercement still return true.
    /// </summary>
    public bool isAlive()
    {
        return currentStatus != PlayerStatus.Lose;
    }

    /// <summary>
    /// Unlike Init, this also zeroes localPosition, which matches lane 0 since the lane x is
    /// currentLane * LANE_WIDTH.
    /// </summary>
    public void Revive()
    {
        currentLane = 0;
        transform.localPosition = Vector3.zero;
        lastLocalScale = transform.localScale;
        SetStatus(PlayerStatus.Standing);
        ballController.PlayerRevive();
        SetAnimationSpeed(1.0f);
    }

    public void PlayerWinOrLose(bool isWin)
    {
        if (isWin)
        {
            SetStatus(PlayerStatus.Win);
        }
        else
        {
            SetStatus(PlayerStatus.Lose);
        }
    }

    /// <summary>
    /// Speed 0 freezes both the player and ball animations while the goalkeeper moves and team B's
    /// players stop.
    /// </summary>
    public void BeginKick()
    {
        SetAnimationSpeed(0f);
        SingletonMono<GameManager>.instance.teamBController.goalController.goalKeeperController.Moving();
        SingletonMono<GameManager>.instance.teamBController.StopSoccer();
    }

    /// <summary>
    /// For example, going from 1 to 0 leaves last at 1 and current at 0. The speed is applied to
    /// every AnimationState in anim and to the ball.
    /// </summary>
    public void SetAnimationSpeed(float speed)
    {
        lastAnimationSpeed = currentAnimationSpeed;
        currentAnimationSpeed = speed;
        foreach (AnimationState item in anim)
        {
            item.speed = speed;
        }

        ballController.SetAnimationSpeed(speed);
    }

    /// <summary>
    /// Entry point used when the player crosses the kick line; Kick then applies its own state
    /// check.
    /// </summary>
    public void PlayerKicking()
    {
        mainCharacterController.PlayerKicking();
        Kick();
    }

    /// <summary>
    /// Turns a screen position into a ray from the main camera and tests it only against this
    /// player's collider, up to 1000 units.
    /// </summary>
    public bool MyRayCast(Vector3 pos)
    {
        RaycastHit hit;

        Ray ray = Camera.main.ScreenPointToRay(pos);
        if (myCollider.Raycast(ray, out hit, 1000))
        {
            return true;
        }
        return false;
    }

    public void GoalGoalGoal()
    {
        ballController.GoalGoalGoal();
    }

    public void Revet()
    {
        SetStatus(PlayerStatus.Revet);
    }

    /// <summary>
    /// With speed 1 before pausing, Pause leaves last at 1 and current at 0. The Pause status sends
    /// no event and starts no clip.
    /// </summary>
    public override void Pause()
    {
        base.Pause();
        beforStop = currentStatus;
        SetStatus(PlayerStatus.Pause);
        SetAnimationSpeed(0f);
        ballController.Pause();
    }

    /// <summary>
    /// SetStatus re-sends the saved state's event, and SetAnim skips clips that are still playing.
    /// SetAnimationSpeed(lastAnimationSpeed) then makes current equal the pre-pause speed, which is
    /// passed to the ball.
    /// </summary>
    public override void Resume()
    {
        base.Resume();
        SetStatus(beforStop);
        SetAnimationSpeed(lastAnimationSpeed);
        ballController.Resume(currentAnimationSpeed);
    }
}
