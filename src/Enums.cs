/*
 * Holds the named states and kinds shared by the game's controllers and config tables. Members
 * without an explicit value count up from 0 in order. Moving or inserting a member therefore
 * changes the numbers of every member after it, which matters wherever a value indexes an array or
 * lines up with another enum.
 */
namespace RProject
{
    public enum GameStatus
    {
        // Shows nothing; the status before anything was paused.
        None,
        Menu,
        BoostShop,
        StartGame,
        LoadMission,
        Startup,
        Run,
        Finish,
        FinishStep,
        TimeOut,
        Result,
        Pause,
        Resume,
        Setting,
        ChangeLevel,
        WaitChangeLevel,
    }

    /// <summary>
    /// One flat list of events, grouped by prefix: player, referee, goalkeeper, ball, game and
    /// buttons.
    /// </summary>
    public enum AllStatus
    {
        None,
        PlayerIdle,
        PlayerRun,
        PlayerChangeLane,
        PlayerChangeLaneLeft,
        PlayerChangeLaneRight,
        PlayerRevet,
        PlayerBeginKick,
        PlayerKickDone,
        PlayerSuperKickDone,
        PlayerBumpSoccer,
        PlayerBumpWarter,
        PlayerBumpReferee,
        PlayerWin,
        PlayerLose,
        PlayerHaveGood,
        PlayerHavePerfect,
        PlayerUsedExtraScore,
        PlayerUsedFireBall,
        PlayerUsedShield,
        PlayerUnUseExtraScore,
        PlayerUnUseFireBall,
        PlayerUnUseShield,
        RefereeIdle,
        RefereeFall,
        RefereeAmerce,
        RefereeToot,
        GoalKeeperIdle,
        GoalKeeperChangeLane,
        GoalKeeperClawTopLeft,
        GoalKeeperClawTopCenter,
        GoalKeeperClawTopRight,
        GoalKeeperClawMidLeft,
        GoalKeeperClawMidCenter,
        GoalKeeperClawMidRight,
        GoalKeeperClawBotLeft,
        GoalKeeperClawBotCenter,
        GoalKeeperClawBotRight,
        GoalKeeperWin,
        GoalKeeperLose,
        BallBumpGoalKeeper,
        BallNetLeft,
        BallNetCenter,
        BallNetRight,
        BallFrameBar,
        BallFrameSide,
        BallBumpItemExtraScore,
        BallBumpItemFireBall,
        BallBumpItemShield,
        CreateItem,
        EndMission,
        GameTimeOut,
        TimeOut,
        ButtonPlay,
        ButtonScore,
        ButtonSetting,
        ButtonSound,
        ButtonSettingBack,
        ButtonSettingScoreTable,
        ButtonPause,
        ButtonExitRound,
        ButtonResume,
        ButtonPauseSetting,
    }

    public enum PlayerStatus
    {
        None,
        Standing,
        Running,
        MovingLeft,
        MovingRight,
        Fall,
        Slide,
        Amercement,
        Revet,
        LoseAmercement,
        Kick,
        KickDone,
        FinishKick,
        Win,
        Lose,
        Pause,
    }

    public enum MainCharacterStatus
    {
        None,
        Alive,
        Slide,
        Amercement,
        Idle,
        Win,
        Lose,
        Fall,
        Kicking,
        DrawingTrail,
        Pause,
    }

    public enum BallStatus
    {
        Normal,
        MoveRoute,
        MovePhysic,
        MoveOnGround,
        Goal,
        Lose,
        Pause,
    }

    /// <summary>
    /// The nine claw states cover a grid of top, mid and bottom by left, center and right, the same
    /// grid named in AllStatus.
    /// </summary>
    public enum GoalKeeperStatus
    {
        None,
        Stand,
        MovingLeft,
        MovingRight,
        ClawTopLeft,
        ClawTopCenter,
        ClawTopRight,
        ClawMidLeft,
        ClawMidCenter,
        ClawMidRight,
        ClawBotLeft,
        ClawBotCenter,
        ClawBotRight,
        Win1,
        Win2,
        Lose1,
        Lose2,
        Pause,
    }

    public enum RefereeStatus
    {
        Standing,
        Fall,
        Amerce,
        Toot,
        Pause,
    }

    /// <summary>
    /// EnemyController moves only in Standing, Running and Slide; Pause is set by its Pause method,
    /// not by SetStatus, and Resume puts the saved status back.
    /// </summary>
    public enum EnemyStatus
    {
        Standing,
        Running,
        Slide,
        Fall,
        Pause,
    }

    /// <summary>
    /// EnemyController takes a pass from None to Good to Perfect, pays Good or Perfect through
    /// GameManager.PlayerPlusScore, and then marks it Done.
    /// </summary>
    public enum EnemyDetectScore
    {
        None,
        Good,
        Perfect,
        GoalGood,
        GoalPerfect,
        Done,
    }

    // The value indexes the boost rows, the in-game indicators and ConfigBoost's idtype.
    public enum ItemType
    {
        ExtraScore = 0,
        FireBall = 1,
        Shield = 2,
        HardMode = 3,
        Object = 4,
    }

    public enum ItemStatus
    {
        MoveLeft,
        MoveRight,
    }

    public enum LevelCup
    {
        FirstStart,
        SteelCup,
        BronzeCup,
        SilverCup,
        GoldCup,
        /// <summary>
        /// Total is 5, one past GoldCup, equal to the count of members before it.
        /// </summary>
        Total,
    }

    // Indexes ItemController's item lists.
    public enum IndexItemNotEnough
    {
        /// <summary>
        /// These three keep the same values, 0 to 2, as the matching ItemType members.
        /// </summary>
        ExtraScore = 0,
        FireBall = 1,
        Shield = 2,
    }

    // In the order of GameManager.levelMissionType.
    public enum MissionType
    {
        /// <summary>
        /// Read for each row as ConfigMissionRecord.missionType; GetRandomMission picks only among
        /// the missions of one type.
        /// </summary>
        Easy,
        Normal,
        Hard,
    }

    // Indexes NoticeViewController.arrGroup.
    public enum RMessageType
    {
        OKBtnOnly = 0,
        Question = 1,
    }

    // The score is multiplied by the value.
    public enum GameScoreStatus
    {
        Normal = 1,
        /// <summary>
        /// Under Double, a score of 100 becomes 200.
        /// </summary>
        Double = 2,
    }

    public enum CameraStatus
    {
        Normal,
        Rotate,
        Pause,
    }

    public enum TeamBStatus
    {
        None,
        Start,
        SpawnEnemy,
        Waiting,
        SpawnGoal,
        Pause,
    }

    public enum GoalStatus
    {
        None,
        NetLeft,
        NetCenter,
        NetRight,
        Done,
    }

    public enum EnemyType
    {
        /// <summary>
        /// Read for each row as ConfigMissionRecord.enemyType.
        /// </summary>
        Enemy,
        Obstruction,
    }

    // Indexes WarningController.poolItems.
    public enum Warning
    {
        Exclamation = 0,
    }

    public enum ePositionCollider
    {
        None,
        Left,
        Center,
        Right,
    }
}
