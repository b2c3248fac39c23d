/*
 * Fills the end-of-round result screen from GameManager's score counts, then animates the final
 * score upward with HOTween. ShowMe builds the goal, pass and near-miss lines by multiplying each
 * count in dicScore by its point value in dicScoreDefine, doubling some lines when a boost is
 * active. It then starts a two-second tween of curScore. Each tween step calls UpdateUI, which
 * refreshes the cup icons through ShowEffCup and plays the grouped tweens once the count reaches a
 * new best score. The UI is destroyed when the status leaves Result.
 */
using System.Collections.Generic;
using Holoville.HOTween;
using UnityEngine;
using UnityEngine.UI;
using RProject;


public class ResultViewController : MonoBehaviour
{
    /// <summary>
    /// Static, so the last best score shown carries over across instances; UpdateUI sets it after a
    /// new best has been celebrated.
    /// </summary>
    public static int bestScoreOld = 0;
    public GameObject goUI;
    public Text lbDate;
    //result
    public Text lbScore; //5-3 Home-Away
    public Image spFlagTeam1;
    public Text lbNameTeam1;
    public Image spFlagTeam2;
    public Text lbNameTeam2;

    public Text lbGoal;
    public Text lbPerfect;
    public Text lbGood;
    //result point
    public Text lbGoalPoint;
    public Text lbPerfectPoint;
    public Text lbGoodPoint;
    public Text lbFinalScore;
    public Text lbBestScore;
    public Text lbBestScoreNew;
    public GameObject goX2;
    public Image spIconCup;
    public Image spIconCupNew;
    public Sprite[] spritesCup;
    [HideInInspector]
    public float curScore = -10f;    

    // Use this for initialization
    void Start()
    {
        GameManager.instance.StatusChange += OnSttGameChange;
    }

    void OnSttGameChange()
    {
        if (GameManager.instance.currentStatus != GameStatus.Result)
        {
            // Unsubscribing first means this handler runs only once after the status leaves
            // Result.
            GameManager.instance.StatusChange -= OnSttGameChange;
            

            if (gameObject != null)
            {
                DestroyImmediate(goUI);
            }
        }
    }

    public void ShowMe(GameStatus parentStt)
    {
        curScore = -10f;
        TutorialManager.instance.ResetStepTutorial();
        Dictionary<EnemyDetectScore, int> dicResult = GameManager.instance.dicScore;
        Dictionary<EnemyDetectScore, int> dicScorePoint = GameManager.instance.dicScoreDefine;
        List<ItemType> lstBoots = GameManager.instance.GetListActiveBoot();
        lbDate.text = System.DateTime.Now.ToString("f");
        int score = 0;
        int goal = 0;
        // A key missing from either dictionary counts as zero. For example, 3 GoalGood at 100
        // points plus 1 GoalPerfect at 200 points gives 500 points and 4 goals.
        if (dicResult.ContainsKey(EnemyDetectScore.GoalGood) && dicScorePoint.ContainsKey(EnemyDetectScore.GoalGood))
        {
            score = dicResult[EnemyDetectScore.GoalGood] * dicScorePoint[EnemyDetectScore.GoalGood];
            goal = dicResult[EnemyDetectScore.GoalGood];
        }

        if (dicResult.ContainsKey(EnemyDetectScore.GoalPerfect) && dicScorePoint.ContainsKey(EnemyDetectScore.GoalPerfect))
        {
            score += dicResult[EnemyDetectScore.GoalPerfect] * dicScorePoint[EnemyDetectScore.GoalPerfect];
            goal += dicResult[EnemyDetectScore.GoalPerfect];
        }

        // FireBall doubles the combined goal points, while ExtraScore doubles the pass and
        // near-miss points below.
        if (lstBoots.Contains(ItemType.FireBall))
        {
            score *= 2;
        }

        lbGoal.text = "goal";
        lbGoalPoint.text = score.ToString();
        // The away side is always shown as 0.
        lbScore.text = goal.ToString() + " - 0" ;

        score = 0;
        goal = 0;
        if (dicResult.ContainsKey(EnemyDetectScore.Good) && dicScorePoint.ContainsKey(EnemyDetectScore.Good))
        {
            score = dicResult[EnemyDetectScore.Good] * dicScorePoint[EnemyDetectScore.Good];
            goal = dicResult[EnemyDetectScore.Good];
            if (lstBoots.Contains(ItemType.ExtraScore))
            {
                score *= 2;
            }
        }

        lbGood.text = "Pass X " + goal.ToString();
        lbGoodPoint.text = score.ToString();


        score = 0;
        goal = 0;        
        if (dicResult.ContainsKey(EnemyDetectScore.Perfect) && dicScorePoint.ContainsKey(EnemyDetectScore.Perfect))
        {
            score = dicResult[EnemyDetectScore.Perfect] * dicScorePoint[EnemyDetectScore.Perfect];
            goal = dicResult[EnemyDetectScore.Perfect];
            if (lstBoots.Contains(ItemType.ExtraScore))
            {
                score *= 2;
            }
        }

        lbPerfect.text = "Near miss X " + goal.ToString();
        lbPerfectPoint.text = score.ToString();

        //final point
        lbBestScore.text = bestScoreOld.ToString();
        lbBestScoreNew.text = GameManager.instance.userData.bestScore.ToString();
        if (GameManager.instance.scoreStatus != GameScoreStatus.Double)
        {
            goX2.SetActive(false);
        }
        // The final score shown comes from currentScore, not from the line points computed above.
        lbFinalScore.text = GameManager.instance.currentScore.ToString();           
        // The cup counts up from curScore to the final score, one UpdateUI per step.
        HOTween.To(this, 2f, new TweenParms().Prop("curScore", (float)GameManager.instance.currentScore).OnUpdate(UpdateUI));
    }

    public void UpdateUI()
    {
        // Tween updates past the final score are ignored. The cast truncates, so 119.7 counts as
        // 119.
        if ((int)curScore > GameManager.instance.currentScore)
        {
            return;
        }

        ShowEffCup((int)curScore);

        // The new-best tweens play when the count lands exactly on the final score and the best
        // score has changed. Setting bestScoreOld afterwards keeps them from playing again.
        if ((int)curScore == GameManager.instance.currentScore && bestScoreOld != GameManager.instance.userData.bestScore)
        {
            UITweener[] childTweens = goUI.GetComponentsInChildren<UITweener>();

            foreach (UITweener childTween in childTweens)
            {
                // Tweens in group 0 are left alone; tweens in every other group restart from the
                // beginning.
                if (childTween.tweenGroup == 0)
                {
                    continue;
                }
                childTween.enabled = true;
                childTween.ResetToBeginning();
                childTween.Play();
            }

            bestScoreOld = GameManager.instance.userData.bestScore;
        }
    }

    public void ShowEffCup(int score)
    {
        // Both icon lookups compare config icon names with sprite names. If nothing matches, the
        // previous sprite stays.
        string nameIcon = Singleton<ConfigManager>.instance.configLevelCup.GetIconCup(score);
        for(int i = 0; i < spritesCup.Length; i++)
        {
            if( nameIcon == spritesCup[i].name)
            {
                spIconCup.sprite = spritesCup[i];
                break;
            }
        }

        // An empty name hides the current cup by scaling it to zero rather than deactivating it.
        if(nameIcon == "")
        {
            spIconCup.gameObject.transform.localScale = Vector3.zero;
        }
        else
        {
            spIconCup.gameObject.transform.localScale = Vector3.one;
        }

        int score1 = Singleton<ConfigManager>.instance.configLevelCup.GetScoreCurCup(score);
        int score2 = Singleton<ConfigManager>.instance.configLevelCup.GetScoreNexCup(score);
        string nameIcon2 = Singleton<ConfigManager>.instance.configLevelCup.GetIconNextCup(score);

        for (int i = 0; i < spritesCup.Length; i++)
        {
            if (nameIcon2 == spritesCup[i].name)
            {
                spIconCupNew.sprite = spritesCup[i];
                break;
            }
        }

        float fillAmountNew = 1;
        if(score1 != score2)
        {
            // Progress toward the next cup: with score1 100, score2 300 and score 150, the fill is
            // 50 / 200 = 0.25. Equal bounds give a full fill and avoid a division by zero.
            fillAmountNew = (float)(score - score1) / (score2 - score1);
        }        

        spIconCupNew.fillAmount = fillAmountNew;
    }

    public void NewClick()
    {
        GameManager.instance.SetStatus(GameStatus.BoostShop);
    }

    public void MenuClick()
    {
        GameManager.instance.SetStatus(GameStatus.Menu);

    }

    public void ScoreClick()
    {
        Debug.Log("ScoreClick");
        GameManager.instance.ShowLeaderBoard();
    }

    public void RateClick()
    {
        Debug.Log("RateClick");
        GameManager.instance.RateUs();
    }

    public void AchiClick()
    {
        Debug.Log("AchiClick");
        GameManager.instance.ShowAchievements();
    }

    public void FaceClick()
    {
        
    }
}
