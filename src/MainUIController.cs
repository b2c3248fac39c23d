/*
 * Runs the in-game HUD: scores, score popups, the startup and time-out labels, the ball marker and
 * the swipe trail. Scores change only through the private playerScore and enemyScore properties,
 * so every change raises ScoreChange. SetTimePlay raises TimeChange for listeners such as the
 * boost time slider. SetTrailPosition records touch points in a fixed UI space, and
 * GetHeightOfTrail turns that path into two height samples; CleanPosList empties the list so it
 * can hold a new path. Update handles the back key and moves the ball marker every frame.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using RProject;
using System;

public class MainUIController : MonoBehaviour
{

    /// <summary>
    /// Holds trail points in a UI space from -405 to 405 across and -720 to 720 up, all with z = 1.
    /// </summary>
    List<Vector3> listPosition = new List<Vector3>();
    
    private int _playerScore = 0;

    private int _enemyScore = 0;

    public float timePlayGame = 0.0f;

    public RectTransform rectTrailRenderer;

    public Text lblTypeScore;

    public Text lblTypeGoalScore;

    public Text lblTimeStartup;

    public GameObject goTimeTimeOut;

    public WarningController warningController;

    public SpriteRenderer ball;

    public Text tapToContinue;
    
    /// <summary>
    /// Every assignment raises ScoreChange, even when the new value equals the old one.
    /// </summary>
    private int playerScore
    {
        get
        {
            return this._playerScore;
        }
        set
        {
            this._playerScore = value;
            if (this.ScoreChange != null)
            {
                this.ScoreChange();
            }
        }
    }

    private int enemyScore
    {
        get
        {
            return this._enemyScore;
        }
        set
        {
            this._enemyScore = value;
            if (this.ScoreChange != null)
            {
                this.ScoreChange();
            }
        }
    }

    [HideInInspector]
    public event Action ScoreChange;
    
    [HideInInspector]
    public event Action TimeChange;
    
    /// <summary>
    /// The startup label, ball marker and tap prompt start hidden and are switched on later through
    /// their Enable methods.
    /// </summary>
    private void Awake()
    {
		CleanPosList();
		EnableTimeStartup(false);
		EnableBall(false);
		EnableTapToContinue(false);
	}
    
    private void Update()
    {
		// On the menu, Escape asks whether to quit, and declining returns to Menu. Anywhere else
		// the game is paused first; confirming then goes to Menu and declining resumes.
		if (Input.GetKeyDown(KeyCode.Escape)) {
			if(SingletonMono<GameManager>.instance.GetCurrentStatus() == GameStatus.Menu){
				SingletonMono<NoticeViewController>.instance.ShowMe(RMessageType.Question,"Quit game","Do you want to quit game?",delegate() {
					Application.Quit();
				},delegate() {
					SingletonMono<GameManager>.instance.SetStatus(GameStatus.Menu);
				});
			}else{
				SingletonMono<GameManager>.instance.SetStatus(GameStatus.Pause);
				SingletonMono<NoticeViewController>.instance.ShowMe(RMessageType.Question,"Quit game","Do you want to quit game?",delegate() {
					SingletonMono<GameManager>.instance.SetStatus(GameStatus.Menu);
				},delegate() {
					SingletonMono<GameManager>.instance.Resume();
				});
			}
		}
		UpdateBall ();
    }

	void UpdateBall(){
		if (ball.gameObject.activeSelf) {
			// Projects the ball collider's position to screen pixels through the game camera, then
			// back into UI camera world space. Z is zeroed so the marker stays on the UI plane.
			// This runs only while the marker is active.
			Vector3 worldPos = SingletonMono<GameManager>.instance.mainCharacterController.cameraController._camera.WorldToScreenPoint (SingletonMono<GameManager>.instance.mainCharacterController.playerController.ballController.myCollider.transform.position);
			worldPos = SingletonMono<GuiManager>.instance.uICamera.ScreenToWorldPoint (worldPos);
			worldPos.z = 0;
			ball.transform.position = worldPos;
		}
	}

	public void EnableBall(bool value){
		ball.gameObject.SetActive (value);
	}

	public void EnableTapToContinue(bool value){
		tapToContinue.gameObject.SetActive (value);
	}

    public void OnClick()
    {
		// Acts on the clicked object's name; any name not listed does nothing.
		switch (UICamera.selectedObject.name)
		{           
		    case "Revive":
                {
                    SingletonMono<GameManager>.instance.PlayerReplay();
                    this.DefaultScore();
                    break;
                }
            case "ResetScore":
                {
                    this.DefaultScore();
                    break;
                }
            case "Exit":
                {
                    Application.Quit();
                    break;
                }
        }
    }

    public void DefaultScore()
    {
        this.playerScore = 0;
        this.enemyScore = 0;
    }

    public void PlayerWinOrLose(bool isWin)
    {
        if (isWin)
        {
            this.playerScore++;
        }
        else
        {
            this.enemyScore++;
        }
    }

    public void PlayerPlusScore(EnemyDetectScore currentEnemyDetectScore, GameScoreStatus scoreStatus, ItemType itemBoot)
    {
        // The base score for this result comes from dicScoreDefine, or is 1 if the result has no
        // entry.
        int itemScore = SingletonMono<GameManager>.instance.dicScoreDefine.ContainsKey(currentEnemyDetectScore) ? SingletonMono<GameManager>.instance.dicScoreDefine[currentEnemyDetectScore] : 1;
        int itemBonusScore = 0;
        // ExtraScore doubles the base for Good and Perfect passes and FireBall doubles it for goal
        // results; every other boost adds nothing.
        switch (itemBoot)
        {
            case ItemType.ExtraScore:
                {
                    if (currentEnemyDetectScore == EnemyDetectScore.Good || currentEnemyDetectScore == EnemyDetectScore.Perfect)
                    {
                        itemBonusScore = itemScore;
                    }
                    break;
                }
            case ItemType.FireBall:
                {
                    if (currentEnemyDetectScore == EnemyDetectScore.GoalGood || currentEnemyDetectScore == EnemyDetectScore.GoalPerfect)
                    {
                        itemBonusScore = itemScore;
                    }
                    break;
                }
            case ItemType.HardMode:
                break;
            case ItemType.Shield:
                break;
        }
        itemScore += itemBonusScore;
        // Points added are itemScore times the integer value of scoreStatus, but the label shows
        // itemScore alone. For example, base 2 with ExtraScore on a Perfect gives itemScore 4;
        // with a scoreStatus value of 2, playerScore gains 8 and the label reads "Near Miss +4".
        switch (currentEnemyDetectScore)
        {
            case EnemyDetectScore.Good:
                {
                    this.playerScore += itemScore * (int)scoreStatus;
                    this.lblTypeScore.text = "Pass +" + itemScore;
                    this.lblTypeScore.color = Color.white;
                    break;
                }
            case EnemyDetectScore.Perfect:
                {
                    this.playerScore += itemScore * (int)scoreStatus;
                    this.lblTypeScore.text = "Near Miss +" + itemScore;
                    this.lblTypeScore.color = Color.yellow;
                    break;
                }
            case EnemyDetectScore.GoalGood:
                {
                    this.playerScore += itemScore * (int)scoreStatus;
                    this.lblTypeGoalScore.text = "Wonderful +" + itemScore;
                    this.lblTypeGoalScore.color = Color.white;         
                    break;
                }
            case EnemyDetectScore.GoalPerfect:
                {
                    this.playerScore += itemScore * (int)scoreStatus;
                    this.lblTypeGoalScore.text = "Perfect +" + itemScore;
                    this.lblTypeGoalScore.color = Color.yellow;
                    break;
                }
            // None and Done leave the score and labels unchanged.
            case EnemyDetectScore.None:
                break;
            case EnemyDetectScore.Done:
                break;
        }
        // A second pass replays the popup for the label that was just set; None and Done show
        // nothing.
        switch (currentEnemyDetectScore)
        {
            case EnemyDetectScore.Good:
            case EnemyDetectScore.Perfect:
                {
                    this.lblTypeScore.GetComponent<TweenColor>().ResetToBeginning();
                    this.lblTypeScore.GetComponent<TweenColor>().Play();
                    this.lblTypeScore.GetComponent<TweenScale>().ResetToBeginning();
                    this.lblTypeScore.GetComponent<TweenScale>().Play();
                    this.lblTypeScore.GetComponent<TweenPosition>().ResetToBeginning();
                    this.lblTypeScore.GetComponent<TweenPosition>().Play();
                    this.lblTypeScore.gameObject.SetActive(true);
                    break;
                }
            case EnemyDetectScore.GoalGood:
            case EnemyDetectScore.GoalPerfect:
                {
					// Every tween on the goal label is enabled, restarted and played, whereas the
					// pass label replays its three named tween types.
					UITweener[] arrTw = this.lblTypeGoalScore.gameObject.GetComponents<UITweener>();
					for(int i = 0;i < arrTw.Length;i++){
						UITweener tw = arrTw[i];
						tw.enabled = true;
						tw.ResetToBeginning();
						tw.Play();									
					}
                    this.lblTypeGoalScore.gameObject.SetActive(true);
                    break;
                }
        }
    }

    public void EnemyPlusScore(int score)
    {
        this.enemyScore += score;
    }

	public void CleanPosList(){
		listPosition.Clear ();
	}

	public void SetTrailPosition(Vector2 pos){
		// Pixels are divided by the screen size and mapped linearly. On a 1080 x 1920 screen, a
		// touch at (540, 480) becomes (0.5, 0.25) and then (0, -360, 1). Mathf.Lerp clamps, so
		// touches off screen stay at the edges.
		float normalizedPosX = pos.x / Screen.width;
		float normalizedPosY = pos.y / Screen.height;
		Vector3 screenPos = new Vector3 (Mathf.Lerp (-405f, 405f, normalizedPosX), Mathf.Lerp (-720f, 720f, normalizedPosY), 1);
		listPosition.Add (screenPos);
		rectTrailRenderer.anchoredPosition3D = screenPos;
	}

	/// <summary>
	/// Needs at least one recorded point, because the first and last entries are read directly.
	/// </summary>
	public List<Vector2> GetHeightOfTrail(){
		List<Vector2> list = new List<Vector2> ();
		Vector3 dir = listPosition [listPosition.Count - 1] - listPosition[0];
		Vector2 startPos = new Vector2 (listPosition [0].x, listPosition [0].y);
		Vector2 endPos = new Vector2 (listPosition [listPosition.Count - 1].x, listPosition [listPosition.Count - 1].y);
		Vector2 temp = new Vector2 ();
		int ldir = 0;
		// ldir counts points left of the start-to-end chord minus the rest. Points exactly on the
		// chord, including both endpoints, count as not left.
		for (int i = 0; i < listPosition.Count; i++) {
			Vector2 pos = new Vector2 (listPosition [i].x, listPosition [i].y);
			if (isLeft (startPos, endPos, pos)) {
				ldir++;
			} else {
				ldir--;
			}
		}

		// Count / 4 and Count * 2 / 4 pick samples at about a quarter and a half of the path; with
		// 10 points they are indices 2 and 5.
		int loop = listPosition.Count / 4;
		// All points share z = 1, so the differences lie in the plane. The cross product's
		// magnitude is the chord length times the sample's distance from the chord, and this is
		// then divided by 24000.
		float heightTest = Vector3.Cross (dir, listPosition [loop]- listPosition[0]).magnitude;
		heightTest = heightTest /  24000;
		temp.y = heightTest;
		temp.x = 1.0f / 3;
		// If at least as many points are left of the chord as not (ldir >= 0), both heights are
		// negative; otherwise both are positive. x is fixed at 1/3 and 2/3.
		if (ldir >= 0) {
			temp.y = Math.Abs(temp.y) * -1;
		} else {
			temp.y = Math.Abs(temp.y);
		}
		// temp is a struct, so Add stores a copy and reusing temp for the second sample leaves the
		// first one unchanged.
		list.Add (temp);

		loop = listPosition.Count * 2 / 4;
		heightTest = Vector3.Cross (dir, listPosition [loop] - listPosition[0]).magnitude;
		heightTest = heightTest / 24000;
		temp.y = heightTest;
		temp.x = 2.0f / 3;
		if (ldir >= 0) {
			temp.y = Math.Abs(temp.y) * -1;
		} else {
			temp.y = Math.Abs(temp.y);
		}

		list.Add (temp);
		return list;
	}


	/// <summary>
	/// This is the z of the 2D cross product; a positive value means the point is left of the chord
	/// when y points up.
	/// </summary>
	bool isLeft(Vector2 start, Vector2 end, Vector2 point){
		return (end.x - start.x)*(point.y - start.y) - (end.y - start.y)*(point.x - start.x) > 0;
	}

	public void SetTimeStartup(float time){
		// Values of 0.25 and above show "Ready" and lower values show "Go"; for example, 0.5 shows
		// Ready and 0.2 shows Go.
		if (time >= 0.25f) {
			lblTimeStartup.text = "Ready";
		} else {
			lblTimeStartup.text = "Go";
		}
	}

	public void EnableTimeStartup(bool value){
		lblTimeStartup.gameObject.SetActive (value);
		if (value) {
			// The scale tween restarts each time the label is shown.
			lblTimeStartup.GetComponent<TweenScale> ().ResetToBeginning ();
			lblTimeStartup.GetComponent<TweenScale> ().Play ();
		}
	}

	public void SetTimePlay(float time){
		timePlayGame = time;
		if (TimeChange != null) {
			TimeChange ();
		}
	}

	public void EnableTimeTimeOut(bool value){
		// Acting only on a change means repeated calls with true do not restart the time-out
		// tweens every time.
		if (goTimeTimeOut.active != value) {
			goTimeTimeOut.SetActive (value);
			if (value) {
				UITweener[] arrTw = goTimeTimeOut.GetComponentsInChildren<UITweener> ();
				for (int i = 0; i < arrTw.Length; i++) {
					UITweener tw = arrTw [i];
					tw.ResetToBeginning ();
					tw.Play ();
				}
			}			
		}
	}

	/// <summary>
	/// Warning spawning is passed straight to the assigned WarningController.
	/// </summary>
	public WarningObjectController SpawnWarningObjectController(Warning warning){
		return this.warningController.SpawnWarnigObject (warning);
	}

	public int GetPlayerScore(){
		return playerScore;
	}
}
