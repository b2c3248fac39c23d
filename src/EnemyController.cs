/*
 * Each frame, Update moves the enemy by its status, grades the player's pass, pays that grade,
 * keeps the screen marker in place, and hands the enemy back to teamBController once the player is
 * far past, in that order. Init loads the config values and the start state, and it must run
 * before the enemy moves. currentStatus drives movement and animation. currentEnemyDetectScore
 * climbs from None to Good to Perfect and ends at Done once paid. Pause keeps the live status in
 * beforStop for Resume, and isAlive reads it so that an enemy paused while down stays down.
 */
using UnityEngine;
using RProject;

/// <summary>
/// A defender. It waits until the player is within rangeAttack ahead of it, runs at the player,
/// and within rangeSlide slides across toward the player's x. Its collider is a child on the
/// Enemy layer. A pass is graded and paid as RefereeController does; the ball knocks it down.
/// </summary>
public class EnemyController : CharacterController
{
    public EnemyStatus currentStatus;
    public Animation anim;
    public EnemyDetectScore currentEnemyDetectScore;
    /// <summary>
    /// rangePerfect, rangeGood and angle form the grading cone: distance to the player in world
    /// units, and degrees off the -z direction from the enemy.
    /// </summary>
    public float rangePerfect;
    public float rangeGood;
    public float angle;
    /// <summary>
    /// The player's z must pass the enemy's z by more than this before the enemy is despawned; with
    /// 8 and the enemy at z 50, the player must be beyond z 58.
    /// </summary>
    public float behindLength = 8;

    private float rangeAttack;
    private float rangeSlide;
    private float speedSlide;
    private float alphaZSlide;
    /// <summary>
    /// Status saved by Pause and put back by Resume.
    /// </summary>
    private EnemyStatus beforStop;
    private WarningObjectController warningObject;

    void Update()
    {
        UpdateStatus();
        // Grading runs before payment, so a grade reached this frame is the one paid if the player
        // crosses in this same frame.
        DetectScore();
        PlusScoreForPlayer();
        UpdateWarning();
        AutoDespawn();
    }

    public override void Init(float speed, float rangeAttack, float rangeSlide, float speedSlide, float alphaZSlide)
    {
        this.speed = speed;
        this.rangeAttack = rangeAttack;
        this.rangeSlide = rangeSlide;
        this.speedSlide = speedSlide;
        this.alphaZSlide = alphaZSlide;
        // Starting from None lets an enemy that is used again be graded and paid afresh.
        currentEnemyDetectScore = EnemyDetectScore.None;
        SetStatus(EnemyStatus.Standing);
        // Undoes the zero speed that a Pause left on the animation states.
        SetAnimationSpeed(1);
    }

    /// <summary>
    /// Distances are along z to the player; the slide keeps alphaZSlide of the running speed
    /// forward while it closes on the player's x at speedSlide.
    /// </summary>
    void UpdateStatus()
    {
        Vector3 player = SingletonMono<GameManager>.instance.mainCharacterController.playerController.transform.position;
        // Positive while the enemy is still ahead of the player along z; it is taken before this
        // frame's move.
        float distance = transform.position.z - player.z;
        // Fall and Pause have no case here, so a downed or paused enemy does not move.
        switch (currentStatus)
        {
            case EnemyStatus.Standing:
                // A dead player never sets an enemy running; Running and Slide go on without this
                // check.
                if (distance > 0 && distance <= rangeAttack && SingletonMono<GameManager>.instance.mainCharacterController.PlayerAlive())
                {
                    SetStatus(EnemyStatus.Running);
                }
                break;
            case EnemyStatus.Running:
                transform.position += new Vector3(0, 0, -speed * Time.deltaTime);
                if (distance > 0 && distance <= rangeSlide)
                {
                    SetStatus(EnemyStatus.Slide);
                }
                break;
            case EnemyStatus.Slide:
                // Clamping the x gap to one frame's step stops overshoot: speedSlide 4 at 0.02 s
                // allows at most 0.08, so a gap of 1 moves 0.08 and a gap of 0.05 moves exactly
                // 0.05.
                float x = Mathf.Clamp(player.x - transform.position.x, -speedSlide * Time.deltaTime, speedSlide * Time.deltaTime);
                // With speed 10 and alphaZSlide 0.5, the slide moves 5 units per second along -z.
                transform.position += new Vector3(x, 0, -speed * alphaZSlide * Time.deltaTime);
                break;
        }
    }

    void DetectScore()
    {
        // A downed enemy's grade stays frozen where it was.
        if (!isAlive())
            return;
        Vector3 toPlayer = SingletonMono<GameManager>.instance.mainCharacterController.playerController.transform.position - transform.position;
        switch (currentEnemyDetectScore)
        {
            case EnemyDetectScore.None:
                // The player must be within rangeGood and no more than angle degrees from straight
                // down -z from the enemy, that is, still in front of an enemy that runs toward -z.
                if (toPlayer.magnitude <= rangeGood && Vector3.Angle(toPlayer, -Vector3.forward) <= angle)
                {
                    currentEnemyDetectScore = EnemyDetectScore.Good;
                }
                break;
            case EnemyDetectScore.Good:
                // Perfect is reached only from Good, so it takes at least two frames; once at
                // Perfect or Done, the grade no longer changes here.
                if (toPlayer.magnitude <= rangePerfect && Vector3.Angle(toPlayer, -Vector3.forward) <= angle)
                {
                    currentEnemyDetectScore = EnemyDetectScore.Perfect;
                }
                break;
        }
    }

    /// <summary>
    /// Pays once, when the live player's z reaches the enemy's; a knocked-down enemy pays nothing.
    /// </summary>
    void PlusScoreForPlayer()
    {
        if (!isAlive() || !SingletonMono<GameManager>.instance.mainCharacterController.PlayerAlive())
            return;
        // Nothing is paid until the player's z reaches the enemy's.
        if (transform.position.z > SingletonMono<GameManager>.instance.mainCharacterController.playerController.transform.position.z)
            return;
        if (currentEnemyDetectScore == EnemyDetectScore.Good || currentEnemyDetectScore == EnemyDetectScore.Perfect)
        {
            SingletonMono<GameManager>.instance.PlayerPlusScore(currentEnemyDetectScore);
            // Done stops a second payment; a grade still at None when the player crosses pays
            // nothing.
            currentEnemyDetectScore = EnemyDetectScore.Done;
        }
    }

    void AutoDespawn()
    {
        if (SingletonMono<GameManager>.instance.mainCharacterController.playerController.transform.position.z > transform.position.z + behindLength)
        {
            // The marker is released before the enemy goes back, so it does not stay behind on
            // screen.
            DespawnWarning();
            SingletonMono<GameManager>.instance.teamBController.DespawnEnemy(this);
        }
    }

    public override void SetWarningObject()
    {
        warningObject = SingletonMono<GuiManager>.instance.mainUIController.SpawnWarningObjectController(Warning.Exclamation);
        // Runs at once so the marker is shown and placed on the frame it is taken.
        UpdateWarning();
    }

    /// <summary>
    /// The marker follows the enemy on screen while it is standing or coming at the player.
    /// </summary>
    void UpdateWarning()
    {
        if (warningObject == null)
            return;
        // Slide, Fall and Pause all hide the marker, and so does the enemy being level with or
        // behind the player.
        bool coming = (currentStatus == EnemyStatus.Standing || currentStatus == EnemyStatus.Running)
            && transform.position.z > SingletonMono<GameManager>.instance.mainCharacterController.playerController.transform.position.z;
        warningObject.EnableWarningObject(coming);
        if (coming)
        {
            warningObject.UpdatePosition(transform.position);
        }
    }

    public override void DespawnWarning()
    {
        if (warningObject != null)
        {
            warningObject.EnableWarningObject(false);
            // Clearing the reference makes UpdateWarning return early and makes a second call do
            // nothing.
            warningObject = null;
        }
    }

    public bool isAlive()
    {
        // Paused while down: Pause with beforStop at Fall still counts as not alive.
        return currentStatus != EnemyStatus.Fall && !(currentStatus == EnemyStatus.Pause && beforStop == EnemyStatus.Fall);
    }

    /// <summary>
    /// Knocked down by the ball: it no longer stops the player or scores.
    /// </summary>
    public void Behit(BallController ball)
    {
        if (isAlive())
        {
            // Fall ends movement and grading, and OnTriggerEnter no longer reports this enemy to
            // the ball.
            SetStatus(EnemyStatus.Fall);
            DespawnWarning();
        }
    }

    void OnTriggerEnter(Collider other)
    {
        BallForwardEvent ball = other.GetComponent<BallForwardEvent>();
        if (ball != null && isAlive())
        {
            ball.ballController.EnterEnemy(this);
        }
    }

    public void SetStatus(EnemyStatus status)
    {
        currentStatus = status;
        // Status changes made here also change the animation; Pause and Resume set currentStatus
        // directly, so the animation freezes and continues rather than restarting.
        SetAnim();
    }

    void SetAnim()
    {
        switch (currentStatus)
        {
            case EnemyStatus.Standing:
                // Idle and run loop; slide and fall use Default and play once.
                anim.wrapMode = WrapMode.Loop;
                // A fade of 0 snaps to idle at once.
                anim.CrossFadeQueued("Enemy01_Idle_01", 0, QueueMode.PlayNow);
                break;
            case EnemyStatus.Running:
                anim.wrapMode = WrapMode.Loop;
                anim.CrossFadeQueued("Enemy01_Run_01", 0.1f, QueueMode.PlayNow);
                break;
            case EnemyStatus.Slide:
                anim.wrapMode = WrapMode.Default;
                anim.CrossFadeQueued("Enemy01_Slide_01", 0.1f, QueueMode.PlayNow);
                break;
            case EnemyStatus.Fall:
                anim.wrapMode = WrapMode.Default;
                anim.CrossFadeQueued("Enemy01_Fall_01", 0.1f, QueueMode.PlayNow);
                break;
        }
    }

    public override void Pause()
    {
        base.Pause();
        beforStop = currentStatus;
        // beforStop must be taken before this overwrite, because Resume restores from it.
        currentStatus = EnemyStatus.Pause;
        SetAnimationSpeed(0);
    }

    public override void Resume()
    {
        base.Resume();
        currentStatus = beforStop;
        SetAnimationSpeed(1);
    }

    public void SetAnimationSpeed(float speed)
    {
        // Every state of the Animation is set, the playing one and any queued.
        foreach (AnimationState animationState in anim)
        {
            animationState.speed = speed;
        }
    }
}
