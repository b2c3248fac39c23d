/*
 * Settings panel. Start loads the music and sound toggles from GameManager, ShowMe records the
 * status to return to, and ExitClick writes the toggles back and restores that status. The panel
 * destroys itself once the status leaves Setting.
 */
using UnityEngine;
using UnityEngine.UI;
using RProject;


public class SettingController : MonoBehaviour
{
    public Toggle music;
    public Toggle sound;    
    GameStatus sttBefore;

    // Use this for initialization
    void Start()
    {
        music.isOn = GameManager.instance.isEnableMusic;
        sound.isOn = GameManager.instance.userData.isEnableSound;
        GameManager.instance.StatusChange += OnSttGameChange;
    }

    void OnSttGameChange()
    {
        if (GameManager.instance.currentStatus != GameStatus.Setting)
        {
            GameManager.instance.StatusChange -= OnSttGameChange;
            
            if (gameObject != null)
            {
                DestroyImmediate(gameObject);
            }
        }
    }



    /// <summary>
    /// Toggle changes are only saved here. If ShowMe was never called, sttBefore holds the enum's
    /// default value.
    /// </summary>
    public void ExitClick()
    {
        GameManager.instance.SetAllStatus(AllStatus.ButtonSettingBack);
        GameManager.instance.isEnableMusic = music.isOn;
        GameManager.instance.userData.isEnableSound = sound.isOn;                        
        GameManager.instance.SetStatus(sttBefore);
    }

    public void ShowMe(GameStatus parentStt)
    {
        sttBefore = parentStt;
    }

    public void OnMusicChange()
    {

    }
}
