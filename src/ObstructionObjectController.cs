/*
 * Grades how closely the player passes this obstacle and awards the grade once. Each frame,
 * DetectScore may raise the state from None to Good to Perfect. PlusScoreForPlayer then pays out
 * the grade once the player is alive and level with or past the obstacle in z, and marks it Done.
 * Init puts the state back to None and is called after each spawn.
 */
using UnityEngine;

using RProject;

public class ObstructionObjectController : MonoBehaviour
{
    public EnemyDetectScore currentEnemyDetectScore;

    public float rangeGood;
    public float rangePerfect;
    public float angle;

    public void Init()
    {
        currentEnemyDetectScore = EnemyDetectScore.None;
    }

    // Use this for initialization
    void Start ()
    {
        
    }

    // Update is called once per frame
    void Update ()
    {
        DetectScore();
        PlusScoreForPlayer();
    }

    /// <summary>
    /// Raises the grade one step per frame at most, and Perfect can only follow Good. A player 1.5
    /// units behind, with rangeGood 5 and rangePerfect 2, becomes Good in one frame and Perfect in
    /// the next. Both steps also require the offset to the player to lie within angle degrees of
    /// -z.
    /// </summary>
    void DetectScore()
    {
        Vector3 toPlayer = SingletonMono<GameManager>.instance.mainCharacterController.playerController.transform.position - transform.position;

        switch (currentEnemyDetectScore)
        {
            case EnemyDetectScore.None:
                if( toPlayer.magnitude <= rangeGood && Vector3.Angle( toPlayer, -Vector3.forward) <= angle)
                {
                    currentEnemyDetectScore = EnemyDetectScore.Good;
                }
                break;
            case EnemyDetectScore.Good:
                if( toPlayer.magnitude <= rangePerfect && Vector3.Angle(toPlayer, -Vector3.forward) <= angle)
                {
                    currentEnemyDetectScore = EnemyDetectScore.Perfect;
                }
                break;
            default:
                break;
        }
    }

    void PlusScoreForPlayer()
    {
        // kiểm tra người chơi còn sống hay không
        if ( !SingletonMono<GameManager>.instance.mainCharacterController.PlayerAlive())
            return;

        // kiểm tra xem người chơi đã đi qua vật cản này hay chưa
        if (transform.position.z > SingletonMono<GameManager>.instance.mainCharacterController.playerController.transform.position.z)
            return;

        // None and Done award nothing. A player who never came within rangeGood at the right angle
        // passes with no points, and the state stays None.
        switch (currentEnemyDetectScore)
        {
            case EnemyDetectScore.Good:
                SingletonMono<GameManager>.instance.PlayerPlusScore(currentEnemyDetectScore);
                currentEnemyDetectScore = EnemyDetectScore.Done;
                break;
            case EnemyDetectScore.Perfect:
                SingletonMono<GameManager>.instance.PlayerPlusScore(currentEnemyDetectScore);
                currentEnemyDetectScore = EnemyDetectScore.Done;
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Draws the two scoring radii in the editor: blue for rangeGood and cyan for rangePerfect.
    /// </summary>
    private void OnDrawGizmos()
    {
        Gizmos.color = Color.blue;
        Gizmos.DrawWireSphere(transform.position, rangeGood);
        Gizmos.color = Color.cyan;
        Gizmos.DrawWireSphere(transform.position, rangePerfect);
    }
}
