/*
 * Pause menu panel. Its buttons move GameManager to the setting, resume or menu status and report
 * a matching AllStatus event. It destroys its own object as soon as the status leaves Pause.
 */
using UnityEngine;
using UnityEngine.UI;
using RProject;


public class PauseController : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        GameManager.instance.StatusChange += OnSttGameChange;
    }

    public void OnSttGameChange()
    {
        if (GameManager.instance.currentStatus != GameStatus.Pause)
        {
            // Unsubscribing before the destroy keeps the event from calling into a destroyed
            // object.
            GameManager.instance.StatusChange -= OnSttGameChange;
       
            if (gameObject != null)
            {
                DestroyImmediate(gameObject);
            }            
        }
    }

    public void SettingClick()
    {
        GameManager.instance.SetStatus(GameStatus.Setting);
        GameManager.instance.SetAllStatus(AllStatus.ButtonPauseSetting);
    }

    public void ResumeClick()
    {
        GameManager.instance.SetStatus(GameStatus.Resume);
        GameManager.instance.SetAllStatus(AllStatus.ButtonResume);
    }

    public void ExitClick()
    {
        Debug.Log("Exit game here");
        // Used boosts are cleared before the game returns to the menu.
        GameManager.instance.mainCharacterController.ClearUsedBoots();
        GameManager.instance.SetStatus(GameStatus.Menu);
        GameManager.instance.SetAllStatus(AllStatus.ButtonExitRound);
    }

    public void ShowMe(GameStatus parentStt)
    {

    }
}
