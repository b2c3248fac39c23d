/*
 * Drives the player character. It turns keyboard and finger-gesture input into lane changes, kicks
 * and game-manager commands, moves the object forward along z each frame according to its status,
 * and passes status changes on to the player and camera controllers. It also keeps two item
 * tallies: dicBoots counts owned items per type, and dicUsedBoots counts the remaining charges of
 * activated types. UseBoot moves one owned item into active charges, ActiveBoot spends a charge,
 * and UnUseBoot refunds the item. Each of these changes raises BoostChange.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

using RProject;

public class MainCharacterController : MonoBehaviour {

    public PlayerController playerController;
    public CameraController cameraController;

    /// <summary>
    /// Chooses the per-frame movement in Update. Pause stores it in beforStop so that Resume can
    /// restore it.
    /// </summary>
    public MainCharacterStatus currentStatus;

    [field: HideInInspector]
    public event Action BoostChange;

    /// <summary>
    /// Owned item count per type. A type with no key reads as zero through GetAmountInvenBoot.
    /// </summary>
    public Dictionary<ItemType, int> dicBoots = new Dictionary<ItemType, int>();
    /// <summary>
    /// Remaining charges per activated type; a type counts as active while its value is above zero.
    /// Created in Awake, before ClearUsedBoots runs.
    /// </summary>
    public Dictionary<ItemType, int> dicUsedBoots;

    /// <summary>
    /// Speed factor for the Slide status. It starts at 1 and falls over time; Awake and LoadMission
    /// reset it to 1.
    /// </summary>
    float alphaSlideSpeed;

    /// <summary>
    /// Set when a drag starts outside the UI and cleared on the first move event, so one drag
    /// produces at most one lane change.
    /// </summary>
    bool check = false;

    MainCharacterStatus beforStop;

    /// <summary>
    /// Hooks the static gesture events. ClearUsedBoots reaches the GameManager singleton, so that
    /// singleton must be available when this Awake runs.
    /// </summary>
    private void Awake()
    {
        FingerGestures.OnFingerDragMove += FingerGestures_OnFingerDragMove;
        FingerGestures.OnFingerDragBegin += FingerGestures_OnFingerDragBegin;
        FingerGestures.OnFingerDragEnd += FingerGestures_OnFingerDragEnd;
        FingerGestures.OnFingerDown += FingerGestures_OnFingerDown;

        alphaSlideSpeed = 1;

        dicUsedBoots = new Dictionary<ItemType, int>();
        ClearUsedBoots();
    }

    /// <summary>
    /// Any finger press during the FinishStep game status skips that step, whatever the character
    /// status is.
    /// </summary>
    void FingerGestures_OnFingerDown(int fingerIndex, Vector2 fingerPos)
    {
        if (SingletonMono<GameManager>.instance.currentStatus == GameStatus.FinishStep)
        {
            SingletonMono<GameManager>.instance.SkipFinishStep();
        }
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.LeftArrow))
        {
            MainPlayerMoveLeft();
        }
        if (Input.GetKeyDown(KeyCode.RightArrow))
        {
            MainPlayerMoveRight();
        }

        if (Input.GetKeyDown(KeyCode.D))
        {
            SingletonMono<GameManager>.instance.SetDoubleScore();
        }

        if (Input.GetKeyDown(KeyCode.Space))
        {
            SingletonMono<GameManager>.instance.PlayerReplay();
        }

        if (Input.GetKeyDown(KeyCode.P))
        {
            SingletonMono<GameManager>.instance.Stop();
        }

        if (Input.GetKeyDown(KeyCode.U))
        {
            SingletonMono<GameManager>.instance.Resume();
        }

        // Only Alive, Slide and Amercement move the character. Every other status leaves it in
        // place.
        switch (currentStatus)
        {
            case MainCharacterStatus.None:
                break;
            case MainCharacterStatus.Alive:
                transform.Translate(new Vector3(0, 0, playerController.speed * Time.deltaTime));
                break;
            case MainCharacterStatus.Slide:
                // The factor drops by 1.6 per second, so the slide slows linearly and stops after
                // 1 / 1.6 = 0.625 s. Once the factor reaches zero or below, the character does not
                // move.
                alphaSlideSpeed -= Time.deltaTime * 1.6f;
                if (alphaSlideSpeed > 0)
                {
                    transform.Translate(new Vector3(0, 0, playerController.speed * alphaSlideSpeed * Time.deltaTime));
                }
                break;
            case MainCharacterStatus.Amercement:
                // Moves at 2/10 of the normal speed; for example, a speed of 10 gives 2 units per
                // second.
                transform.Translate(new Vector3(0, 0, playerController.speed * 2f / 10f * Time.deltaTime));
                break;
            case MainCharacterStatus.Idle:
                break;
            case MainCharacterStatus.Win:
                break;
            case MainCharacterStatus.Lose:
                break;
            case MainCharacterStatus.Fall:
                break;
            case MainCharacterStatus.Kicking:
                break;
            case MainCharacterStatus.DrawingTrail:
                break;
            case MainCharacterStatus.Pause:
                break;
            default:
                break;
        }
    }

    public void SetStatus(MainCharacterStatus status)
    {
        currentStatus = status;
    }

    public bool PlayerAlive()
    {
        return currentStatus == MainCharacterStatus.Alive;
    }

    /// <summary>
    /// The camera follows the lane index that the player controller holds after its move.
    /// </summary>
    public void MainPlayerMoveRight()
    {
        playerController.MoveRight();
        cameraController.UpdateLane(playerController.currentLane);
    }

    public void MainPlayerMoveLeft()
    {
        playerController.MoveLeft();
        cameraController.UpdateLane(playerController.currentLane);
    }

    public void Init()
    {
        playerController.Init();
        cameraController.UpdateLane(playerController.currentLane);
    }

    public void PlayerFall()
    {
        SetStatus(MainCharacterStatus.Fall);
        cameraController.PauseCamera();
    }

    public void PlayerSlide()
    {
        SetStatus(MainCharacterStatus.Slide);
        cameraController.PauseCamera();
    }

    public void PlayerAmercement()
    {
        SetStatus(MainCharacterStatus.Amercement);
        cameraController.StopCamera();
    }

    public void PlayerIdle()
    {
        SetStatus(MainCharacterStatus.Idle);
    }

    public void PlayerReplay()
    {
        
    }

    /// <summary>
    /// Resets for a new mission: the player and camera revive, the character idles at the world
    /// origin, and the slide factor returns to 1.
    /// </summary>
    public void LoadMission()
    {
        playerController.Revive();
        cameraController.PlayerRevive();
        SetStatus(MainCharacterStatus.Idle);

        transform.position = Vector3.zero;

        transform.position = new Vector3(0, 0, 0);

        alphaSlideSpeed = 1;
    }

    public void StartGame()
    {
        SetStatus(MainCharacterStatus.Alive);
        playerController.SetStatus(PlayerStatus.Running);
    }

    public void FinishGame()
    {
        SetStatus(MainCharacterStatus.Idle);
        playerController.SetAnimationSpeed(0);
    }

    /// <summary>
    /// Acts only while a trail is being drawn. The lifted finger position is turned into a goal
    /// point, and a zero result counts as no target, so no kick happens.
    /// </summary>
    void FingerGestures_OnFingerDragEnd(int fingerIndex, Vector2 fingerPos)
    {
        check = false;

        if (currentStatus == MainCharacterStatus.DrawingTrail)
        {
            Vector3 posFinger = new Vector3(fingerPos.x, fingerPos.y, 0);
            Vector3 des = SingletonMono<GameManager>.instance.teamBController.DetectPositionClickOnGoal(posFinger);

            if (des != Vector3.zero)
            {
                SingletonMono<GameManager>.instance.mainCharacterController.playerController.Kicking(des, SingletonMono<GuiManager>.instance.mainUIController.GetHeightOfTrail());
            }
        }
    }

    /// <summary>
    /// Drags that start over a UI object are ignored entirely. A trail begins only if the drag
    /// starts on the player, as judged by the player controller's raycast, while the status is
    /// Kicking.
    /// </summary>
    void FingerGestures_OnFingerDragBegin(int fingerIndex, Vector2 fingerPos, Vector2 startPos)
    {
        if (UICamera.hoveredObject != null)
            return;

        check = true;

        Vector3 posFinger = new Vector3(fingerPos.x, fingerPos.y, 0);

        if( playerController.MyRayCast(posFinger) && currentStatus == MainCharacterStatus.Kicking)
        {
            SetStatus(MainCharacterStatus.DrawingTrail);
        }
    }

    void FingerGestures_OnFingerDragMove(int fingerIndex, Vector2 fingerPos, Vector2 delta)
    {
        if (check)
        {
            // Only the first move of a drag is tested. It changes lane only when the horizontal
            // delta is larger than the vertical one: delta (5, 2) moves right, while (2, 5) moves
            // nothing and still clears check.
            if( Mathf.Abs(delta.y) < Mathf.Abs(delta.x))
            {
                if( delta.x > 0)
                {
                    MainPlayerMoveRight();
                }else if( delta.x < 0)
                {
                    MainPlayerMoveLeft();
                }
            }

            check = false;
        }

        // While drawing, every move event updates the trail, including the first one.
        if (currentStatus == MainCharacterStatus.DrawingTrail)
        {
            SingletonMono<GuiManager>.instance.mainUIController.SetTrailPosition(fingerPos);
        }
    }

    public void Revive( int lane)
    {
        playerController.Revive();
        SetStatus(MainCharacterStatus.Alive);
        cameraController.UpdateLane(playerController.currentLane);
    }

    public void PlayerWinOrLose(bool isWin)
    {
        if( isWin)
        {
            SetStatus(MainCharacterStatus.Win);
            
            playerController.PlayerWinOrLose(isWin);
        }else
        {
            SetStatus(MainCharacterStatus.Lose);
            
            playerController.PlayerWinOrLose(isWin);
        }
    }

    public void PlayerKicking()
    {
        SetStatus(MainCharacterStatus.Kicking);
        cameraController.LookAtGoal();
    }

    /// <summary>
    /// Scores with whatever grade the goalkeeper currently holds, then sets that grade to Done
    /// before the player controller reacts.
    /// </summary>
    public void GoalGoalGoal()
    {
        SingletonMono<GameManager>.instance.PlayerPlusScore(SingletonMono<GameManager>.instance.teamBController.goalController.goalKeeperController.currentEnemyDetectScore);
        SingletonMono<GameManager>.instance.teamBController.goalController.goalKeeperController.currentEnemyDetectScore = EnemyDetectScore.Done;

        playerController.GoalGoalGoal();
    }

    public void Revet()
    {
        playerController.Revet();
    }

    public void PlayerLoseAmercement()
    {
        playerController.SetStatus(PlayerStatus.LoseAmercement);
    }

    /// <summary>
    /// Calling Pause twice in a row stores Pause itself in beforStop, so the next Resume leaves the
    /// character in Pause.
    /// </summary>
    public void Pause()
    {
        beforStop = currentStatus;
        SetStatus(MainCharacterStatus.Pause);
        playerController.Pause();
    }

    public void Resume()
    {
        SetStatus(beforStop);
        playerController.Resume();
    }

    /// <summary>
    /// Adds to an existing count or creates the entry. For example, a Shield count of 2 plus 1
    /// gives 3. BoostChange fires after every call.
    /// </summary>
    public void AddBoot( ItemType itemType, int number)
    {
        if (dicBoots.ContainsKey(itemType))
        {
            dicBoots[itemType] += number;
        }else
        {
            dicBoots[itemType] = number;
        }

        if (BoostChange != null)
        {
            BoostChange();
        }
    }

    /// <summary>
    /// Requires at least one owned item and the type not already active, meaning no entry or an
    /// entry of zero or less. HardMode, ExtraScore and FireBall receive Int32.MaxValue charges and
    /// Shield receives 3. Object and unlisted types receive no entry but still use up one owned
    /// item.
    /// </summary>
    public void UseBoot(ItemType itemType)
    {
        if (dicBoots.ContainsKey(itemType) && dicBoots[itemType]>0)
        {
            if (dicUsedBoots.ContainsKey(itemType) == false || (dicUsedBoots.ContainsKey(itemType) && dicUsedBoots[itemType] <= 0 ))
            {
                // thêm vào đã sử dụng

                switch (itemType)
                {
                    case ItemType.HardMode:
                    case ItemType.ExtraScore:
                    case ItemType.FireBall:
                        dicUsedBoots[itemType] = Int32.MaxValue;
                        break;
                    case ItemType.Shield:
                        dicUsedBoots[itemType] = 3;
                        break;
                    case ItemType.Object:
                        break;
                    default:
                        break;
                }

                // xóa hiện tại
                dicBoots[itemType]--;

                if (BoostChange != null)
                {
                    BoostChange();
                }
            }
        }
    }

    /// <summary>
    /// Cancelling an active item gives one back to the inventory, even if some of its charges were
    /// used; one with no charges left is no longer active and gives nothing back.
    /// </summary>
    public void UnUseBoot( ItemType itemType)
    {
        // HardMode and unlisted types send no status. The entry is removed before AddBoot raises
        // BoostChange, so listeners already see the type as inactive.
        if( dicUsedBoots.ContainsKey(itemType) && dicUsedBoots[itemType] > 0)
        {
            switch (itemType)
            {
                case ItemType.ExtraScore:
                    SingletonMono<GameManager>.instance.SetAllStatus(AllStatus.PlayerUnUseExtraScore);
                    break;
                case ItemType.FireBall:
                    SingletonMono<GameManager>.instance.SetAllStatus(AllStatus.PlayerUnUseFireBall);
                    break;
                case ItemType.Shield:
                    SingletonMono<GameManager>.instance.SetAllStatus(AllStatus.PlayerUnUseShield);
                    break;
                case ItemType.HardMode:
                    break;
                default:
                    break;
            }

            // reset
            dicUsedBoots.Remove(itemType);

            // thêm lại vào inventory
            AddBoot(itemType, 1);
        }
    }

    /// <summary>
    /// A type with no entry returns 0.
    /// </summary>
    public int GetAmountInvenBoot(ItemType itemType)
    {
        if (dicBoots.ContainsKey(itemType))
        {
            return dicBoots[itemType];
        }
        {
            return 0;
        }
    }

    public int GetAmountActiveBoot(ItemType itemType)
    {
        if (dicUsedBoots.ContainsKey(itemType))
        {
            return dicUsedBoots[itemType];
        }else
        {
            return 0;
        }
    }

    /// <summary>
    /// Sends all three un-use statuses even when nothing was active.
    /// </summary>
    public void ClearUsedBoots()
    {
        dicUsedBoots.Clear();

        SingletonMono<GameManager>.instance.SetAllStatus(AllStatus.PlayerUnUseExtraScore);
        SingletonMono<GameManager>.instance.SetAllStatus(AllStatus.PlayerUnUseFireBall);
        SingletonMono<GameManager>.instance.SetAllStatus(AllStatus.PlayerUnUseShield);
    }

    /// <summary>
    /// Spends one charge and returns true only when a charge was available. For example, an
    /// activated Shield goes 3 → 2 → 1 → 0 over three calls; the third call sends
    /// PlayerUnUseShield, and later calls return false. Int32.MaxValue charges last for that many
    /// calls.
    /// </summary>
    public bool ActiveBoot(ItemType itemType)
    {
        bool result = false;

        if ( dicUsedBoots.ContainsKey(itemType) && dicUsedBoots[itemType] > 0)
        {
            dicUsedBoots[itemType]--;

            switch (itemType)
            {
                case ItemType.HardMode:
                    break;
                case ItemType.ExtraScore:
                    if( dicUsedBoots[itemType] <=0 )
                    {
                        SingletonMono<GameManager>.instance.SetAllStatus(AllStatus.PlayerUnUseExtraScore);
                    }
                    break;
                case ItemType.FireBall:
                    if (dicUsedBoots[itemType] <= 0)
                    {
                        SingletonMono<GameManager>.instance.SetAllStatus(AllStatus.PlayerUnUseFireBall);
                    }
                    break;
                case ItemType.Shield:
                    if (dicUsedBoots[itemType] <= 0)
                    {
                        SingletonMono<GameManager>.instance.SetAllStatus(AllStatus.PlayerUnUseShield);
                    }
                    break;
                case ItemType.Object:
                    break;
                default:
                    break;
            }

            // bắt sự kiện ActiveBoot
            if (BoostChange != null)
            {
                BoostChange();
            }
            result = true;
        }

        return result;
    }

    /// <summary>
    /// Lists the types that still have charges, in the dictionary's enumeration order.
    /// </summary>
    public List<ItemType> GetListActiveBoot()
    {
        List<ItemType> listItem = new List<ItemType>();

        foreach (var pair in dicUsedBoots)
        {
            if (pair.Value > 0)
            {
                listItem.Add(pair.Key);
            }
        }

        return listItem;
    }
}
