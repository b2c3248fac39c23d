/*
 * Runs the game as a per-frame state machine over GameStatus. Update moves through the timed
 * states (LoadMission, Startup, Run, FinishStep back to LoadMission, TimeOut to Result), and
 * SetStatus changes state, raises StatusChange and asks GuiManager for the matching screen. Goals,
 * losses and points come in through PlayerGoal, PlayerLose, PlayerLoseAmercement and
 * PlayerPlusScore, which drive the character, team B and UI controllers. Awake sets up the
 * controllers and score tables, then Start loads settings, best score and boot counts from
 * PlayerPrefs and opens the menu; PlayerResult turns the final score into a level cup and
 * achievement unlocks.
 */
using System;
using System.Collections.Generic;
using RProject;
using UnityEngine;

public class GameManager : SingletonMono<GameManager>
{
    #region --Static--

    /// <summary>
    /// Writes the music flag into userData and has SoundManager reapply the background sound at
    /// once, so a toggle takes effect without a restart; it is saved only when SaveGame next runs.
    /// </summary>
    public bool isEnableMusic
    {
        get => userData.isEnableMusic;
        set
        {
            userData.isEnableMusic = value;
            SingletonMono<SoundManager>.instance.SetSoundBG();
        }
    }

    #endregion

    #region --Variables--

    /// <summary>
    /// Holds the settings and progress that SaveGame and LoadGame copy to and from PlayerPrefs;
    /// Awake replaces its achievementData with a fresh table.
    /// </summary>
    public UserData userData = new UserData();
    /// <summary>
    /// Points per score kind, filled in Awake from the score config rows with ids 1 to 4; kinds
    /// with no matching row have no entry.
    /// </summary>
    public Dictionary<EnemyDetectScore, int> dicScoreDefine = new Dictionary<EnemyDetectScore, int>();

    #endregion

    #region --Components--

    //--------Components--------
    public MainCharacterController mainCharacterController;
    public MapController mapController;
    public TeamBController teamBController;
    public ObstructionController obstructionController;
    public ItemController itemController;
    /// <summary>
    /// Backing value for mission; GenMissionID writes it even before the tutorial is done.
    /// </summary>
    private int _mision;
    public RRoute rRoute;
    #endregion

    #region --Properties--
    /// <summary>
    /// Reads as 0 until the tutorial is marked done, whatever GenMissionID stored, so tutorial play
    /// always sees mission 0.
    /// </summary>
    public int mission
    {
        get
        {
            if (userData.isTutorialDone)
                return _mision;
            else
                return 0;
        }
        set { _mision = value; }
    }

    public GameStatus currentStatus
    {
        get { return _currentStatus; }
        // Raises StatusChange on every assignment, even when the new status equals the old one.
        private set
        {
            _currentStatus = value;
            if (StatusChange != null)
                StatusChange();
        }
    }
    #endregion

    #region --Fields--

    private GameStatus _currentStatus;
    public bool isLoadData = true;

    //Tinh diem
    public Dictionary<EnemyDetectScore, int> dicScore;
    public int currentScore;
    public LevelCup currentLevelCup;
    public LevelCup bestLevelCup;

    public AllStatus currentAllSatus;

    public SoundProgress soundProsess;
    public EffectProgress effectProgress;

    public List<int> levelMissionType;
    private int goalNumber;
    private int retryCount;
    private int deadCount;
    public IndexItemNotEnough indexItemNotEnough;

    public Sprite[] spritesFlag;
    /// <summary>
    /// Length of one whole game in seconds; currentTimePlay runs against it across every mission
    /// and is reset only by the StartGame step.
    /// </summary>
    public float timePlay;
    [HideInInspector]
    public float currentTimePlay = 0;

    public float timeStartup;
    public float timeFinish;
    public float timeTimeOut;
    /// <summary>
    /// Shared countdown clock for Startup, FinishStep and TimeOut; each of those steps sets it back
    /// to 0 when its wait ends.
    /// </summary>
    private float time = 0;

    /// <summary>
    /// Status that was current when SetStatus was last entered; passed to GuiManager so each screen
    /// knows where it was opened from.
    /// </summary>
    private GameStatus sttBefore;
    /// <summary>
    /// Status that Resume returns to; written by Stop, by opening Setting outside Pause, and by the
    /// StartGame step.
    /// </summary>
    private GameStatus sttBeforePause;

    public GameScoreStatus scoreStatus;
    public float timeDoubleScore;
    /// <summary>
    /// Seconds already spent in double score; UpdateScoreStatus resets it to 0 when the window
    /// ends.
    /// </summary>
    private float currentTimeDoubleScore;
    #endregion

    #region --Events--

    [HideInInspector]
    public event Action StatusChange;

    #endregion

    #region --Inits--

    private void Awake()
    {
        // Config tables are read by GenMissionID and the score setup below, so ConfigManager is
        // initialised first.
        ConfigManager.instance.Init();
        goalNumber = 0;
        deadCount = 0;
        // goalNumber is zeroed just above so the first mission is picked for the first difficulty
        // band.
        GenMissionID();
        mainCharacterController.Init();
        teamBController.Init();
        teamBController.RandomTexture();
        obstructionController.Init();

        dicScore=new Dictionary<EnemyDetectScore, int>();
        scoreStatus=GameScoreStatus.Normal;

        //detect all status for player --  check achivement
        userData.achievementData = new Dictionary<LevelCup, int>();
        for (int i = 0; i < (int)LevelCup.Total; i++)
        {
            if (!userData.achievementData.ContainsKey((LevelCup)i))
            {
                userData.achievementData[(LevelCup)i] = 0;
            }
        }

        //Display score!! ===
        SingletonMono<GuiManager>.instance.mainUIController.DefaultScore();

        //Tính route
        rRoute.CalculateSegments();

        currentAllSatus = AllStatus.None;

        //Init scoer dic - defind score last: x1, x2
        ScoreDefineConfig[] configs = ConfigManager.instance.configScoreDefine.GetAllConfig();
        foreach (ScoreDefineConfig config in configs)
        {
            switch (config.id)
            {
                case 1:
                    dicScoreDefine[EnemyDetectScore.Good] = config.score;
                    break;
                case 2:
                    dicScoreDefine[EnemyDetectScore.Perfect] = config.score;
                    break;
                case 3:
                    dicScoreDefine[EnemyDetectScore.GoalGood] = config.score;
                    break;
                case 4:
                    dicScoreDefine[EnemyDetectScore.GoalPerfect] = config.score;
                    break;
            }
        }
        // Keeps the screen awake while the game runs.
        Screen.sleepTimeout = (int)SleepTimeout.NeverSleep;

    }


    /// <summary>
    /// Loads saved data before the first status change so the menu and background sound use the
    /// saved settings; SetSoundBG runs after LoadGame has read isEnableMusic.
    /// </summary>
    private void Start()
    {
        LoadGame();
        SetStatus(GameStatus.Menu);
        SingletonMono<SoundManager>.instance.SetSoundBG();
    }

    #endregion

    #region --Loops--

    /// <summary>
    /// Status steps run before the double-score timer each frame.
    /// </summary>
    private void Update()
    {
        UpdateStatus();
        UpdateScoreStatus();
    }

    #endregion

    #region --Methods--

    /// <summary>
    /// Linear search by sprite name; returns null when no flag sprite has that name.
    /// </summary>
    internal Sprite GetSpriteFlag(string flagName)
    {
        for (int i = 0; i < spritesFlag.Length; i++)
        {
            if (spritesFlag[i].name == flagName)
                return spritesFlag[i];
        }
        return null;
    }

    /// <summary>
    /// Only the states listed here act on their own; in any other state, Finish included, the game
    /// waits for an outside call to SetStatus.
    /// </summary>
    private void UpdateStatus()
    {
        switch (currentStatus)
        {
            // Runs for a single frame: resets every controller and the UI for the next mission,
            // counts a retry, switches to Startup, and reports each active boot to the sound and
            // effect handlers.
            case GameStatus.LoadMission:
                SoundManager.pitch = 1f;
                retryCount++;
                TutorialManager.instance.ResetStepTutorial();
                teamBController.LoadMission();
                SingletonMono<GuiManager>.instance.mainUIController.warningController.DisableAll();
                obstructionController.LoadMission();
                mainCharacterController.LoadMission();
                itemController.LoadMission();
                SingletonMono<GuiManager>.instance.mainUIController.CleanPosList();
                SetStatus(GameStatus.Startup);
                SingletonMono<GuiManager>.instance.mainUIController.EnableTimeStartup(true);
                SingletonMono<GuiManager>.instance.mainUIController.EnableTimeTimeOut(false);
                SingletonMono<GuiManager>.instance.mainUIController.EnableBall(false);
                var allBootActive = GetListActiveBoot();
                foreach (ItemType itemType in allBootActive)
                {
                    switch (itemType)
                    {
                        case ItemType.ExtraScore:
                            SetAllStatus(AllStatus.PlayerUsedExtraScore);
                            break;
                        case ItemType.FireBall:
                            SetAllStatus(AllStatus.PlayerUsedFireBall);
                            break;
                        case ItemType.Shield:
                            SetAllStatus(AllStatus.PlayerUsedShield);
                            break;
                        case ItemType.HardMode:
                            break;
                    }
                }
                break;
            case GameStatus.Startup:
                // Counts up to timeStartup while showing the time left. With timeStartup 3, after
                // 1.2 s the UI shows 1.8; at 3 s the game moves to Run and the character starts.
                time += Time.deltaTime;
                if (time >= timeStartup)
                {
                    SetStatus(GameStatus.Run);
                    time = 0;
                    SingletonMono<GuiManager>.instance.mainUIController.EnableTimeStartup(false);
                    mainCharacterController.StartGame();
                }
                else
                {
                    SingletonMono<GuiManager>.instance.mainUIController.SetTimeStartup(timeStartup - time);
                }

                break;
            case GameStatus.Run:
                // currentTimePlay is not reset between missions, so timePlay limits the whole
                // game; when it runs out the UI shows 0 and the game enters Finish.
                currentTimePlay += Time.deltaTime;
                if (currentTimePlay >= timePlay)
                {
                    SingletonMono<GuiManager>.instance.mainUIController.SetTimePlay(0);
                    SetStatus(GameStatus.Finish);
                }
                else
                {
                    SingletonMono<GuiManager>.instance.mainUIController.SetTimePlay(timePlay - currentTimePlay);
                }
                break;
            case GameStatus.FinishStep:
                // Waits timeFinish seconds showing tap to continue, then reports EndMission and
                // loads the next mission; SkipFinishStep ends the wait early.
                time += Time.deltaTime;
                if (time >= timeFinish)
                {
                    SetAllStatus(AllStatus.EndMission);
                    SetStatus(GameStatus.LoadMission);
                    time = 0;
                    SingletonMono<GuiManager>.instance.mainUIController.EnableTapToContinue(false);
                }
                else
                {
                    SingletonMono<GuiManager>.instance.mainUIController.EnableTapToContinue(true);
                }
                break;
            case GameStatus.StartGame:
                {
                    // Nothing is paused when a game starts: Resume goes to None and unpauses both
                    // controllers. The status it sets is replaced by LoadMission further down.
                    sttBeforePause = GameStatus.None;
                    Resume();
                    mainCharacterController.PlayerReplay();
                    itemController.PlayerReplay();
                    ResetTeamGuest();
                    currentTimePlay = 0;
                    SingletonMono<GuiManager>.instance.mainUIController.SetTimePlay(timePlay - currentTimePlay);
                    dicScore.Clear();
                    SingletonMono<GuiManager>.instance.mainUIController.DefaultScore();

                    goalNumber = 0;
                    deadCount = 0;
                    GenMissionID();
                    retryCount = 0;

                    teamBController.RandomTexture();

                    SetStatus(GameStatus.LoadMission);

                }
                // Runs after LoadMission has been set, so the first Startup countdown begins at
                // minus 3. With timeStartup 3 it lasts 6 s and first shows 6; later missions start
                // from 0 because FinishStep resets the clock.
                time = -3;
                break;
            case GameStatus.TimeOut:
                // After timeTimeOut seconds the result is worked out before the Result screen
                // opens, so ShowResult and SaveGame see the new best score.
                time += Time.deltaTime;
                if (time >= timeTimeOut)
                {
                    time = 0;
                    PlayerResult();
                    SetStatus(GameStatus.Result);
                    SingletonMono<GuiManager>.instance.mainUIController.EnableTimeTimeOut(false);
                    mainCharacterController.ClearUsedBoots();
                }
                else
                {
                    SingletonMono<GuiManager>.instance.mainUIController.EnableTimeTimeOut(true);
                }
                break;
        }
    }

    public void SetStatus(GameStatus status)
    {
        // Read before the status changes, so the screen switch below knows which status it came
        // from.
        sttBefore = currentStatus;
        // Pausing from Setting skips Stop, so sttBeforePause keeps the status from before Setting
        // and Resume goes back there rather than to Setting. Setting opened from the menu or the
        // shop stores that status itself; opened from Pause, it keeps the one Stop stored.
        if (status == GameStatus.Pause && currentStatus != GameStatus.Setting)
        {
            Stop();
        }
        else if (status == GameStatus.Setting && currentStatus != GameStatus.Pause)
        {
            sttBeforePause = currentStatus;
        }


        // A goal or loss that arrives while in Finish (play time used up) is redirected: the
        // recursive call moves to TimeOut and shows the score table, then the TimeOut sound and
        // effect are reported. Any other status requested from Finish is applied as is.
        if (currentStatus == GameStatus.Finish)
        {
            if (status == GameStatus.FinishStep)
            {
                SetStatus(GameStatus.TimeOut);
                SetAllStatus(AllStatus.TimeOut);
            }
            else
            {
                currentStatus = status;
            }
        }
        else
        {
            currentStatus = status;
        }

        // Picks the screen for the new status; Resume is passed through at once to the status
        // stored before the pause, and every status not listed here shows the score table.
        switch (currentStatus)
        {
            case GameStatus.Result:
                SingletonMono<GuiManager>.instance.ShowResult(sttBefore);
                // Each visit to the Result screen saves the game, which stores the best score
                // PlayerResult may have just raised.
                SaveGame();
                break;
            case GameStatus.Setting:
                SingletonMono<GuiManager>.instance.ShowSetting(sttBefore);
                break;
            case GameStatus.Menu:
                SingletonMono<GuiManager>.instance.ShowMainMenu(sttBefore);
                SingletonMono<GuiManager>.instance.mainUIController.EnableTapToContinue(false);
                break;
            case GameStatus.Pause:
                SingletonMono<GuiManager>.instance.ShowPause(sttBefore);
                break;
            case GameStatus.Resume:
                Resume();
                break;
            case GameStatus.BoostShop:
                SingletonMono<GuiManager>.instance.ShowBoost(sttBefore);
                break;
            default:
                SingletonMono<GuiManager>.instance.ShowScoreTable(sttBefore);
                break;
        }
    }

    public GameStatus GetCurrentStatus()
    {
        return currentStatus;
    }

    #endregion

    #region GameSaving

    /// <summary>
    /// Booleans are stored as 1 or 0. The boots are written as a delimited string by
    /// SaveDictionaryItemTypeInt; the achievement table is not stored.
    /// </summary>
    public void SaveGame()
    {
        PlayerPrefs.SetString("countryCode", userData.countryCode);
        PlayerPrefs.SetString("countryState", userData.countryState);
        PlayerPrefs.SetInt("isEnableMusic", userData.isEnableMusic ? 1 : 0);
        PlayerPrefs.SetInt("isEnableSound", userData.isEnableSound ? 1 : 0);
        PlayerPrefs.SetInt("isTutorialDone", userData.isTutorialDone ? 1 : 0);
        PlayerPrefs.SetInt("bestScore", userData.bestScore);
        PlayerPrefs.SetInt("indexNotEnough", userData.indexNotEnough);
        SaveDictionaryItemTypeInt("dicBoots", mainCharacterController.dicBoots);
    }

    public void LoadGame()
    {
        // With isLoadData off, all saved keys are wiped, so the defaults in userData are kept and
        // the not-enough index, item percents and boots are seeded as for a first start.
        if (!isLoadData)
        {
            PlayerPrefs.DeleteAll();
        }
        // Each value is overwritten only when its key exists, so missing keys keep the defaults
        // already in userData.
        if (PlayerPrefs.HasKey("countryCode"))
            userData.countryCode = PlayerPrefs.GetString("countryCode");

        if (PlayerPrefs.HasKey("countryState"))
            userData.countryState = PlayerPrefs.GetString("countryState");

        if (PlayerPrefs.HasKey("isEnableMusic"))
            userData.isEnableMusic = PlayerPrefs.GetInt("isEnableMusic") == 1;

        if (PlayerPrefs.HasKey("isEnableSound"))
            userData.isEnableSound = PlayerPrefs.GetInt("isEnableSound") == 1;

        if (PlayerPrefs.HasKey("isTutorialDone"))
            userData.isTutorialDone = PlayerPrefs.GetInt("isTutorialDone") == 1;

        if (PlayerPrefs.HasKey("bestScore"))
            userData.bestScore = PlayerPrefs.GetInt("bestScore");
        // Gives the result screen the stored best score to compare against before PlayerResult may
        // raise it.
        ResultViewController.bestScoreOld = userData.bestScore;



        // A saved value of -1, or no saved value, is replaced by a random index of 0, 1 or 2,
        // since Range with ints leaves out the upper bound.
        if (PlayerPrefs.HasKey("indexNotEnough"))
        {
            userData.indexNotEnough = PlayerPrefs.GetInt("indexNotEnough");
            if (userData.indexNotEnough == -1)
            {
                userData.indexNotEnough = UnityEngine.Random.Range(0, 3);
            }
        }
        else
        {
            userData.indexNotEnough = UnityEngine.Random.Range(0, 3);
        }
        indexItemNotEnough = (IndexItemNotEnough)userData.indexNotEnough;

        // Called only after indexItemNotEnough is set just above.
        itemController.ApplyNewPercents();

        // With no saved boots, the four boot types start at 0. A saved but empty string loads as
        // an empty table with no entries.
        if (PlayerPrefs.HasKey("dicBoots"))
        {
            mainCharacterController.dicBoots = LoadDictionaryItemTypeInt("dicBoots");
        }
        else
        {
            mainCharacterController.dicBoots[ItemType.ExtraScore] = 0;
            mainCharacterController.dicBoots[ItemType.FireBall] = 0;
            mainCharacterController.dicBoots[ItemType.HardMode] = 0;
            mainCharacterController.dicBoots[ItemType.Shield] = 0;
        }
    }

    /// <summary>
    /// Writes each pair as key number, pipe, count, pipe. Keys 1 and 3 with counts 2 and 0 give
    /// "1|2|3|0|". A null table writes nothing and keeps the old saved string; an empty one writes
    /// "".
    /// </summary>
    private void SaveDictionaryItemTypeInt(string name, Dictionary<ItemType, int> inData)
    {
        if (inData == null)
            return;
        string dataString = "";
        foreach (KeyValuePair<ItemType, int> kv in inData)
        {
            dataString += ((int)kv.Key).ToString();
            dataString += "|";
            dataString += kv.Value.ToString();
            dataString += "|";
        }
        PlayerPrefs.SetString(name, dataString);
    }

    private Dictionary<ItemType, int> LoadDictionaryItemTypeInt(string name)
    {
        Dictionary<ItemType, int> data = new Dictionary<ItemType, int>();
        if (!PlayerPrefs.HasKey(name))
            return data;
        string dataString = PlayerPrefs.GetString(name);
        if (dataString.Length > 0)
        {
            // The closing pipe leaves an empty last piece, so "1|2|3|0|" splits into 5 pieces and
            // n is (5 - 1) / 2 = 2 pairs.
            string[] splitString = dataString.Split('|');
            int n = (splitString.Length - 1) / 2;
            for (int i = 0; i < n; i++)
            {
                // Add throws on a repeated key, and int.Parse throws on a piece that is not a
                // number.
                data.Add((ItemType)int.Parse(splitString[2 * i]), int.Parse(splitString[(2 * i) + 1]));
            }
        }
        return data;
    }

    /// <summary>
    /// Deletes the saved keys but leaves the values already loaded into userData and the boot
    /// table. The indexNotEnough key is not deleted.
    /// </summary>
    public void ClearData()
    {
        if (PlayerPrefs.HasKey("countryCode"))
            PlayerPrefs.DeleteKey("countryCode");

        if (PlayerPrefs.HasKey("countryState"))
            PlayerPrefs.DeleteKey("countryState");

        if (PlayerPrefs.HasKey("isEnableMusic"))
            PlayerPrefs.DeleteKey("isEnableMusic");

        if (PlayerPrefs.HasKey("isEnableSound"))
            PlayerPrefs.DeleteKey("isEnableSound");

        if (PlayerPrefs.HasKey("isTutorialDone"))
            PlayerPrefs.DeleteKey("isTutorialDone");
        
        if (PlayerPrefs.HasKey("bestScore"))
            PlayerPrefs.DeleteKey("bestScore");
        
        if (PlayerPrefs.HasKey("dicBoots"))
            PlayerPrefs.DeleteKey("dicBoots");
    }
    #endregion

    /// <summary>
    /// Only requests StartGame; the reset itself runs in UpdateStatus on the next frame.
    /// </summary>
    public void PlayerReplay()
    {
        SetStatus(GameStatus.StartGame);
        
        //tắt banner nếu có
        if (SingletonMono<RSystem>.instance.admobManager.isHasBanner())
            SingletonMono<RSystem>.instance.admobManager.HideBanner();

    }

    public void PlayerResult()
    {
        //kiem tra cup va achievement
        currentScore = SingletonMono<GuiManager>.instance.mainUIController.GetPlayerScore();
        currentLevelCup = ConfigManager.instance.configLevelCup.DetectLevelCup(currentScore);
        if (userData.bestScore < currentScore)
        {
            // Keeps the previous best for the result screen, since userData.bestScore is raised on
            // the next line.
            ResultViewController.bestScoreOld = userData.bestScore;
            userData.bestScore = currentScore;
            bestLevelCup = ConfigManager.instance.configLevelCup.DetectLevelCup(userData.bestScore);
            //Mo khoa all tu dau den diem hien tai
            if (Application.internetReachability != NetworkReachability.NotReachable)
            {
                if (PlayGameServices.isSignedIn())
                {
                    if (bestLevelCup < LevelCup.Total)
                    {
                        // Unlocks the cups below the best cup. If bestLevelCup is 3, indices 0, 1
                        // and 2 are checked, and each one still at 0 is marked 1, unlocked online
                        // and announced with its own notice.
                        for (int i = 0; i < (int)bestLevelCup; i++)
                        {
                            if (userData.achievementData[(LevelCup)i] == 0)
                            {
                                userData.achievementData[(LevelCup)i]=1;
                                switch (i)
                                {
                                    case 0:
                                        Debug.LogWarning("First Start");
                                        PlayGameServices.unlockAchievement("YOUR_ACHIEVEMENT_ID_FIRST_START", true);
                                        break;
                                    case 1:
                                        Debug.LogWarning("SteelCup");
                                        PlayGameServices.unlockAchievement("YOUR_ACHIEVEMENT_ID_STEEL_CUP", true);
                                        break;
                                    case 2:
                                        Debug.LogWarning("BronzeCup");
                                        PlayGameServices.unlockAchievement("YOUR_ACHIEVEMENT_ID_BRONZE_CUP", true);
                                        break;
                                    case 3:
                                        Debug.LogWarning("SilverCup");
                                        PlayGameServices.unlockAchievement("YOUR_ACHIEVEMENT_ID_SILVER_CUP", true);
                                        break;
                                    case 4:
                                        Debug.LogWarning("GoldCup");
                                        PlayGameServices.unlockAchievement("YOUR_ACHIEVEMENT_ID_GOLD_CUP", true);
                                        break;
                                }
                                SingletonMono<NoticeViewController>.instance.ShowMe(RMessageType.OKBtnOnly, "Notice",
                                "Achievement unlocked !", null, null);
                            }
                        }
                    }
                }


            }


        }
        //Kiểm tra rồi mở = cup hiện tại
        if (bestLevelCup < LevelCup.Total)
        {
            for (int i = 0; i < (int)bestLevelCup; i++)
            {
                if (userData.achievementData[(LevelCup)i] == 0)
                {
                    userData.achievementData[(LevelCup)i] = 1;
                    switch (i)
                    {
                        case 0:
                            PlayGameServices.unlockAchievement("YOUR_ACHIEVEMENT_ID_FIRST_START", true);
                            break;
                        case 1:
                            PlayGameServices.unlockAchievement("YOUR_ACHIEVEMENT_ID_STEEL_CUP", true);
                            break;
                        case 2:
                            PlayGameServices.unlockAchievement("YOUR_ACHIEVEMENT_ID_BRONZE_CUP", true);
                            break;
                        case 3:
                            PlayGameServices.unlockAchievement("YOUR_ACHIEVEMENT_ID_SILVER_CUP", true);
                            break;
                        case 4:
                            PlayGameServices.unlockAchievement("YOUR_ACHIEVEMENT_ID_GOLD_CUP", true);
                            break;
                    }
                }
            }
        }



    }

    /// <summary>
    /// goalNumber is raised before GenMissionID so the next mission is picked for the new goal
    /// count; the FinishStep request becomes TimeOut if play time already ran out.
    /// </summary>
    public void PlayerGoal()
    {
        goalNumber++;
        GenMissionID();
        mainCharacterController.PlayerWinOrLose(true);
        teamBController.PlayerWinOrLose(true);
        SetStatus(GameStatus.FinishStep);
    }

    /// <summary>
    /// Picks the first band whose limit is at least goalNumber and uses its position as the mission
    /// type. With limits 2 and 5, goals 0 to 2 give type 0, 3 to 5 give type 1, and 6 or more, or
    /// an empty list, give Hard.
    /// </summary>
    public void GenMissionID()
    {
        MissionType missionType = MissionType.Hard;
        for (int i = 0; i < levelMissionType.Count; i++)
        {
            if (levelMissionType[i] >= goalNumber)
            {
                missionType = (MissionType) i;
                break;
            }
        }
        mission = ConfigManager.instance.configMission.GetRandomMission(missionType);
    }

    /// <summary>
    /// Counts a death and keeps the same mission, since GenMissionID is not called, so LoadMission
    /// replays it after FinishStep.
    /// </summary>
    public void PlayerLose()
    {
        deadCount++;
        mainCharacterController.PlayerWinOrLose(false);
        teamBController.PlayerWinOrLose(false);
        SingletonMono<GuiManager>.instance.mainUIController.PlayerWinOrLose(false);
        SetStatus(GameStatus.FinishStep);
    }

    /// <summary>
    /// Penalty loss: the main character runs its own penalty handling instead of the win-or-lose
    /// call, deadCount is not raised, and the same mission is kept.
    /// </summary>
    public void PlayerLoseAmercement()
    {
        mainCharacterController.PlayerLoseAmercement();
        teamBController.PlayerWinOrLose(false);
        SingletonMono<GuiManager>.instance.mainUIController.PlayerWinOrLose(false);
        SetStatus(GameStatus.FinishStep);
    }
    //add score
    public void PlayerPlusScore(EnemyDetectScore currentEnemyDetectScore)
    {
        // Per-kind tally for this game; a kind not seen yet starts at 1.
        if (dicScore.ContainsKey(currentEnemyDetectScore))
            dicScore[currentEnemyDetectScore]+=1;
        else
            dicScore[currentEnemyDetectScore] = 1;

        switch (currentEnemyDetectScore)
        {
            case EnemyDetectScore.Good:
                SingletonMono<GameManager>.instance.SetAllStatus(AllStatus.PlayerHaveGood);
                // An active ExtraScore boot is passed on to the UI scoring; without it HardMode is
                // passed instead.
                if(mainCharacterController.ActiveBoot(ItemType.ExtraScore))
                    SingletonMono<GuiManager>.instance.mainUIController.PlayerPlusScore(currentEnemyDetectScore,scoreStatus, ItemType.ExtraScore);
                else
                    SingletonMono<GuiManager>.instance.mainUIController.PlayerPlusScore(currentEnemyDetectScore, scoreStatus, ItemType.HardMode);
                break;
            case EnemyDetectScore.Perfect:
                SingletonMono<GameManager>.instance.SetAllStatus(AllStatus.PlayerHavePerfect);
                if (mainCharacterController.ActiveBoot(ItemType.ExtraScore))
                    SingletonMono<GuiManager>.instance.mainUIController.PlayerPlusScore(currentEnemyDetectScore, scoreStatus, ItemType.ExtraScore);
                else
                    SingletonMono<GuiManager>.instance.mainUIController.PlayerPlusScore(currentEnemyDetectScore, scoreStatus, ItemType.HardMode);
                break;
            case EnemyDetectScore.GoalGood:
            // Both goal kinds share one branch, check the FireBall boot instead of ExtraScore, and
            // report no sound or effect event.
            case EnemyDetectScore.GoalPerfect:
                if (mainCharacterController.ActiveBoot(ItemType.FireBall))
                    SingletonMono<GuiManager>.instance.mainUIController.PlayerPlusScore(currentEnemyDetectScore, scoreStatus, ItemType.FireBall);
                else
                    SingletonMono<GuiManager>.instance.mainUIController.PlayerPlusScore(currentEnemyDetectScore,scoreStatus, ItemType.HardMode);
                break;
        }
    }

    private void UpdateScoreStatus()
    {
        switch (scoreStatus)
        {
            case GameScoreStatus.Normal:
                break;
            case GameScoreStatus.Double:
                // The window ends once timeDoubleScore seconds have passed in Double, then the
                // timer goes back to 0.
                currentTimeDoubleScore += Time.deltaTime;
                if (currentTimeDoubleScore >= timeDoubleScore)
                {
                    currentTimeDoubleScore = 0;
                    scoreStatus=GameScoreStatus.Normal;
                }
                break;
        }
    }

    /// <summary>
    /// Calling this while already in Double does not reset the timer, so the window is not
    /// extended. With timeDoubleScore 10, a second call 6 s in still ends it 4 s later.
    /// </summary>
    public void SetDoubleScore()
    {
        scoreStatus=GameScoreStatus.Double;
    }

    #region --Logic--

    GameStatus beforStop;
    public void Stop()
    {
        // Stores the running status so Resume returns to it. A second stop while stopped keeps
        // what the first one stored.
        if (mainCharacterController.currentStatus == MainCharacterStatus.Pause)
            return;
        beforStop = currentStatus;
        sttBeforePause = beforStop;
        mainCharacterController.Pause();
        teamBController.Pause();
    }

    /// <summary>
    /// Restores the status stored by Stop or Setting through SetStatus, so the matching screen is
    /// shown again before both controllers resume.
    /// </summary>
    public void Resume()
    {
        SetStatus(sttBeforePause);
        mainCharacterController.Resume();
        teamBController.Resume();
    }

    /// <summary>
    /// Every event is passed on to both the sound and the effect handlers in that order.
    /// </summary>
    public void SetAllStatus(AllStatus allStatus)
    {
        currentAllSatus = allStatus;
        soundProsess.SoundProgessEvent(currentAllSatus);
        effectProgress.EffectProgessEvent(currentAllSatus);
    }
    /// <summary>
    /// Takes effect only during FinishStep: the next frame reaches timeFinish and loads the next
    /// mission.
    /// </summary>
    public void SkipFinishStep()
    {
        time = timeFinish;
    }

    private TeamConfig teamHome = null;
    private TeamConfig teamGuest = null;
    /// <summary>
    /// Looked up once from the saved country code and state, falling back to the default team when
    /// none matches. It stays cached, so a later RandomCountry does not change it here.
    /// </summary>
    internal TeamConfig GetConfigHome()
    {
        if (teamHome == null)
        {
            teamHome = ConfigManager.instance.configTeam.GetConfigByCountryCode(userData.countryCode, userData.countryState);
        }
        if (teamHome == null)
        {
            teamHome = ConfigManager.instance.configTeam.GetConfigDefault();
        }
        return teamHome;
    }

    /// <summary>
    /// Picked lazily at random from teams other than the home team, and kept until ResetTeamGuest
    /// picks again at each game start.
    /// </summary>
    internal TeamConfig GetConfigGuest()
    {
        if (teamGuest == null)
        {
            teamGuest = ConfigManager.instance.configTeam.GetConfigRandomBut(GetConfigHome());
        }
        return teamGuest;
    }

    internal void ResetTeamGuest()
    {
        teamGuest = ConfigManager.instance.configTeam.GetConfigRandomBut(GetConfigHome());
    }

    /// <summary>
    /// The boot methods below pass straight through to the main character controller, which holds
    /// the boot counts that SaveGame stores.
    /// </summary>
    public void AddBoot(ItemType itemType, int number)
    {
        mainCharacterController.AddBoot(itemType, number);
    }

    public void UseBoot(ItemType itemType)
    {
        Debug.LogWarning("USEBOOT " + itemType);
        mainCharacterController.UseBoot(itemType);
    }

    public void UnUseBoot(ItemType itemType)
    {
        mainCharacterController.UnUseBoot(itemType);
    }

    public int GetAmountInvenBoot(ItemType itemType)
    {
        return mainCharacterController.GetAmountInvenBoot(itemType);
    }

    public int GetAmountActiveBoot(ItemType itemType)
    {
        return mainCharacterController.GetAmountActiveBoot(itemType);
    }

    public List<ItemType> GetListActiveBoot()
    {
        return mainCharacterController.GetListActiveBoot();
    }

    /// <summary>
    /// Reports the two button events first, so their sound and effect play even when the network
    /// check or sign-in check then stops the call.
    /// </summary>
    public void ShowAchievements()
    {
        SetAllStatus(AllStatus.ButtonSettingScoreTable);
        SetAllStatus(AllStatus.ButtonScore);
        if (Application.internetReachability==NetworkReachability.NotReachable)
        {
            SingletonMono<NoticeViewController>.instance.ShowMe(RMessageType.OKBtnOnly, "Notice",
                            "Failed to connect to Google.", null, null);
            return;
        }
        if (!PlayGameServices.isSignedIn())
        {
            // When not signed in, the player is asked to log in; accepting starts authentication,
            // and the achievements are not opened in this call.
            SingletonMono<NoticeViewController>.instance.ShowMe(RMessageType.Question, "Notice",
                            "You have to login google first. Do you want to login google?",()=>
                            {
                                SingletonMono<RSystem>.instance.gPRSManager.Authenticate();
                            }, null);
            return;
        }
        PlayGameServices.showAchievements();
    }

    /// <summary>
    /// Follows the same network and sign-in checks as ShowAchievements, but reports only the
    /// ButtonScore event and opens the leaderboard through gPRSManager.
    /// </summary>
    public void ShowLeaderBoard()
    {
        SingletonMono<GameManager>.instance.SetAllStatus(AllStatus.ButtonScore);
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            SingletonMono<NoticeViewController>.instance.ShowMe(RMessageType.OKBtnOnly, "Notice",
                            "Failed to connect to Google.", null, null);
            return;
        }
        if (!PlayGameServices.isSignedIn())
        {
            SingletonMono<NoticeViewController>.instance.ShowMe(RMessageType.Question, "Notice",
                            "You have to login google first. Do you want to login google?", () =>
                            {
                                SingletonMono<RSystem>.instance.gPRSManager.Authenticate();
                            }, null);
            return;
        }

        SingletonMono<RSystem>.instance.gPRSManager.ShowLeaderBoard();
    }

    /// <summary>
    /// Accepting opens the store page, then swaps the prompt for a thank-you notice; declining only
    /// hides the prompt.
    /// </summary>
    public void RateUs()
    {
        SingletonMono<NoticeViewController>.instance.ShowMe(RMessageType.Question, "",
            "Please rate and review to help us make a better game for you.",()=>
            {
                Application.OpenURL("market://details?id=com.example.worldcuprun");
                SingletonMono<NoticeViewController>.instance.Hide();
                SingletonMono<NoticeViewController>.instance.ShowMe(RMessageType.OKBtnOnly,"","Thank you.",()=>
                {
                    SingletonMono<NoticeViewController>.instance.Hide();
                }
                ,null);
            },
            () =>
            {
                SingletonMono<NoticeViewController>.instance.Hide();
            });
        // Logs the prompt text as an error every time, whatever the player chooses.
        Debug.LogError("Please rate and review to help us make a better game for you.");
    }

    /// <summary>
    /// Picks any team at random and stores its country code and state in userData; nothing is saved
    /// until SaveGame runs.
    /// </summary>
    public void RandomCountry()
    {
        TeamConfig config= ConfigManager.instance.configTeam.GetConfigRandom();
        userData.countryCode = config.ctCode;
        userData.countryState = config.state;
    }
    #endregion
}
