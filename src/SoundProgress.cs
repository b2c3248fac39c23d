/*
 * Maps each game status event to one or more SoundManager clip plays, picked by numeric index. A
 * timer starts at PlayerIdle, runs each frame while the round is live, and stops at PlayerWin or
 * PlayerLose. PlayerHaveGood and PlayerHavePerfect pass that elapsed time, divided by 13, into the
 * playback call. Statuses with no sound leave their case empty, so they are accepted and ignored.
 */
using UnityEngine;
using RProject;

public class SoundProgress : MonoBehaviour
{
    /// <summary>
    /// Seconds since the last PlayerIdle event; it grows only while SoundTimeCount is true.
    /// </summary>
    float TimeSound;
    /// <summary>
    /// Set by PlayerIdle and cleared by PlayerWin or PlayerLose, so TimeSound freezes at its
    /// end-of-round value.
    /// </summary>
    bool SoundTimeCount;
    void Start()
    {

    }
    bool decreateVolume;
    float decreateVolumeCount;
    /// <summary>
    /// Adds frame time to TimeSound on each frame while counting is on.
    /// </summary>
    void Update()
    {
        if (SoundTimeCount == true)
        {
            TimeSound += Time.deltaTime;
        }
    }

    /// <summary>
    /// Event Sound on all status
    /// </summary>
    public void SoundProgessEvent(AllStatus soundEvent)
    {
        // Several statuses share a clip index, so changing the sound for one index changes it for
        // every status that uses it.
        switch (soundEvent)
        {
            case AllStatus.PlayerIdle:
                // Resetting before counting restarts the timer at zero for each new idle event,
                // not only the first.
                TimeSound = 0;
                SoundTimeCount = true;
                SoundManager.instance.PlayAudio2D(3, 0.5f);
                break;
            case AllStatus.PlayerRun:

                break;
            case AllStatus.PlayerChangeLane:

                break;
            case AllStatus.PlayerChangeLaneLeft:
                SoundManager.instance.PlayAudio2D(4);
                break;
            case AllStatus.PlayerChangeLaneRight:
                SoundManager.instance.PlayAudio2D(4);
                break;
            case AllStatus.PlayerRevet:

                break;
            case AllStatus.PlayerBeginKick:

                break;
            case AllStatus.PlayerKickDone:
                SoundManager.instance.PlayAudio2D(6);
                break;
            // Clip 13 is played in all three bump cases and for the ball hitting the keeper, so
            // these events share a common sound.
            case AllStatus.PlayerBumpSoccer:
                SoundManager.instance.PlayAudio2D(13);
                SoundManager.instance.PlayAudio2D(7);
                break;
            case AllStatus.PlayerBumpWarter:
                SoundManager.instance.PlayAudio2D(13);
                SoundManager.instance.PlayAudio2D(7);

                break;
            case AllStatus.PlayerBumpReferee:
                SoundManager.instance.PlayAudio2D(13);
                SoundManager.instance.PlayAudio2D(8);
                // Two or three clips are started in the same call, so they overlap instead of
                // playing one after another.
                SoundManager.instance.PlayAudio2D(7, 0.2f);
                break;
            case AllStatus.RefereeAmerce:
                SoundManager.instance.PlayAudio2D(9, 0.3f);
                SoundManager.instance.PlayAudio2D(12);

                break;
            case AllStatus.PlayerWin:
                // Stopping the counter here keeps TimeSound fixed after the win, so a later
                // PlayerHaveGood or PlayerHavePerfect gets the value from the end of this round.
                SoundTimeCount = false;
                SoundManager.instance.PlayAudio2D(10);
                SoundManager.instance.PlayAudio2D(15);
                break;
            case AllStatus.BallBumpGoalKeeper:
                SoundManager.instance.PlayAudio2D(13);
                break;
            case AllStatus.BallNetLeft:

                break;
            case AllStatus.BallNetCenter:

                break;
            case AllStatus.BallNetRight:

                break;
            case AllStatus.PlayerLose:
                SoundTimeCount = false;
                SoundManager.instance.PlayAudio2D(12);
                break;
            case AllStatus.GameTimeOut:

                break;
            case AllStatus.TimeOut:
                SoundManager.instance.PlayAudio2D(14);
                break;
            case AllStatus.BallFrameBar:
                SoundManager.instance.PlayAudio2D(11);
                break;
            case AllStatus.BallFrameSide:
                SoundManager.instance.PlayAudio2D(11);
                break;
            case AllStatus.ButtonPlay:
                SoundManager.instance.PlayAudio2D(16);
                break;
            case AllStatus.ButtonScore:
                SoundManager.instance.PlayAudio2D(16);
                break;
            case AllStatus.ButtonSetting:
                SoundManager.instance.PlayAudio2D(17);
                break;
            case AllStatus.ButtonSound:
                SoundManager.instance.PlayAudio2D(17);
                break;
            case AllStatus.ButtonSettingBack:
                SoundManager.instance.PlayAudio2D(17);
                break;
            case AllStatus.ButtonSettingScoreTable:
                SoundManager.instance.PlayAudio2D(16);
                break;
            case AllStatus.ButtonPause:
                SoundManager.instance.PlayAudio2D(17);
                break;
            case AllStatus.ButtonExitRound:
                SoundManager.instance.PlayAudio2D(16);
                break;
            case AllStatus.ButtonResume:
                SoundManager.instance.PlayAudio2D(16);
                break;
            case AllStatus.ButtonPauseSetting:
                SoundManager.instance.PlayAudio2D(17);
                break;
            case AllStatus.PlayerHaveGood:
                // The third argument is derived from elapsed idle time: after 26 seconds of
                // counting it is 26 / 13 = 2, and right after PlayerIdle it is 0.
                SoundManager.instance.PlayAudio2D(18, 0, TimeSound / 13, true);
                break;
            case AllStatus.PlayerHavePerfect:
                SoundManager.instance.PlayAudio2D(18, 0, TimeSound / 13, true);
                break;
            case AllStatus.EndMission:
                // EndMission uses the same clip index 18 with zero for the third argument and
                // false for the last, unlike the two cases above that pass true.
                SoundManager.instance.PlayAudio2D(18, 0, 0, false);
                break;
            case AllStatus.CreateItem:

                break;
            case AllStatus.BallBumpItemExtraScore:

                break;
            case AllStatus.BallBumpItemFireBall:

                break;
            case AllStatus.BallBumpItemShield:

                break;
            case AllStatus.PlayerSuperKickDone:

                break;
            case AllStatus.PlayerUsedExtraScore:

                break;
            case AllStatus.PlayerUsedFireBall:

                break;
            case AllStatus.PlayerUsedShield:

                break;
            case AllStatus.PlayerUnUseExtraScore:

                break;
            case AllStatus.PlayerUnUseFireBall:

                break;
            case AllStatus.PlayerUnUseShield:

                break;
            default:
                break;
        }
    }
}
