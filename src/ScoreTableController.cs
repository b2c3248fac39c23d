/*
 * In-round score and time panel. On Start it subscribes to GameManager's status changes and to
 * mainUIController's score and time events, refreshes both displays once and replays the child
 * tweens of group 10. The score shows the total of good and perfect goals against a fixed 0. The
 * clock shows timePlayGame as mm:ss and turns on the time-out marker once that value drops below
 * timeAlert. The panel unsubscribes and destroys itself when the status becomes ChangeLevel or
 * WaitChangeLevel.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using RProject;


public class ScoreTableController : MonoBehaviour
{
    public Text Name1;
    public Text Name2;
    public Text Score;
    /// <summary>
    /// Inside this class, Time refers to this Text field, so UnityEngine.Time has to be written out
    /// in full.
    /// </summary>
    public Text Time;
    public GameObject obTimeOut;
    public int timeAlert = 30;

    // Use this for initialization
    void Start()
    {
        GameManager.instance.StatusChange += OnSttGameChange;
        GuiManager.instance.mainUIController.ScoreChange += OnScoreChange;
        GuiManager.instance.mainUIController.TimeChange += TimeChange;
        // The call to TimeChange below overwrites this at once with mainUIController's
        // timePlayGame.
        Time.text = GetStringMinuteAndSec((int)GameManager.instance.timePlay);
        OnScoreChange();
        TimeChange();

        UITweener[] childTweens = gameObject.GetComponentsInChildren<UITweener>();

        foreach (UITweener childTween in childTweens)
        {
            if (childTween.tweenGroup != 10)
            {
                continue;
            }
            childTween.ResetToBeginning();
            childTween.Play();
        }
    }

    public void OnSttGameChange()
    {
        GameStatus curStt = GameManager.instance.currentStatus;
        // Only level changes tear the panel down; Pause or any other status keeps it alive and
        // subscribed.
        if (curStt == GameStatus.ChangeLevel || curStt == GameStatus.WaitChangeLevel)
        {
            GameManager.instance.StatusChange -= OnSttGameChange;
            GuiManager.instance.mainUIController.ScoreChange -= OnScoreChange;
            GuiManager.instance.mainUIController.TimeChange -= TimeChange;
            if (gameObject != null)
            {
                Destroy(gameObject);
            }            
        }
     }

    public void OnScoreChange()
    {
        Dictionary<EnemyDetectScore, int> result = GameManager.instance.dicScore;
        int goal = 0;
        if (result.ContainsKey(EnemyDetectScore.GoalGood))
        {
            goal = result[EnemyDetectScore.GoalGood];
        }
        if (result.ContainsKey(EnemyDetectScore.GoalPerfect))
        {
            goal += result[EnemyDetectScore.GoalPerfect];
        }

        Score.text = goal + " - 0";
    }

    public void TimeChange()
    {
        Time.text = GetStringMinuteAndSec((int)GuiManager.instance.mainUIController.timePlayGame);
        // The marker is only turned on here; ShowMe turns it off again.
        if(GuiManager.instance.mainUIController.timePlayGame < timeAlert && obTimeOut.activeSelf == false)
        {
            obTimeOut.SetActive(true);
        }
    }

    public void PauseClick()
    {
        GameManager.instance.SetStatus(GameStatus.Pause);
        GameManager.instance.SetAllStatus(AllStatus.ButtonPause);
    }

    public void ShowMe(GameStatus parentStt)
    {
        gameObject.SetActive(true);
        obTimeOut.SetActive(false);
    }

    public string GetStringMinuteAndSec(int value)
    {
        int minute = value / 60;
        int sec = value % 60;
        // Zero or negative input prints 00:00. Otherwise 125 gives 02:05, and minutes above 99
        // print in full.
        if (value <= 0)
        {
            minute = 0;
            sec = 0;
        }
        return (minute < 10 ? "0" + minute : minute.ToString()) + ":" + (sec < 10 ? "0" + sec : sec.ToString());
    }
}
